using System;
using System.IO;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// Constants and fixed paths shared by the modules.
    /// </summary>
    public static class ProjectConstants
    {
        /// <summary>
        /// Folder of the saved dialog layouts (WorkspaceManager files), per Windows user under the
        /// roaming application data folder, beside the other PlantTools general folders.
        /// </summary>
        public static string GeneralWorkspaceManagerPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FenroNor", "PlantTools", "General", "WorkspaceManager");
    }
}
