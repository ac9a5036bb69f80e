/*
 * Enumerations for sync outcomes, path resolution results and item or field change status.
 */
namespace FenroNor.PlantSyncCommon
{
    public enum SyncResultType
    {
        NothingToSync = 0,
        Success,
        Error
    }

    public enum SyncPathResult
    {
        Solved = 0,
        NoMatch,
        Error
    }

    public enum SyncStatus
    {
        /// <summary>
        /// Zero, so unset statuses default to NotModified.
        /// </summary>
        NotModified = 0,
        Modified,
        New,
        Deleted
    }
}
