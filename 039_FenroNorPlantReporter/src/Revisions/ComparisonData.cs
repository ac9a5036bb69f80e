/*
 * Pairs an old and a new DataTable with PathVariables, all set once in the internal constructor;
 * only same-assembly code can create it or read Variables.
 */
using System.Data;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;

namespace FenroNor.PlantReporter.Revisions
{
    public class ComparisonData
    {
        internal ComparisonData(DataTable oldTable, DataTable newTable, PathVariables variables)
        {
            OldTable = oldTable;
            NewTable = newTable;
            Variables = variables;
        }

        public DataTable OldTable { get; private set; }
        public DataTable NewTable { get; private set; }
        internal PathVariables Variables { get; private set; }
    }
}
