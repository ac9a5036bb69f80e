using System.IO;
using Microsoft.Win32;

namespace FenroNor.PlantLinkCommon
{
    public static class PlantLinkCommon
    {
        #region "Public methods"

        /// <summary>
        /// Gets the name of the SQL script according to the parameters
        /// </summary>
        /// <param name="isSQLite">true if SQLite, false if MS SQL</param>
        /// <param name="isPiping">true if 3D, false if PID</param>
        public static string GetSqlScriptName(bool isSQLite, bool isPiping)
        {
            string DbType = isSQLite ? "SQLITE" : "SQLSERVER";
            string ModuleType = isPiping ? "3D" : "PID";
            // Returns a relative path. For example, SQLite with piping gives
            // ACPlantTools\PlantLink\PT_SQLITE_3D.sql on Windows.
            return Path.Combine(Path.Combine(@"ACPlantTools", "PlantLink"), "PT_" + DbType + "_" + ModuleType + ".sql");
        }

        #endregion
    }
}
