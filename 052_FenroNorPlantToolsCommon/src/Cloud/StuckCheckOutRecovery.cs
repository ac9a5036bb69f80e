using System;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Releases a check-out that this user still holds on the server from an earlier session
    /// that ended before checking the file in (e.g. a crash), so the file can be used again.
    /// </summary>
    public static class StuckCheckOutRecovery
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Checks <paramref name="filePath"/> in when it is a project file checked out by this
        /// user; failures are logged and leave the file as it is.
        /// </summary>
        public static void ReleaseOwnStuckCheckOut(ICollaborationUtils collaborationUtils, string filePath)
        {
            if (collaborationUtils == null || string.IsNullOrEmpty(filePath))
            {
                return;
            }
            try
            {
                if (collaborationUtils.ExistsInMisc(filePath) && collaborationUtils.IsFileCheckedOutByMe(filePath))
                {
                    Log.Info($"Releasing own stuck check-out of <{filePath}>");
                    collaborationUtils.CheckIn(filePath, string.Empty, false);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Stuck check-out of <{filePath}> not released", ex);
            }
        }
    }
}
