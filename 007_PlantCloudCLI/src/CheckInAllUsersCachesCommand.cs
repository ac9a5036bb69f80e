/*
 * Loads the plant project from the project XML unless the shared CloudUtils already holds one, and
 * finds every .dcf file in the project's ACPlantTools/PlantDataManager folder. It registers any of
 * those files that the Misc project part lacks. For each file it then creates the cloud folders
 * and either adds the file to the document service or checks it in, with the keep-checked-out
 * argument always false. Any exception is logged along with each inner exception, and EndCommand
 * runs in finally whether the work succeeded, returned early or failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI;

internal sealed class CheckInAllUsersCachesCommand
{
    /// <summary>
    /// Combined with the project folder path in GetOrAddFilesInMisc to locate the cache files.
    /// </summary>
    private static readonly string DataCacheFolder = Path.Combine("ACPlantTools", "PlantDataManager");
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;
    private readonly CloudCliCommandFile _file;

    internal CheckInAllUsersCachesCommand(CloudCliCommandFile file, string projectXml)
    {
        _file = file;
        _projectXml = projectXml;
    }

    public void Execute(CloudUtils? utils)
    {
        try
        {
            //Load project outside of DispatcherContext is OK
            var project = utils?.PlantProject ?? (utils!.PlantProject = utils.LoadProject(_projectXml));
            // The loaded project is stored back on utils, so a later Execute with the same utils
            // skips loading; a null project ends the command, and the finally still calls
            // EndCommand.
            if (project == null)
                return;

            // When the Misc part is missing or is not a MiscProject, no file is touched.
            if (project.ProjectParts[PnPProjectPartTypes.Misc.Name] is MiscProject miscPart)
            {
                var ds = project.DocumentService;
                // Files are collected before any server call, so a missing cache folder throws
                // here before anything is added or checked in.
                var files = GetOrAddFilesInMisc(miscPart, utils);
                foreach (var file in files)
                {
                    // add folder to PNP project, they are created if they does not exist
                    utils.CreateAndCheckInCloudFolders(ds, file, miscPart);

                    // Runs after CreateAndCheckInCloudFolders for the same file, so its folders
                    // exist before the add or check-in.
                    CreateAndCheckInFile(file, ds, utils);
                }
            }
        }
        catch (Exception ex)
        {
            // The exception and each of its inner exceptions are logged.
            Log.Error(ex.Message, ex);
            // Walks the InnerException chain, so a wrapper around one inner error gives two log
            // entries, outer first.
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

    /// <summary>
    /// If GetDocFile finds no server entry, the file is added and the returned item info is written
    /// back to the project item. Otherwise the file is checked in, unless it is under document
    /// control and not checked out by the current user.
    /// </summary>
    private static void CreateAndCheckInFile(PnPProjectFile file, DocumentServer documentServer, CloudUtils? utils)
    {
        // If file does not exist then we add it if it does then we check it in
        var docFile = CloudUtils.GetDocFile(documentServer, file);
        if (docFile == null)
        {
            // Passes false where CheckInCurrentUserCacheCommand passes its keep-checked-out flag.
            if (documentServer.AddProjectItem(file, "Added by PDM", false, true, null, null, out _) is CloudDocFile fileInfo)
            {
                // Update Timestamps and Guid  
                var itemInfo = fileInfo.ItemInfo;
                // Only runs when the add returns a CloudDocFile; any other result skips the
                // timestamp and Guid update.
                utils?.UpdateProjectItem(file, itemInfo);
            }
        }
        else
        {
            // Nothing to do
            if (!documentServer.CheckedOutByMe(file) && documentServer.IsUnderDocumentControl(file))
                return;

            // Check In
            CloudUtils.Retry(
                () =>
                {
                    // Only the check-in is retried here; the checked-out and document-control
                    // tests above run once.
                    documentServer.CheckIn(file, "Checked in by PDM", false, null, null, out _);
                    return true;
                }, 3, 30);
        }
    }

    private static List<PnPProjectFile> GetOrAddFilesInMisc(MiscProject miscPart, CloudUtils utils)
    {
        // Only the top folder is searched, for the *.dcf pattern. A missing folder throws
        // DirectoryNotFoundException, which the catch in Execute logs.
        string[] fileNames = Directory.GetFiles(Path.Combine(miscPart.OwnerPlantProject.ProjectFolderPath, DataCacheFolder), "*.dcf");
        var procRelationFiles = new List<PnPProjectFile>();
        foreach (var fileName in fileNames)
        {
            // The file is looked up first, so a file already in the Misc part is not registered a
            // second time.
            var file = GetFileInMisc(miscPart, fileName, utils);
            if (file == null)
            {
                // If file does not exist then we add it
                MiscUtils.CreateProjectFile(miscPart.OwnerPlantProject, fileName);
                // The file is looked up again after registering it; if it still is not found, it
                // is left out of the result rather than failing the command.
                file = GetFileInMisc(miscPart, fileName, utils);
            }

            if (file != null)
                procRelationFiles.Add(file);
        }

        return procRelationFiles;
    }

    /// <summary>
    /// Walks the whole Misc item tree and returns the first file whose AbsoluteFileName equals the
    /// full path from Directory.GetFiles, using case-sensitive string equality.
    /// </summary>
    private static PnPProjectFile? GetFileInMisc(Project miscPart, string fileName, CloudUtils utils)
    {
        return (from projectItem in utils.CollectRecursive(miscPart.ProjectItems).ToList() 
                where projectItem is PnPProjectFile
                select projectItem as PnPProjectFile)
            .FirstOrDefault(x => x?.AbsoluteFileName == fileName);
    }
}
