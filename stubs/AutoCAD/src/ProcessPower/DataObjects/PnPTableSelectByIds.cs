// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// <c>PnPTable.Select(filter, rowIds)</c>. Written as an extension so that the callers'
    /// <c>Select(filter, null)</c> still means the (filter, sort) overload.
    /// </summary>
    public static class PnPTableSelectByIds
    {
        /// <summary>Rows of the table and its derived tables among <paramref name="rowIds"/> that match the filter.</summary>
        public static PnPRow[] Select(this PnPTable table, string filter, PnPRowIdArray rowIds) =>
            table.Select(filter).Where(r => rowIds == null || rowIds.Contains(r.RowId)).ToArray();
    }
}
