/*
 * Registers each file from a pipe-separated list in the Misc part of the loaded project and then
 * adds it to the document server, while a progress dialog shows two steps per file. The project is
 * taken from the shared CloudUtils cache or loaded from the given project XML, and nothing happens
 * unless it is a collaboration project. Failures are logged together with every inner exception,
 * and EndCommand runs in a finally block so completion is reported either way.
 */
using System;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class AddFilesToMiscAndServerCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePathsOrGuidsDelimited;

        private static ILog Log => LogHelper.Log();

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
                PlantProject plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                {
                    return;
                }

                if (!utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                {
                    return;
                }

                // Entries are split on "|" and empty ones are dropped, so "a.dwg||b.dwg|" yields
                // two paths; an empty input yields none and the loop below does nothing.
                string[] filePaths = _filePathsOrGuidsDelimited.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                // MaxFormWidth is static, so the old value is kept here and put back in the inner
                // finally, which leaves other dialogs unaffected even when a file fails.
                int oldProgressMaxFormWidth = ProgressDialog.MaxFormWidth;
                ProgressDialog.MaxFormWidth = 500;

                ProgressDialog progressDialog = null;
                try
                {
                    string userMessage = filePaths.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                    // The maximum is twice the path count because each file reports two updates,
                    // one for collecting and one for checked in; three paths give a maximum of 6.
                    using (progressDialog = new ProgressDialog(userMessage, null, PlantToolsResources.ProgressBar_Comment, null, filePaths.Length * 2, true))
                    {
                        progressDialog.Show(null, true);
                        progressDialog.BringToFront();

                        foreach (string filePath in filePaths)
                        {
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, plantProject.ProjectFolderPath)));
                            MiscUtils.CreateProjectFile(plantProject, filePath, null);
                            // The file is looked up in the Misc part first and, only if it is not
                            // found there, through PnIdUtils.GetProjectFile; whatever comes back
                            // is passed on to AddFileToServer.
                            PnPProjectFile serverFile = MiscUtils.GetProjectFile(plantProject, filePath) ?? PnIdUtils.GetProjectFile(plantProject, filePath);
                            utils.AddFileToServer(serverFile);
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, filePath.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, plantProject.ProjectFolderPath)));
                        }
                    }
                }
                finally
                {
                    progressDialog?.Close();
                    ProgressDialog.MaxFormWidth = oldProgressMaxFormWidth;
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
