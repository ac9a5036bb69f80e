// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The rows of one class table (and of the tables derived from it).</summary>
    public class PnPTableQuerySpecification : PnPQuerySpecification
    {
        public PnPTableQuerySpecification(string tableName)
        {
            Name = tableName;
        }

        /// <summary>The table name.</summary>
        public string Name { get; }

        /// <summary>Which rows of the table take part (a DataTable filter expression over its columns; null: all).</summary>
        public string Filter { get; set; }

        internal override IEnumerable<PnPTableQuerySpecification> TableSpecifications => new[] { this };

        internal override List<Dictionary<PnPTableQuerySpecification, PnPRow>> Evaluate(PnPDatabase database)
        {
            PnPTable table = database.Tables[Name] ?? throw new InvalidOperationException("No such table: " + Name);
            return table.Select(Filter).Select(r => new Dictionary<PnPTableQuerySpecification, PnPRow> { { this, r } }).ToList();
        }
    }
}
