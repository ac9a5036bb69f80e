/*
 * Finds and adds files and folders in the Misc part of a Plant project. CreateProjectFile adds a
 * file that exists on disk and mirrors the directories between the project folder and the file as
 * Misc folders, using GetParentFolders and GetOrCreateProjectFolder. Each newly added file or
 * folder gets a boolean PlantTools_IsSetting value in the project database. That column is created
 * on demand, and the static field remembers the last database known to contain it. File lookups
 * accept either a GUID or a path.
 */
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

using System;
using System.Collections.Generic;
using System.IO;

namespace PlantCloudCLI
{
    internal static class MiscUtils
    {
        #region Fields

        /// <summary>
        /// Compared by reference only, so a different database instance is checked again even if it
        /// already has the column.
        /// </summary>
        private static PnPDatabase _isSettingsPropertyColumnDb;

        #endregion Fields

        #region Methods

        public static void RemoveProjectItem(PnPProjectItem projectItem)
        {
            // Does nothing for a null item.
            projectItem?.OwnerProject.RemoveProjectItem(projectItem.Guid);
        }

        public static PnPProjectFolder GetOrCreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
        {
            // Creation can still yield null: when the directory is missing, when there is no Misc
            // part, or when the path is the project's "Related Files" folder.
            return GetProjectFolder(project, folderPath) ?? CreateProjectFolder(project, folderPath, parentGuid);
        }

