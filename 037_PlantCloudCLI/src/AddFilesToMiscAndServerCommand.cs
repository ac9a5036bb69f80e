/*
 * Registers each listed file in the project's Misc part and adds it to the collaboration server. A
 * progress dialog with a cancel button shows two steps per file. The project cached on the shared
 * CloudUtils is reused, and it is loaded from the given project XML only when none is cached. A
 * missing project or a non-collaboration project ends the command without work. Any exception is
 * logged together with each inner exception, and the finally block ends the command on every path.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Cloud;
using System;
using System.Data.Common;
using FenroNor.DevExpressUtils;
using Autodesk.ProcessPower.PnP;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsCommon;

namespace PlantCloudCLI
{
    internal sealed class AddFilesToMiscAndServerCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePathsOrGuidsDelimited;

        private static log4net.ILog Log => LogHelper.Log();

        internal AddFilesToMiscAndServerCommand(CloudCliCommandFile file, string projectXml, string filePathsOrGuidsDelimited)
        {
            _file = file;
            _projectXml = projectXml;
            _filePathsOrGuidsDelimited = filePathsOrGuidsDelimited;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                // Once a project is cached on utils, later commands reuse it and ignore their own
                // project XML. The early returns below still pass through the outer finally, so
                // EndCommand runs.
                var plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                    return;
                if (!utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                    return;

                // Paths are split on '|' with empty entries dropped, so "a.dwg||b.dwg|" yields two
                // paths. An empty string yields none, which gives the single-file header, a total
                // of zero and no loop passes.
                var filePaths = _filePathsOrGuidsDelimited.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                // MaxFormWidth is static, so its previous value is saved here and restored in the
                // inner finally even when a file throws.
                var previousMaxWidth = ProgressDialog.MaxFormWidth;
                ProgressDialog.MaxFormWidth = 500;
                ProgressDialog progressDialog = null;

                try
                {

                    var header = filePaths.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                    const string hint = null;
                    var label = PlantToolsResources.ProgressBar_Comment;
                    const string statusText = null;
                    const bool showCancelButton = true;
                    // Each file makes two progress updates, collecting and then checked in, so 3
                    // paths give a total of 6.
                    var totalCount = filePaths.Length * 2;

                    using (progressDialog = new ProgressDialog(header, hint, label, statusText, totalCount, showCancelButton))
                    {
                        progressDialog.Show(null, true);
                        progressDialog.BringToFront();

                        foreach (var filePath in filePaths)
                        {
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, plantProject.ProjectFolderPath)));
                            MiscUtils.CreateProjectFile(plantProject, filePath);
                            // The as-cast binds tighter than ??, so it applies only to the
                            // PnIdUtils result; a file found by MiscUtils is used as returned.
                            var pnpProjectFile = MiscUtils.GetProjectFile(plantProject, filePath) ?? PnIdUtils.GetProjectFile(plantProject, filePath) as PnPProjectFile;
                            utils.AddFileToServer(pnpProjectFile);
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, plantProject.ProjectFolderPath)));
                        }
                    }
                }
                finally
                {
                    progressDialog?.Close();
                    ProgressDialog.MaxFormWidth = previousMaxWidth;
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
}
