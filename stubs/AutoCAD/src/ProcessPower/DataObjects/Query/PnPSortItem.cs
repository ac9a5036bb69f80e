// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.ComponentModel;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>One sort level of a query: a (qualified) column and its direction.</summary>
    public class PnPSortItem
    {
        public string SortColumn { get; set; }

        public ListSortDirection SortDirection { get; set; } = ListSortDirection.Ascending;
    }
}
