using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.P360.Data;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI;

/// <summary>
/// Adds every relationship type definition file from the project's data cache folder to the Misc
/// part and checks each in, leaving it checked out when keepCheckedOut is set.
/// </summary>
internal sealed class CheckInAllRelationshipCommand
{
    private static readonly string DataCacheFolder = Path.Combine("ACPlantTools", "PlantDataManager");
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;
    private readonly CloudCliCommandFile _file;
    private readonly bool _keepCheckedOut;

    internal CheckInAllRelationshipCommand(CloudCliCommandFile file, string projectXml, bool keepCheckedOut)
    {
        _file = file;
        _projectXml = projectXml;
        _keepCheckedOut = keepCheckedOut;
    }

    public void Execute(CloudUtils? utils)
    {
        try
        {
            //Load project outside of DispatcherContext is OK
            var project = utils?.PlantProject ?? (utils!.PlantProject = utils.LoadProject(_projectXml));
            if (project == null)
                return;

            if (project.ProjectParts[PnPProjectPartTypes.Misc.Name] is MiscProject miscPart)
            {
                var ds = project.DocumentService;
                var files = GetOrAddFilesInMisc(miscPart, utils);
                foreach (var file in files)
                {
                    // add folder to PNP project, they are created if they does not exist
                    utils.CreateAndCheckInCloudFolders(ds, file, miscPart);

                    CreateAndCheckInFile(file, ds, utils);
                }
            }
        }
        catch (Exception ex)
        {
            // The exception and each of its inner exceptions are logged.
            Log.Error(ex.Message, ex);
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                Log.Error(ex.Message, ex);
            }
        }
        finally
        {
            // EndCommand runs on every path, including an early return or a logged failure, so the
            // caller always learns that the command finished.
            _file.EndCommand();
        }
    }

    private void CreateAndCheckInFile(PnPProjectFile file, DocumentServer documentServer, CloudUtils? utils)
    {
        // If file does not exist in P360 we add it if it does then we check it in
        var projectItemInfo = CloudUtils.GetDocFile(documentServer, file);
        if (projectItemInfo == null)
        {
            // Add file and check it in if we are using keepCheckedOut
            if (documentServer.AddProjectItem(file, "Added by PDM", _keepCheckedOut, true, null, null, out _) is CloudDocFile fileInfo)
            {
                // Update Timestamps and Guid  
                var itemInfo = fileInfo.ItemInfo;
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
                    // Retried up to 3 times with 30 as the delay argument; the lambda returns true
                    // so a pass without an exception counts as success.
                    documentServer.CheckIn(file, "Checked in by PDM", _keepCheckedOut, null, null, out _);
                    return true;
                }, 3, 30);
        }

    }

    private static List<PnPProjectFile> GetOrAddFilesInMisc(MiscProject miscPart, CloudUtils utils)
    {
        var procRelationFiles = new List<PnPProjectFile>();

        // Throws if the data cache folder is missing, and the catch in Execute then logs that
        // exception and ends the command.
        var fileNames = Directory.GetFiles(Path.Combine(miscPart.OwnerPlantProject.ProjectFolderPath, DataCacheFolder), "*RelationshipTypes.xml");
        foreach (var fileName in fileNames)
        {
            // Every name comes from fileNames itself, so this test always passes.
            if (!fileNames.Contains(fileName, StringComparer.CurrentCultureIgnoreCase))
                continue;

            var file = GetFileInMisc(miscPart, fileName, utils);
            if (file == null)
            {
                // If file does not exist then we add it
                MiscUtils.CreateProjectFile(miscPart.OwnerPlantProject, fileName);
                file = GetFileInMisc(miscPart, fileName, utils);
            }

            if (file != null)
                procRelationFiles.Add(file);
        }
        return procRelationFiles;
    }

    private static PnPProjectFile? GetFileInMisc(Project miscPart, string fileName, CloudUtils? utils)
    {
        PnPProjectFile? file = null;

        // The match on AbsoluteFileName is exact and case-sensitive, unlike the folder search
        // result, so a path spelled differently finds nothing.
        var fileInfo = (from projectItem in utils!.CollectRecursive(miscPart.ProjectItems).ToList()
            where projectItem is PnPProjectFile
            select projectItem as PnPProjectFile).FirstOrDefault(x => x?.AbsoluteFileName == fileName);
            
        if (fileInfo != null)
        {
            file = fileInfo;
            return file;
        }

        return null;
    }
}
