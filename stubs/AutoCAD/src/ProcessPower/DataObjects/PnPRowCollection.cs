// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Rows selected from a table.</summary>
    public class PnPRowCollection : List<PnPRow>
    {
        public PnPRowCollection(IEnumerable<PnPRow> rows) : base(rows)
        {
        }

        public static implicit operator PnPRowCollection(PnPRow[] rows) => new PnPRowCollection(rows);
    }
}
