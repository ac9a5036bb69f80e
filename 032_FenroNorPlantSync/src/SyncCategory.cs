/*
 * Base for sync categories that keeps the ProjectSynchronizer, through which subclasses reach the
 * source and target projects.
 */
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
    internal abstract class SyncCategory : SyncCategoryBase
    {
        protected readonly ProjectSynchronizer _prjSyncer = default!;

        protected SyncCategory(ProjectSynchronizer syncMng, ISyncInfo syncInfo) : base(syncInfo)
        {
            _prjSyncer = syncMng;
        }
    }
}
