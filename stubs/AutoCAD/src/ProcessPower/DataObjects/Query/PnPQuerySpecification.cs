// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A source of rows in a query: a table, or a join of two specifications.</summary>
    public abstract class PnPQuerySpecification
    {
        /// <summary>The table specifications of this source, left to right.</summary>
        internal abstract IEnumerable<PnPTableQuerySpecification> TableSpecifications { get; }

        /// <summary>The rows of this source: for each, the row of each of its tables (null where a left join found none).</summary>
        internal abstract List<Dictionary<PnPTableQuerySpecification, PnPRow>> Evaluate(PnPDatabase database);
    }
}
