// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A list of row ids, added at the end.</summary>
    public class PnPRowIdArray : LinkedList<int>, System.IDisposable
    {
        /// <summary>Empties the list.</summary>
        public void Dispose() => Clear();

        public PnPRowIdArray()
        {
        }

        public PnPRowIdArray(IEnumerable<int> rowIds) : base(rowIds)
        {
        }
    }
}
