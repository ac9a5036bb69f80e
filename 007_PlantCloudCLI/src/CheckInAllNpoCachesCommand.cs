/*
 * Checks the NPO_*.xml cache files in the project's data cache folder into the Misc part of a
 * project on the document server. Execute reuses or loads the project held by CloudUtils and
 * gathers the matching cache files, registering any that the Misc part does not yet contain. For
 * each file it creates the cloud folders first, then adds the file to the server or checks it in.
 * The changedNpoXmls list decides which files are handled, and completion is always reported
 * through the command file.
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

namespace PlantCloudCLI
{
    internal sealed class CheckInAllNpoCachesCommand
    {
        #region Private Variables

        /// <summary>
        /// Relative to the project folder, so a project at C:\P is scanned in
        /// C:\P\ACPlantTools\PlantDataManager.
        /// </summary>
        private static readonly string DataCacheFolder = Path.Combine("ACPlantTools", "PlantDataManager");
        private readonly string _projectXml;
        /// <summary>
        /// A null list makes the command handle no file and only report completion; listed entries
        /// are compared with the scanned file paths.
        /// </summary>
        private List<string> _changedNpoXmls;
        private readonly CloudCliCommandFile _file;
        private readonly bool _keepCheckedOut;
        /// <summary>
        /// When set, files that qualify for check-in are removed from the server and from the
        /// project instead of being checked in.
        /// </summary>
        private readonly bool _removeCache;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        
        #endregion 

        #region Constructors

        internal CheckInAllNpoCachesCommand(CloudCliCommandFile file, string projectXml, bool keepCheckedOut, bool removeCache, List<string> changedNpoXmls)
        {
            _file                = file;
            _projectXml          = projectXml;
            _changedNpoXmls      = changedNpoXmls;
            _keepCheckedOut      = keepCheckedOut;
            _removeCache         = removeCache;
        }

        #endregion

        #region Public Methods

        public void Execute(CloudUtils utils)
        {
            try
            {
                PlantProject plantProject = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (plantProject == null)
                    return;

                // Without a Misc part nothing is checked in, yet the command still ends normally.
                MiscProject miscPart = plantProject.ProjectParts["Misc"] as MiscProject;
                if (miscPart != null)
                {
                    var docServer                  = plantProject.DocumentService;
                    var filesToCheckIn = GetOrAddFilesInMisc(miscPart, utils, _changedNpoXmls);

                    foreach (var pnPProjectFile in filesToCheckIn)
                    {
                        utils.CreateAndCheckInCloudFolders(docServer, pnPProjectFile, miscPart);
                        CreateAndCheckInFile(pnPProjectFile, docServer, utils);
                    }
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

        #endregion

        #region Private Methods

        /// <summary>
        /// Files unknown to the server are added with the note "Added by PDM", and the local item
        /// is updated from the returned item info; the reported sync conflicts are not inspected.
        /// Files already on the server are touched only when checked out by this user or not under
        /// document control, and are otherwise left as they are.
        /// </summary>
        private void CreateAndCheckInFile(PnPProjectFile file, DocumentServer documentServer, CloudUtils utils)
        {
            if (CloudUtils.GetDocFile(documentServer, file) == null)
            {
                CloudDocFile cloudFile    = documentServer.AddProjectItem(file, "Added by PDM", _keepCheckedOut, true, null, null, out PnPSyncConflicts addConflicts) as CloudDocFile;
                if (cloudFile != null)
                {
                    var itemInfo          = cloudFile.ItemInfo;
                    utils.UpdateProjectItem(file, itemInfo, true);
                }
            }
            else
            {
                if (documentServer.CheckedOutByMe(file) || !documentServer.IsUnderDocumentControl(file))
                {
                    // The lambda returns true only to give Retry a result; removal and check-in
                    // are the two alternatives chosen by _removeCache.
                    CloudUtils.Retry(() =>
                    {
                        if (_removeCache)
                        {
                            documentServer.RemoveProjectItem(file);
                            MiscUtils.RemoveProjectItem(file);
                        }
                        else
                            documentServer.CheckIn(file, "Checked in by PDM", _keepCheckedOut, null, null, out PnPSyncConflicts checkInConflicts);

                        return true;
                    }, 3, 30);
                }
            }
        }

        private static List<PnPProjectFile> GetOrAddFilesInMisc(MiscProject miscPart, CloudUtils utils, List<string> changedNpoXmls)
        {
            List<PnPProjectFile> pnPProjectFiles  = new List<PnPProjectFile>();
            // Directory.GetFiles throws if the cache folder is missing; Execute's catch logs that
            // and no file is handled. The returned paths include the searched folder, and the list
            // and AbsoluteFileName are compared against that form.
            string[] npoXmlsInCache               = System.IO.Directory.GetFiles(System.IO.Path.Combine(miscPart.OwnerPlantProject.ProjectFolderPath, DataCacheFolder), "NPO_*.xml");
            foreach (string npoXml in npoXmlsInCache)
            {
                if (changedNpoXmls != null)
                {
                    // An empty list checks in all NPO xmls, otherwise only the listed ones.
                    if (changedNpoXmls.Count == 0 || changedNpoXmls.Contains(npoXml, StringComparer.CurrentCultureIgnoreCase))
                    {
                        // Contains ignores case, so a listed path whose letter case differs from
                        // the file on disk is still handled.
                        PnPProjectFile pnPProjFile    = GetFileInMisc(miscPart, npoXml, utils);
                        // A file missing from Misc is registered with the project and looked up
                        // again; if it still cannot be found, it is left out of the result.
                        if (pnPProjFile == null)
                        {
                            MiscUtils.CreateProjectFile(miscPart.OwnerPlantProject, npoXml);
                            pnPProjFile                                      = GetFileInMisc(miscPart, npoXml, utils);
                        }
                        if (pnPProjFile != null)
                        {
                            pnPProjectFiles.Add(pnPProjFile);
                        }
                    }
                }
            }
            return pnPProjectFiles;
        }

        /// <summary>
        /// Walks a snapshot of every item under the Misc part and returns the first file whose
        /// AbsoluteFileName equals fileName by case-sensitive ordinal comparison, or null.
        /// </summary>
        private static PnPProjectFile GetFileInMisc(Project miscPart, string fileName, CloudUtils utils)
        {
            PnPProjectFile pnPProjectFile                      = null;
            foreach (PnPProjectItem projectItem in utils.CollectRecursive(miscPart.ProjectItems).ToList())
            {
                PnPProjectFile projectFile                     = projectItem as PnPProjectFile;
                if (projectFile != null && projectFile.AbsoluteFileName == fileName)
                {
                    pnPProjectFile                             = projectFile;
                    break;
                }
            }
            return pnPProjectFile;
        }

        #endregion

    }
}