        /// <summary>
        /// Returns the GUID of the existing or newly added file. Returns null when there is no Misc
        /// part, when the path is empty or not on disk, when it is a part's .dcf data cache file,
        /// or when the file cannot be found after adding.
        /// </summary>
        public static string CreateProjectFile(PlantProject project, string filePath, string parentFolderGuid = null)
        {
            MiscProject miscProject = GetMiscPart(project);
            if(miscProject == null)
                return null;

            if(string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return null;

            // An already registered file returns its GUID without touching its
            // PlantTools_IsSetting value.
            PnPProjectFile pnpProjectFile = GetProjectFile(project, filePath);
            if(pnpProjectFile != null)
                return pnpProjectFile.Guid;

            if (Path.GetExtension(filePath).Equals(".dcf", StringComparison.InvariantCultureIgnoreCase))
            {
                // don't add the data cache files of the project parts
                foreach (var projectPart in project.ProjectParts)
                {
                    if (filePath.Equals(projectPart.DataCacheFile, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return null;
                    }
                }
            }

            string projectFolderPath = miscProject.OwnerPlantProject.ProjectFolderPath;
            // parentFolderGuid is used only for files outside the project folder; inside it the
            // parent is derived from the path.
            string parent = parentFolderGuid ?? "";

            // Example with project folder C:\P and file C:\P\a\b\f.txt: folder a is created under
            // an empty parent, b under a's GUID, and the file goes under b. If a folder cannot be
            // created, parent keeps the previous GUID, so the file lands under the nearest folder
            // that was found or created.
            if (filePath.StartsWith(projectFolderPath, StringComparison.OrdinalIgnoreCase))
            {
                // create subdirs if the file is further down the tree than the project folder
                parent = "";
                foreach (string parentFolderPath in GetParentFolders(projectFolderPath, filePath))
                {
                    PnPProjectFolder pnpFolder = GetOrCreateProjectFolder(project, parentFolderPath, parent);
                    if (pnpFolder != null)
                        parent = pnpFolder.Guid;
                }
            }

            bool propagateTimeStamps = false;
            // The ref flag is passed in as false and not read afterwards.
            string guid = miscProject.AddPnPMiscFile(filePath, parent, Path.GetFileName(filePath), ref propagateTimeStamps);

            // Looks the file up again by path to get the item whose database row receives the
            // PlantTools_IsSetting value.
            PnPProjectFile file = GetProjectFile(project, filePath);

            if (file == null)
                return null;

            SetIsSettingsProperty(file);
            
            return guid;
        }

        public static bool ExistsInMisc(PlantProject project, string filePathOrGuid)
        {
            return GetProjectFile(project, filePathOrGuid) != null;
        }

        /// <summary>
        /// A GUID is resolved by item lookup, and a hit that is not a file yields null. Any other
        /// string is treated as a path.
        /// </summary>
        public static PnPProjectFile GetProjectFile(PlantProject project, string filePathOrGuid)
        {
            if (string.IsNullOrEmpty(filePathOrGuid))
                return null;

            MiscProject miscPart = GetMiscPart(project);

            return CloudUtils.IsGuid(filePathOrGuid) ? miscPart.GetProjectItem(filePathOrGuid) as PnPProjectFile : miscPart?.FindProjectFileByPath(filePathOrGuid);
        }

        public static PnPProjectFolder GetProjectFolder(PlantProject project, string folderPath)
        {
            return GetMiscPart(project)?.FindProjectFolderByPath(folderPath);
        }

        /// <summary>
        /// Walks up from the file, collecting each directory below the project folder, and returns
        /// them outermost first. With project folder C:\P and file C:\P\a\b\f.txt it collects
        /// C:\P\a\b and then C:\P\a, stops at C:\P, and reverses them. A file directly in the
        /// project folder gives an empty list.
        /// </summary>
        public static IEnumerable<string> GetParentFolders(string projectFolderPath, string filePath)
        {
            string path = filePath;
            List<string> folders = new List<string>();
            while (true)
            {
                string parent = Path.GetDirectoryName(path);
                // The comparison ignores case and uses a substring match rather than a prefix.
                if (String.IsNullOrEmpty(parent) || string.Equals(parent, projectFolderPath, StringComparison.OrdinalIgnoreCase) || parent.IndexOf(projectFolderPath, StringComparison.OrdinalIgnoreCase) < 0)
                    break;
                folders.Add(parent);
                path = parent;
            }
            folders.Reverse();
            return folders;
        }

        private static PnPProjectFolder CreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
        {
            // Only folders that exist on disk become project folders.
            if(!Directory.Exists(folderPath))
                return null;

            MiscProject projectPart = GetMiscPart(project);
            if(projectPart == null)
                return null;

            // The project's "Related Files" folder is never added as a Misc folder.
            string relatedFilesFolder = Path.Combine(project.ProjectFolderPath, "Related Files");
            if (string.Equals(folderPath, relatedFilesFolder, StringComparison.OrdinalIgnoreCase))
                return null;

            FileHelper helper = new FileHelper(projectPart.OwnerPlantProject.ProjectFolderPath, folderPath);
            FileHelper templateHelper = new FileHelper(projectPart.OwnerPlantProject.ProjectFolderPath, projectPart.DwtTemplateFile);

            // Every new folder gets the Misc part's DWT template and is set not to prompt for a
            // template.
            PnPProjectFolder folder = new PnPProjectFolder
            {
                Name = Path.GetFileName(folderPath),
                RelativeFolderPath = helper.RelativeFileName,
                UniversalFileName = helper.UNCFileName,
                AbsoluteFolderPath = helper.FileName,
                TemplateFile = projectPart.DwtTemplateFile,
                TemplateRelativePath = templateHelper.RelativeFileName,
                TemplateUniversalPath = templateHelper.UNCFileName,
                PromptForTemplate = "0"
            };

            // A blank or whitespace GUID is turned into null before it is passed to CreateFolder.
            if (string.IsNullOrWhiteSpace(parentGuid))
                parentGuid = null;

            string guid = projectPart.CreateFolder(parentGuid, folder);
            // Reads the stored folder back by its new GUID, because SetIsSettingsProperty needs
            // that item's row Id.
            folder = projectPart.GetFolder(guid);
            SetIsSettingsProperty(folder);
            return folder;
        }

        private static MiscProject GetMiscPart(PlantProject project)
        {
            // Returns null for a null project or when the "Misc" part is not a MiscProject.
            return project?.ProjectParts["Misc"] as MiscProject;
        }

        /// <summary>
        /// Ensures the column exists, sets the item's row to true and accepts the changes, all
        /// inside one BeginEdits/AcceptChanges pair.
        /// </summary>
        private static void SetIsSettingsProperty(PnPProjectItem projectFile)
        {
            PnPDatabase db = projectFile.OwnerProject.DataLinksManager.GetPnPDatabase();
            db.BeginEdits();
            CreateIsSettingsColumn(db, "PlantTools_IsSetting");
            db.GetRow(projectFile.Id)["PlantTools_IsSetting"] = true;
            db.AcceptChanges();
        }

        private static void CreateIsSettingsColumn(PnPDatabase db, string isSettingsProperty)
        {
            // The database is kept only once the column is known to exist in it.
            if (ReferenceEquals(_isSettingsPropertyColumnDb, db))
                return;

            // The column goes into the PnPDrawings table as a bool tagged with the PnPBooleanType
            // attribute. An existing column is left as it is and only remembered.
            PnPTable table = db.Tables["PnPDrawings"];
            if (!table.Columns.Contains(isSettingsProperty))
            {
                PnPColumn col = new PnPColumn(isSettingsProperty, typeof(bool), 256);
                table.Columns.Add(col);
                table.SetColumnAttribute(isSettingsProperty, "TYPE", "PnPBooleanType");
            }
            _isSettingsPropertyColumnDb = db;
        }

        #endregion Methods
    }
}
