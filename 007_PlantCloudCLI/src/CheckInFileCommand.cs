/*
 * Checks in one or more project files given as a '|'-separated list of paths or Guids, showing a
 * progress dialog while it runs. It loads the project if utils has none and stops unless the
 * project folder is a collaboration project. Each entry is resolved through MiscUtils, with a
 * fallback to PnIdUtils that also refreshes the timestamp Guid. Each file is then passed to
 * utils.CheckIn with the keep-checked-out and clean-up flags. The dialog width limit is set to 500
 * and restored afterwards, and EndCommand always runs.
 */
using System;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI;

internal sealed class CheckInFileCommand
{
    private readonly CloudCliCommandFile _file;
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;
    private readonly string _filePathsOrGuidsDelimited;
    private readonly bool _keepCheckedOut;
    /// <summary>
    /// Passed to utils.CheckIn for every file; false unless the caller sets it.
    /// </summary>
    private bool _cleanUpCachedFile;

    internal CheckInFileCommand(CloudCliCommandFile file, string projectXml, string filePathsOrGuidsDelimited, bool keepCheckedOut, bool cleanUpCachedFile = false)
    {
        _file = file;
        _projectXml = projectXml;
        _filePathsOrGuidsDelimited = filePathsOrGuidsDelimited;
        _keepCheckedOut = keepCheckedOut;
        _cleanUpCachedFile = cleanUpCachedFile;
    }

    public void Execute(CloudUtils? utils)
    {
        try
        {
            //Load project outside of DispatcherContext is OK
            var project = utils?.PlantProject ?? (utils!.PlantProject = utils.LoadProject(_projectXml));
            if (project == null)
                return;

            // A project that is not a collaboration project ends the command before any dialog is
            // shown.
            if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                return;

            // Empty entries are dropped, so "a.dwg||b.dwg" gives two entries and an empty string
            // gives none.
            var filePathOrGuids = _filePathsOrGuidsDelimited.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            // MaxFormWidth is static, so the old value is saved here and restored in the finally
            // below.
            var maxWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog? progressBar = null;
            try
            {
                // The maximum is two steps per file, one before and one after each check-in. For
                // example, three entries give a maximum of 6 and the plural header, while one
                // entry gives 2 and the single header.
                using (progressBar = new ProgressDialog(
                    filePathOrGuids.Length > 1
                        ? PlantToolsResources.CheckIn_Progress_Header
                        : PlantToolsResources.CheckIn_Progress_Header_Single, null, PlantToolsResources.ProgressBar_Comment, null, filePathOrGuids.Length * 2, true))
                {
                    progressBar.Show(null, true);
                    progressBar.BringToFront();

                    foreach (var filePathOrGuid in filePathOrGuids)
                    {
                        var file = MiscUtils.GetProjectFile(project, filePathOrGuid);

                        // For legacy project the TimestampGuid may be wrong
                        if (file == null)
                        {
                            // Used when MiscUtils finds nothing; the timestamp Guid of the
                            // PnIdUtils file is updated before check-in.
                            file = PnIdUtils.GetProjectFile(project, filePathOrGuid);
                            CloudUtils.UpdatePnPTimestampGuid(file);
                        }

                        progressBar.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, filePathOrGuid.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, project.ProjectFolderPath)));
                        // An exception here stops the loop, so later entries are not checked in;
                        // the outer catch logs it.
                        utils!.CheckIn(file, "", _keepCheckedOut, _cleanUpCachedFile);
                        progressBar.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, filePathOrGuid.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, project.ProjectFolderPath)));
                    }
                }
            }
            finally
            {
                // Runs even when a check-in throws, before the outer catch logs the error, so the
                // dialog is closed and the width is restored.
                progressBar?.Close();
                ProgressDialog.MaxFormWidth = maxWidth;
            }

        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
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
}
