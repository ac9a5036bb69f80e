/*
 * Pairs a data table with its path variables so they travel together as one value. Both can only
 * be set through the constructor.
 */
using System.Data;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;

namespace FenroNor.PlantDataManager.Reports
{
    /// <summary>
    /// Wrapper around a data table and its path variables.
    /// </summary>
    internal struct ReportData
    {
        private static log4net.ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        /// <summary>
        /// Both values are stored as given, with no null check.
        /// </summary>
        internal ReportData(DataTable dt, PathVariables vars)
        {
            DataTable = dt;
            Variables = vars;
        }

        internal DataTable DataTable { get; private set; }
        internal PathVariables Variables { get; private set; }
    }
}
