/*
 * Bundles a report's DataTable with its PathVariables and an optional scope GUID string as one
 * value passed around together.
 */
using System.Data;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;

namespace FenroNor.PlantReporter
{
    internal struct ReportData
    {

        /// <summary>
        /// This form leaves ScopeGuid null.
        /// </summary>
        internal ReportData ( DataTable dt,
                              PathVariables vars )
            : this ( dt, vars, null )
        {
        }

        /// <summary>
        /// Chaining to this() zero-initialises the struct first, which C# requires before the
        /// auto-property setters can be called in the body.
        /// </summary>
        internal ReportData ( DataTable dt,
                              PathVariables vars,
                              string       scopeGuid )
            : this ()
        {
            DataTable = dt;
            Variables = vars;
            ScopeGuid = scopeGuid;
        }

        internal DataTable DataTable { get; private set; }
        internal PathVariables Variables { get; private set; }

        internal string ScopeGuid { get; private set; }

    }
}
