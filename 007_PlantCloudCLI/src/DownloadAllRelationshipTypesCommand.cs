/*
 * Registers the relationship-type XML files from the project's local data cache folder in the Misc
 * part and on the collaboration server, then downloads the server's head revision of every such
 * item in Misc. Execute loads the project or reuses the one cached on CloudUtils, runs the
 * check-in pass and then the download pass, and ends the command file in finally. Unlike the NPO
 * cache flow, every file the folder scan finds is added to Misc when missing, with no drawing
 * lookup. Each pass logs its own exceptions, so the download pass still runs after a failed
 * check-in.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.P360.Data;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using Guid = System.Guid;

namespace PlantCloudCLI
{
    internal sealed class DownloadAllRelationshipTypesCommand
    {
        /// <summary>
        /// Relative to the project folder; this is the folder scanned for *RelationshipTypes.xml
        /// files.
        /// </summary>
        private static readonly string DataCacheFolder = Path.Combine("ACPlantTools", "PlantDataManager");

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        internal DownloadAllRelationshipTypesCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        private static ILog Log => LogHelper.Log();

        public void Execute(CloudUtils utils)
        {
            try
            {
                // The ??= keeps the loaded project on utils so the download pass reuses it; a null
                // load ends the command at once, with finally still running.
                PlantProject? plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                    return;

                // Check-in comes first, so files newly added to Misc are already listed when the
                // download pass walks that part.
                InitialCheckInAAllRelationshipTypes(plantProject, utils);
                DownloadAllRelationshipTypes(plantProject, utils);
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
            finally
            {
                // Runs after success, the early return or a logged exception.
                _file.EndCommand();
            }
        }

        public void InitialCheckInAAllRelationshipTypes(PlantProject plantProject, CloudUtils utils)
        {
            try
            {
                if (plantProject == null) return;
                // Without a MiscProject part, nothing is checked in.
                if (plantProject.ProjectParts["Misc"] is not MiscProject miscPart) return;
                DocumentServer documentServer = plantProject.DocumentService;
                List<PnPProjectFile> files = GetOrAddFilesInMisc(miscPart, utils, plantProject);

                // For each file, its server folders are created and checked in before the file
                // itself.
                foreach (PnPProjectFile file in files.ToList())
                {
                    utils.CreateAndCheckInCloudFolders(documentServer, file, miscPart);
                    CreateAndCheckInFile(file, documentServer, utils);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Adds the file to the server if the server has no document for it, copying the resulting
        /// item info back to the local item; otherwise it may check the file in.
        /// </summary>
        private static void CreateAndCheckInFile(PnPProjectFile file, DocumentServer documentServer, CloudUtils utils)
        {
            if (CloudUtils.GetDocFile(documentServer, file) == null)
            {
                CloudDocFile? cloudFile =
                    documentServer.AddProjectItem(file, "Added by PDM", false, true, null, null, out PnPSyncConflicts _) as
                        CloudDocFile;
                if (cloudFile != null)
                {
                    ProjectItemInfo cloudFileInfo = cloudFile.ItemInfo;
                    utils.UpdateProjectItem(file, cloudFileInfo);
                }
            }
            else
            {
                // Returns early when the file is under document control but not checked out by the
                // current user; it checks in when the current user holds the file or the file is
                // outside document control.
                if (!documentServer.CheckedOutByMe(file) && documentServer.IsUnderDocumentControl(file)) return;
                CloudUtils.Retry(() =>
                    {
                        documentServer.CheckIn(file, "Checked in by PDM", false, null, null, out _);
                        return true;
                    }
                );
            }
        }

        /// <summary>
        /// Returns the Misc project file for each local *RelationshipTypes.xml file, creating the
        /// Misc entry for files not yet registered. Directory.GetFiles throws when the cache folder
        /// is missing, and the caller logs that.
        /// </summary>
        public static List<PnPProjectFile> GetOrAddFilesInMisc(MiscProject miscPart, CloudUtils utils, PlantProject plantProject)
        {
            List<PnPProjectFile> files = new();
            string[] relationshipTypeFiles =
                Directory.GetFiles(Path.Combine(miscPart.OwnerPlantProject.ProjectFolderPath, DataCacheFolder),
                    "*RelationshipTypes.xml");

            foreach (var relationshipTypeFile in relationshipTypeFiles)
            {
                // Matched by full absolute path against every file item under Misc.
                PnPProjectFile? relationshipTypeFilesInMisc = GetFileInMisc(miscPart, relationshipTypeFile, utils);

                if (relationshipTypeFilesInMisc == null)
                {
                    if (relationshipTypeFiles.Contains(relationshipTypeFile))
                    {
                        Log.Info(StringUtils.DebuStartEndMsg("adding <" + relationshipTypeFile + "> to collaboration server"));
                        MiscUtils.CreateProjectFile(miscPart.OwnerPlantProject, relationshipTypeFile);
                        // The lookup is repeated after creation; if it still finds nothing, the
                        // file is not returned.
                        relationshipTypeFilesInMisc = GetFileInMisc(miscPart, relationshipTypeFile, utils);
                    }
                    else
                    {
                        Log.Warn(StringUtils.DebuStartEndMsg($"<{relationshipTypeFile}> is not valid for project <{plantProject.Name}>"));
                    }
                }

                if (relationshipTypeFilesInMisc != null)
                    files.Add(relationshipTypeFilesInMisc);
            }
            return files;
        }

        /// <summary>
        /// Returns the first file item under Misc whose AbsoluteFileName equals the path with
        /// ordinal case-sensitive comparison, or null; the tree is walked afresh on each call.
        /// </summary>
        private static PnPProjectFile? GetFileInMisc(Project miscPart, string fileName, CloudUtils utils)
        {
            PnPProjectFile? file = null;
            List<PnPProjectItem> filesInMisc = utils.CollectRecursive(miscPart.ProjectItems).ToList();
            foreach (PnPProjectItem item in filesInMisc)
            {
                if (item is not PnPProjectFile projectFile || projectFile.AbsoluteFileName != fileName) continue;
                file = projectFile;
                break;
            }
            return file;
        }

        /// <summary>
        /// Called by Execute; it gets the project the same cached-or-load way and hands the Misc
        /// part to the static overload below.
        /// </summary>
        public void DownloadAllRelationshipTypes(PlantProject plantProject, CloudUtils utils)
        {
            try
            {
                PlantProject? project = utils.PlantProject ??= utils.LoadProject(_projectXml);

                if (project == null)
                    return;

                DocumentServer documentServer = project.DocumentService;
                Project part = project.ProjectParts["Misc"];
                // Overload resolution picks the private static method here, because the first
                // argument is a Project and not a PlantProject.
                DownloadAllRelationshipTypes(part, documentServer, utils);
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
        }

        private static void DownloadAllRelationshipTypes(Project part, DocumentServer documentServer, CloudUtils utils)
        {
            // Any part other than Misc is ignored.
            if (part.PartName != "Misc") return;
            List<PnPProjectItem> filesInMisc = utils.CollectRecursive(part.ProjectItems).ToList();
            foreach (PnPProjectItem item in filesInMisc)
            {
                if (item is not PnPProjectFile file) continue;

                // Matches XML items whose name without extension ends with RelationshipTypes in
                // any case, such as PipingRelationshipTypes.xml, and that the server reports as
                // downloadable.
                if (file.Name.Contains(".xml") &&
                    Path.GetFileNameWithoutExtension(file.Name).EndsWith("RelationshipTypes", StringComparison.CurrentCultureIgnoreCase) &&
                    utils.AvailableForDownload(documentServer, file))
                {
                    // One download call per file, each with a collection holding only that file's
                    // GUID.
                    StringCollection files = new() { file.Guid };
                    bool resolved = false;
                    Log.Info(StringUtils.DebuStartEndMsg($"downloading <{file.ResolveFileName(ref resolved)}> ({file.Guid}) from collaboration server"));

                    // The lambda returns true once DownloadHeadRevision returns without throwing.
                    CloudUtils.Retry(() =>
                        {
                            documentServer.DownloadHeadRevision(file.OwnerProject, files, true, null, out _);
                            return true;
                        }
                    );
                }
            }
        }
    }
}
