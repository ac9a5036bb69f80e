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

        /// <summary>Column that spec-driven linking adds to spec and catalog tables: the key of the linked record.</summary>
        public const string PSD_KeyProperty = "PSD_Key";

        /// <summary>Column that spec-driven linking adds to spec and catalog tables: the P&amp;ID symbol of the part.</summary>
        public const string PSD_PIDSymbolNameProperty = "PSD_PIDSymbolName";

        /// <summary>SQL keywords that a column name may not be, nor start with (followed by a space).</summary>
        public static readonly string[] BasicSqlKeywords =
        {
            "SELECT", "FROM", "WHERE", "INSERT", "UPDATE", "DELETE", "DROP", "CREATE", "ALTER", "TABLE",
            "INTO", "VALUES", "SET", "AND", "OR", "NOT", "NULL", "JOIN", "ON", "AS", "ORDER", "GROUP", "BY"
        };
    }
}
