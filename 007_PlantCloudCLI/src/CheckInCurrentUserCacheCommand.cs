/*
 * Checks in, or removes, the current user's own data cache file, which is named
 * PDMDataCache_<user>.dcf after LockingInfo.Current.User. Execute loads the project if utils holds
 * none. It finds the file in the Misc part or registers it there when it exists on disk, then
 * creates its cloud folders and passes it to CreateAndCheckInUserCache. That method adds the file
 * when the document service has no entry for it. Otherwise, unless there is nothing to do, it
 * removes the file from both server and project or checks it in, depending on removeCache.
 */
using System;
using System.IO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI;

internal sealed class CheckInCurrentUserCacheCommand
{
    /// <summary>
    /// Combined with the project folder and the user's file name in CreateCurrentUserDataCacheFile.
    /// </summary>
    private const string DataCacheFolder = @"ACPlantTools\PlantDataManager";
    private readonly CloudCliCommandFile _file;
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;
    private readonly bool _keepCheckedOut;
    /// <summary>
    /// When true, an existing server entry is removed instead of checked in; a newly added file is
    /// unaffected.
    /// </summary>
    private readonly bool _removeCache;

    internal CheckInCurrentUserCacheCommand(CloudCliCommandFile file, bool keepCheckedOut, bool removeCache, string projectFilePath)
    {
        _file = file;
        _projectXml = projectFilePath;
        _keepCheckedOut = keepCheckedOut;
        _removeCache = removeCache;
    }

    public void Execute(CloudUtils? utils)
    {
        try
        {
            //Load project outside of DispatcherContext is OK
            var project = utils?.PlantProject ?? (utils!.PlantProject = utils.LoadProject(_projectXml));
            if (project == null)
                return;

            // The lookup comes first, and creation is tried only when the Misc part lacks the
            // file. Creation yields null when no cache file for the user exists on disk, which
            // ends the command.
            var file = GetCurrentUserDataCacheFile(project, utils) ?? CreateCurrentUserDataCacheFile(project, utils);
            if (file == null)
                return;

            try
            {
                var ds = project.DocumentService;

                // create per project/cache file
                utils.CreateAndCheckInCloudFolders(ds, file, project.ProjectParts[PnPProjectPartTypes.Misc.Name]);

                // Folders are created before the add or check-in, and an error in either is logged
                // by the inner catch.
                CreateAndCheckInUserCache(file, ds, utils);
            }
            catch (Exception ex)
            {
                // Failures before this inner try propagate out of Execute; failures inside it are
                // logged together with their inner exceptions.
                Log.Error(ex.Message, ex);
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
        }
        finally
        {
            _file.EndCommand();
        }
    }

    private void CreateAndCheckInUserCache(PnPProjectFile file, DocumentServer ds, CloudUtils? utils)
    {
        // If file does not exist then we add it if it does then we check it in
        var projectItemInfo = CloudUtils.GetDocFile(ds, file);
        if (projectItemInfo == null)
        {
            // Here the add itself is retried, unlike the other check-in commands; a result that is
            // not a CloudDocFile skips the item info update.
            if (CloudUtils.Retry(() => ds.AddProjectItem(file, "Added by PDM", _keepCheckedOut, true, null, null, out _), 3, 30) is CloudDocFile fileNfo)
            {
                // Update Timestamps and Guid  
                var itemInfo = fileNfo.ItemInfo;
                utils?.UpdateProjectItem(file, itemInfo);
            }
        }
        else
        {
            // The checked-out and document-control tests run inside the retried delegate, so they
            // are re-evaluated on each attempt.
            CloudUtils.Retry(() =>
            {
                // Nothing to do...
                if (!ds.CheckedOutByMe(file) && ds.IsUnderDocumentControl(file))
                    return true;

                if (_removeCache)
                {
                    // The item is removed from the document server first, then from the local
                    // project through MiscUtils.
                    ds.RemoveProjectItem(file);
                    MiscUtils.RemoveProjectItem(file);
                }
                else
                {
                    // Check in
                    ds.CheckIn(file, "Checked in by PDM", _keepCheckedOut, null, null, out _);
                }
                return true;
            }, 3, 30);
        }
    }

    /// <summary>
    /// Returns null when there is no Misc part or the user has no cache file on disk. Otherwise it
    /// registers the file and returns it through the same lookup Execute uses, which can still
    /// yield null.
    /// </summary>
    private static PnPProjectFile? CreateCurrentUserDataCacheFile(PlantProject project, CloudUtils? utils)
    {
        // Makes sure that Misc part exists
        if (!(project.ProjectParts[PnPProjectPartTypes.Misc.Name] is MiscProject projectPart)) 
            return null;

        // Current user
        var user = LockingInfo.Current.User;

        // Current user Cache if any
        var pathToCurrentUserCache = Path.Combine(project.ProjectFolderPath, DataCacheFolder, $"PDMDataCache_{user}.dcf");

        // No cache file for current user
        if (!File.Exists(pathToCurrentUserCache))
            return null;

        // Add file in project
        MiscUtils.CreateProjectFile(project, pathToCurrentUserCache);

        // Get File
        var file = GetCurrentUserDataCacheFile(project, utils);

        return file; 
    }

    /// <summary>
    /// Matches on Name only, so the folder of the file does not matter; the first match in the
    /// recursive walk of the Misc items is returned.
    /// </summary>
    private static PnPProjectFile? GetCurrentUserDataCacheFile(PlantProject project, CloudUtils? utils)
    {
        if (!(project.ProjectParts[PnPProjectPartTypes.Misc.Name] is MiscProject projectPart))
            return null;

        var user = LockingInfo.Current.User;
        var fileName = $"PDMDataCache_{user}.dcf";
        foreach (var projectItem in utils!.CollectRecursive(projectPart.ProjectItems))
            if (projectItem is PnPProjectFile file && file.Name == fileName)
                return file;

        return null;
    }
}
