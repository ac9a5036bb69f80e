/*
 * Makes sure the drawing-linked NPO cache XML files in the project's local data cache folder are
 * registered in the Misc part and on the collaboration server, then downloads the server's head
 * revision of each such file in Misc. Execute loads the project once and stores it on the shared
 * CloudUtils. It runs the check-in pass and then the download pass, and ends the command file in
 * finally whatever happens. A local file not yet in Misc is added only when the GUID in its name
 * matches a PnId or Piping drawing. Each pass catches and logs its own exceptions, so a failed
 * check-in still lets the download pass run.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
    internal sealed class DownloadAllNpoCachesCommand
    {
        /// <summary>
        /// Relative path under the project folder; it is combined with ProjectFolderPath to find
        /// the local NPO cache files.
        /// </summary>
        private static readonly string DataCacheFolder = Path.Combine("ACPlantTools", "PlantDataManager");


        /// <summary>
        /// The optional group matches a GUID bare, in parentheses or in braces, right after "NPO_";
        /// its brackets are trimmed before it is matched with the drawing dictionary keys.
        /// </summary>
        private static readonly Regex GetDwgIdFromFileName = new(@"^NPO_(?<dwgId>[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}|\([A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}\)|\{[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}\})",
            RegexOptions.Multiline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Command file whose EndCommand is called once Execute finishes, whatever the outcome.
        /// </summary>
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        internal DownloadAllNpoCachesCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        private static ILog Log => LogHelper.Log();

        public void Execute(CloudUtils utils)
        {
            try
            {
                // The ??= stores the loaded project on utils, so the download pass and other
                // commands sharing this CloudUtils reuse it instead of loading the XML again; a
                // null load ends the command with nothing done.
                PlantProject? plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                    return;

                // Check-in runs before download, and both work on the same Misc part, so files
                // added here are already in Misc when the download pass lists it.
                InitialCheckInAllNpoCaches(plantProject, utils);
                DownloadAllNpoCaches(plantProject, utils);
            }
            catch (Exception exception)
            {
                // The exception and each of its inner exceptions are logged.
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
            finally
            {
                // Runs on success, on the early return and after a caught exception alike.
                _file.EndCommand();
            }
        }

        public void InitialCheckInAllNpoCaches(PlantProject plantProject, CloudUtils utils)
        {
            try
            {
                if (plantProject == null) return;
                // A project whose Misc part is not a MiscProject is skipped without a message.
                if (plantProject.ProjectParts["Misc"] is not MiscProject miscPart) return;
                DocumentServer documentServer = plantProject.DocumentService;
                List<PnPProjectFile> files = GetOrAddFilesInMisc(miscPart, utils, plantProject);

                // For each registered file, the server folders are created and checked in first,
                // then the file itself is added or checked in.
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
        /// Adds the file to the server when the server has no document for it, copying the returned
        /// item info back to the local project item. Otherwise it checks the file in, but only when
        /// the current user has it checked out or it is outside document control.
        /// </summary>
        private static void CreateAndCheckInFile(PnPProjectFile file, DocumentServer documentServer, CloudUtils utils)
        {
            if (CloudUtils.GetDocFile(documentServer, file) == null)
            {
                CloudDocFile? cloudFile =
                    documentServer.AddProjectItem(file, "Added by PDM", false, true, null, null, out PnPSyncConflicts _) as
                        CloudDocFile;
                // A result that is not a CloudDocFile leaves the local item unchanged.
                if (cloudFile != null)
                {
                    ProjectItemInfo cloudFileInfo = cloudFile.ItemInfo;
                    utils.UpdateProjectItem(file, cloudFileInfo);
                }
            }
            else
            {
                if (!documentServer.CheckedOutByMe(file) && documentServer.IsUnderDocumentControl(file)) return;
                // The lambda returns true once CheckIn returns without throwing; any repeats are
                // left to CloudUtils.Retry.
                CloudUtils.Retry(() =>
                    {
                        documentServer.CheckIn(file, "Checked in by PDM", false, null, null, out _);
                        return true;
                    }
                );
            }
        }

        /// <summary>
        /// Scans the local cache folder for NPO_*.xml files and returns the Misc project file for
        /// each one, adding missing files to Misc when their name carries a known drawing GUID.
        /// Unmatched files are logged and left out, so the result can be shorter than the folder
        /// listing. Directory.GetFiles throws if the folder does not exist, and the caller's catch
        /// logs that.
        /// </summary>
        public static List<PnPProjectFile> GetOrAddFilesInMisc(MiscProject miscPart, CloudUtils utils, PlantProject plantProject)
        {
            List<PnPProjectFile> files = new();

            string[] npoFiles =
                Directory.GetFiles(Path.Combine(miscPart.OwnerPlantProject.ProjectFolderPath, DataCacheFolder),
                    "NPO_*.xml");

            Dictionary<string, PnPProjectDrawing>? drawings = null;
            foreach (var npoFile in npoFiles)
            {
                string dwgGuid = null;
                // The lookup is by full absolute path, so an item already in Misc is reused
                // without consulting the drawing list.
                PnPProjectFile? fileInProject = GetFileInMisc(miscPart, npoFile, utils);

                if (fileInProject == null)
                {
                    // A name without a GUID after NPO_ yields an empty group value; for example,
                    // NPO_misc.xml gives "", which finds no drawing and falls through to the
                    // warning below.
                    string dwgIdStr = GetDwgIdFromFileName.Match(Path.GetFileNameWithoutExtension(npoFile)).Groups["dwgId"].Value;
                    // The drawing dictionary is built on the first missing file and reused for
                    // later ones.
                    if (drawings == null)
                    {
                        List<string> projParts = ["PnId", "Piping"];
                        foreach (var partName in projParts)
                        {
                            List<PnPProjectDrawing>? projDrawings =
                                plantProject.ProjectParts[partName].GetPnPDrawingFiles();
                            if (projDrawings != null)
                            {
                                foreach (PnPProjectDrawing projDrawing in projDrawings)
                                {
                                    drawings ??= new Dictionary<string, PnPProjectDrawing>();
                                    // Guid.Parse accepts the bare, braced and parenthesised forms,
                                    // and ToString("D") drops any brackets, so the keys are bare
                                    // uppercase GUIDs; a drawing GUID that fails to parse throws
                                    // and ends the whole check-in pass.
                                    dwgGuid = Guid.Parse(projDrawing.Guid).ToString("D").ToUpper();
                                    // If the same GUID appears in both PnId and Piping, the
                                    // drawing seen last is kept.
                                    drawings[dwgGuid] = projDrawing;
                                }
                            }
                        }
                    }
                    // Trimming the brackets and upper-casing yields the same key form; for
                    // example, "{0a1b2c3d-0000-1111-2222-333344445555}" becomes
                    // "0A1B2C3D-0000-1111-2222-333344445555".
                    dwgGuid = dwgIdStr.Trim('{', '}', '(', ')').ToUpper();
                    if (drawings != null && drawings.TryGetValue(dwgGuid, out PnPProjectDrawing? drawing))
                    {
                        Log.Info(StringUtils.DebuStartEndMsg($"adding <{npoFile}> ({drawing}) to collaboration server"));
                        MiscUtils.CreateProjectFile(miscPart.OwnerPlantProject, npoFile);
                        // The lookup is repeated after creation so the new item is returned; if it
                        // is still not found, the file is left out.
                        fileInProject = GetFileInMisc(miscPart, npoFile, utils);
                    }
                    else if (!npoFile.Contains("RelationshipTypes"))
                    {
                        Log.Warn(StringUtils.DebuStartEndMsg($"<{npoFile}> is not valid for project <{plantProject.Name}>"));
                    }
                }

                if (fileInProject != null)
                    files.Add(fileInProject);
            }

            return files;
        }

        /// <summary>
        /// Returns the first file item anywhere under Misc whose AbsoluteFileName equals the given
        /// path, using ordinal case-sensitive comparison, or null if none matches. The item tree is
        /// collected again on every call.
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

        public void DownloadAllNpoCaches(PlantProject plantProject, CloudUtils utils)
        {
            try
            {
                // Same cached-or-load step as Execute; when run from Execute, it returns the
                // project already stored on utils.
                PlantProject? project = utils.PlantProject ??= utils.LoadProject(_projectXml);

                if (project == null)
                    return;

                DocumentServer documentServer = project.DocumentService;
                Project part = project.ProjectParts["Misc"];
                DownloadAllNpoCacheXmls(part, documentServer, utils);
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

        private static void DownloadAllNpoCacheXmls(Project part, DocumentServer documentServer, CloudUtils utils)
        {
            // Returns without doing anything for any part other than Misc.
            if (part.PartName != "Misc") return;
            List<PnPProjectItem> filesInMisc = utils.CollectRecursive(part.ProjectItems).ToList();
            foreach (PnPProjectItem item in filesInMisc)
            {
                if (item is not PnPProjectFile file) continue;

                // Only XML items whose name starts with NPO_ followed by a GUID, and that the
                // server reports as downloadable, are fetched.
                if (file.Name.Contains(".xml") &&
                    GetDwgIdFromFileName.IsMatch(Path.GetFileNameWithoutExtension(file.Name)) &&
                    utils.AvailableForDownload(documentServer, file))
                {
                    // Each file is downloaded on its own, with a collection holding just its GUID.
                    StringCollection files = new() { file.Guid };
                    bool resolved = false;
                    // ResolveFileName is called only to build this log message.
                    Log.Info(StringUtils.DebuStartEndMsg($"downloading <{file.ResolveFileName(ref resolved)}> ({file.Guid}) from collaboration server"));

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
