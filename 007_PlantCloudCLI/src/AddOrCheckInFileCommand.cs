/*
 * Adds or checks in a batch of project files named in one '|'-delimited string, showing a progress
 * dialog while it works. Execute reuses or loads the project held by CloudUtils and stops when it
 * is not a collaboration project. For each entry it registers the file with the project, then adds
 * it to the server and checks it in if it is missing there, or only checks it in if it is already
 * there. The dialog's static MaxFormWidth is raised for the run and restored afterwards, and
 * completion is always reported through the command file.
 */
using System;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class AddOrCheckInFileCommand
    {
        #region Private Variables

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePathsOrGuidsDelimited;
        private readonly bool _keepCheckedOut;
        private bool _cleanUpCachedFile;
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// keepCheckedOut is passed to every CheckIn and, for files newly added to the server, also
        /// triggers an explicit CheckOut afterwards; cleanUpCachedFile is passed to every CheckIn.
        /// </summary>
        internal AddOrCheckInFileCommand(CloudCliCommandFile file, string projectXml, string filePathsOrGuidsDelimited, bool keepCheckedOut, bool cleanUpCachedFile = false)
        {
            _file                     = file;
            _projectXml               = projectXml;
            _filePathsOrGuidsDelimited= filePathsOrGuidsDelimited;
            _keepCheckedOut           = keepCheckedOut;
            _cleanUpCachedFile        = cleanUpCachedFile;
        }

        #endregion

        #region Public Methods

        public void Execute(CloudUtils utils)
        {
            try
            {
                // Get loaded project if available, else load project from XML.
                PlantProject pr = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (pr == null)
                    return;

                if (!utils.IsCollaborationProject(pr.ProjectFolderPath))
                    return;

                // Empty segments are dropped, so "a.dwg||b.dwg|" gives two entries, and an empty
                // string gives none, so the loop does nothing.
                string[] filePathsOrGuids = _filePathsOrGuidsDelimited.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                // MaxFormWidth is static, so the old value is saved here and put back in the inner
                // finally even if a file fails.
                int currentMaxFormWidth              = ProgressDialog.MaxFormWidth;
                ProgressDialog.MaxFormWidth          = 500;

                ProgressDialog progressDialog        = null;
                try 
                {
                    // The singular header is used when only one entry is given.
                    string header                    = filePathsOrGuids.Length > 1 ? PlantToolsResources.CheckIn_Progress_Header : PlantToolsResources.CheckIn_Progress_Header_Single;
                    string text                      = null;
                    string progressBarMessage        = PlantToolsResources.ProgressBar_Comment;
                    string extraDataMessage          = null;

                    // Each resolved entry makes two progress updates, which matches the Length * 2
                    // passed here; three entries give 6, and entries skipped below leave their two
                    // steps unreported.
                    using (progressDialog            = new ProgressDialog(header, text, progressBarMessage, extraDataMessage, filePathsOrGuids.Length * 2, true))
                    {
                        progressDialog.Show(null, true);
                        progressDialog.BringToFront();

                        foreach (string filePathOrGuid in filePathsOrGuids)
                        {
                            // The entry is registered with the project first so the following
                            // lookup can find it; an entry that still cannot be resolved is
                            // skipped without any progress update.
                            MiscUtils.CreateProjectFile(pr, filePathOrGuid);

                            PnPProjectFile pnPProjectFile = MiscUtils.GetProjectFile(pr, filePathOrGuid);
                            if (pnPProjectFile == null)
                                continue;

                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_Collecting, filePathOrGuid.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_Collecting, pr.ProjectFolderPath)));
                            
                            // Files already on the server are only checked in, and only when the
                            // entry is an existing local path or a GUID.
                            if (!CloudUtils.FileExistsOnServer(pnPProjectFile))
                            {
                                utils.AddFileToServer(pnPProjectFile);
                                Log.Info(@"File <" + filePathOrGuid + "> added to server");
                                utils.CheckIn(pnPProjectFile, "", _keepCheckedOut, _cleanUpCachedFile);
                                if (_keepCheckedOut)
                                    utils.CheckOut(pnPProjectFile, "");
                            }
                            else if (System.IO.File.Exists(filePathOrGuid) || CloudUtils.IsGuid(filePathOrGuid))
                            {
                                utils.CheckIn(pnPProjectFile, "", _keepCheckedOut, _cleanUpCachedFile);
                            }

                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckIn_Progress_CheckedIn, filePathOrGuid.GetEllipsedPath(PlantToolsResources.CheckIn_Progress_CheckedIn, pr.ProjectFolderPath)));
                        }
                    }
                }
                finally
                {
                    // Restores the shared width whether the loop finished or threw; any exception
                    // then reaches the outer catch.
                    progressDialog?.Close();
                    ProgressDialog.MaxFormWidth          = currentMaxFormWidth;
                }
                
            }
            catch (Exception ex)
            {
                // Logs the outer exception, then walks the inner-exception chain so each nested
                // cause is logged too.
                Log.Error(ex.Message, ex);
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                // Always reached, including early returns, so the command file learns the command
                // ended.
                _file.EndCommand();
            }
        }

        #endregion
    }
}
