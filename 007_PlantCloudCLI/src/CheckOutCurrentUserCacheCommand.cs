/*
 * Checks out the current user's PDMDataCache_<user>.dcf if that file is registered in the
 * project's Misc part. Execute loads the project when utils has none, finds the file with a
 * recursive walk of the Misc items, and calls CheckOutCurrentUserDataCache. That method returns
 * early unless utils reports the file available for check-out; otherwise it retries the check-out
 * call. Errors inside that method are logged there, and EndCommand runs in every case.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI;

internal sealed class CheckOutCurrentUserCacheCommand
{
    private readonly CloudCliCommandFile _file;
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;

    internal CheckOutCurrentUserCacheCommand(CloudCliCommandFile file, string projectXml)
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
            if (project == null)
                return;

            if (project.ProjectParts[PnPProjectPartTypes.Misc.Name] is MiscProject projectPart)
            {
                var documentServer = project.DocumentService;

                // Get file for current user
                var file = GetCurrentUserCache(projectPart, utils);
                if (file != null)
                {
                    CheckOutCurrentUserDataCache(documentServer, file, utils);
                }
            }
        }
        catch (Exception ex)
        {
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
    /// Matches on Name only; returns null when the file was never added to the Misc part, in which
    /// case Execute does nothing.
    /// </summary>
    private static PnPProjectFile? GetCurrentUserCache(MiscProject miscPart, CloudUtils utils)
    {
        // Current user
        var user = LockingInfo.Current.User;
        var fileName = $"PDMDataCache_{user}.dcf";
        foreach (var projectItem in utils.CollectRecursive(miscPart.ProjectItems))
        {
            if (projectItem is PnPProjectFile file && file.Name == fileName)
                return file;
        }
            
        return null;
    }

    private static void CheckOutCurrentUserDataCache(
        DocumentServer documentServer, PnPProjectFile file, CloudUtils? utils)
    {
        // Failures here are caught and logged locally, so they never reach the catch in Execute.
        try
        {
            // Available for check out ?
            if (!utils!.AvailableForCheckOut(documentServer, file))
                return;

            CloudUtils.Retry(
                () =>
                {
                    // Wrapped in CloudUtils.Retry with the same arguments the check-in commands
                    // use.
                    documentServer.CheckOut(file, "Checked out by PDM", true, null, out _);
                    return true;
                }, 3, 30);
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }
}
