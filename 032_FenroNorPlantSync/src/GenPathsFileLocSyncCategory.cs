/*
 * Synchronizes the target project's related files directory with the source project's.
 * PreSyncInternal works out the path the target should get, compares it with the current one and
 * stores it in _tgtNewRelatedFilesPath when the two differ. SynchronizeInternal depends on that
 * stored value. It assigns the path to the target project and creates the directory if it is
 * missing. Directory creation errors are translated into PlantSyncExceptions with path-specific
 * messages.
 */
using System;
using System.IO;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    internal class GenPathsFileLocSyncCategory : SyncCategory
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Holds the computed related files path between the preview and the sync. It is set only
        /// when the preview finds the path modified, and otherwise stays null.
        /// </summary>
        private string _tgtNewRelatedFilesPath = null;

        internal GenPathsFileLocSyncCategory(ProjectSynchronizer syncMng, GenPathsAndFileLocSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region ISyncCategory Properties

        public override string DisplayName
        {
            get { return PlantToolsResources.GeneralPathsAndFileLocationsText; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        #endregion

        #region SyncCategory Members

        protected override void PreSyncInternal()
        {
            var syncInfo = _syncInfo as GenPathsAndFileLocSyncInfo;
            if (syncInfo == null) return;

            var sourcePV = _prjSyncer.SourceProject.PnIdProjectPart;
            var targetV = _prjSyncer.TargetProject.PnIdProjectPart;

            var srcProjPath = this._prjSyncer.GetSourceProjectPath();
            var tgtProjPath = this._prjSyncer.GetTargetProjectPath();

            // At most one field is added to this item, and only when the RelatedFilesPath option
            // is on.
            var item = new SyncItem(PlantToolsResources.PathsText);
            this._items.Add(item);

            if (syncInfo.RelatedFilesPath)
            {
                var srcRelFilesPath = this._prjSyncer.SourceProject.RelatedFilesDirectory;
                var tgtRelFilesPath = this._prjSyncer.TargetProject.RelatedFilesDirectory;

                string newTgtRelFilesPath = null;

                // An empty or null source path leaves newTgtRelFilesPath null, and that null is
                // then compared against the target's current path.
                if (!string.IsNullOrEmpty(srcRelFilesPath))
                {
                    // The path is rebuilt through ReplacePathFirstPart only when two conditions
                    // hold: the source path starts with the source project path, and the
                    // configuration asks for the project name to be substituted. Otherwise the
                    // source path is copied unchanged.
                    if (PathHelper.CheckStartsWithPath(srcRelFilesPath, srcProjPath) &&
                        this._prjSyncer.Configuration.SubstituteProjectName)
                    {
                        newTgtRelFilesPath = PathHelper.ReplacePathFirstPart(srcRelFilesPath, srcProjPath, tgtProjPath);
                    }
                    else
                    {
                        newTgtRelFilesPath = srcRelFilesPath;
                    }
                }

                // The equality test goes through PathHelper.ArePathsEqual rather than plain string
                // equality.
                var isModified = !PathHelper.ArePathsEqual(newTgtRelFilesPath, tgtRelFilesPath);
                var status = isModified ? SyncStatus.Modified : SyncStatus.NotModified;

                if (isModified)
                    this._tgtNewRelatedFilesPath = newTgtRelFilesPath;

                // The current target path and the proposed path become the field's old and new
                // values.
                item.AddField(PlantToolsResources.RelFilePathText, tgtRelFilesPath, newTgtRelFilesPath, status);
            }
        }

        protected override void SynchronizeInternal()
        {
            var targetV = this._prjSyncer.TargetProject.PnIdProjectPart;

            // Reads the single item created in the preview.
            foreach (var syncItemField in this._items[0].Fields)
            {
                if (syncItemField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name, syncItemField.DisabledFromPresnc);
                    continue;
                }

                // Only Modified fields lead to any change.
                if (syncItemField.Status != SyncStatus.Modified)
                    continue;

                if (syncItemField.Name == PlantToolsResources.ProjectReportsPathText)
                {
                }
                else if (syncItemField.Name == PlantToolsResources.RelFilePathText)
                {
                    // The project property is assigned before the directory is created, so it
                    // keeps the new value even if creation then fails.
                    _prjSyncer.TargetProject.RelatedFilesDirectory  = this._tgtNewRelatedFilesPath;

                    // Creation is attempted only for a non-empty path that does not yet exist on
                    // disk.
                    if (!string.IsNullOrEmpty(this._tgtNewRelatedFilesPath) &&
                        !Directory.Exists(this._tgtNewRelatedFilesPath))
                    {
                        // The catch order matters here. DirectoryNotFoundException derives from
                        // IOException and must be caught first to get its own message, while
                        // UnauthorizedAccessException is not an IOException.
                        try
                        {
                            Directory.CreateDirectory(_tgtNewRelatedFilesPath);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            throw new PlantSyncException(
                                string.Format(
                                    PlantToolsResources.
                                        Msg_PermisionReqToCreateRelatedFilesPath,
                                    this._tgtNewRelatedFilesPath),
                                ex);
                        }
                        catch (DirectoryNotFoundException ex)
                        {
                            throw new PlantSyncException(
                                string.Format(
                                    PlantToolsResources.
                                        Msg_InvalidRelatedFilesPath,
                                    this._tgtNewRelatedFilesPath),
                                ex);
                        }
                        catch (IOException ex)
                        {
                            throw new PlantSyncException(
                                string.Format(
                                    PlantToolsResources.
                                        Msg_FailedToCreateRelatedFilesPath,
                                    this._tgtNewRelatedFilesPath),
                                ex);
                        }
                        catch (System.Exception ex)
                        {
                            // Any other exception is logged and rethrown unchanged.
                            Log.Error("[SynchronizeInternal] - exception", ex);
                            throw;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
