// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// What a query selects: its source, the columns ("Table.Column", or a bare column of the first
    /// table that has it), a filter (DataTable expression syntax over such names), sort and grouping.
    /// </summary>
    public class PnPQueryDefinition
    {
        public PnPQueryDefinition()
        {
        }

        /// <summary>A query of the columns (select list) over the source (a table or a join).</summary>
        public PnPQueryDefinition(StringCollection selectList, PnPQuerySpecification querySpecification)
        {
            SelectList = selectList;
            QuerySpecification = querySpecification;
        }

        public PnPQuerySpecification QuerySpecification { get; set; }

        public StringCollection SelectList { get; set; }

        public string Filter { get; set; }

        public List<PnPSortItem> OrderBy { get; set; }

        /// <summary>Rows equal in these columns collapse into one.</summary>
        public StringCollection GroupBy { get; set; }
    }
}
