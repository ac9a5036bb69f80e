// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>The data links manager's drawing-property writes (the host's instance members, here beside the class).</summary>
    public static class DataLinksManagerDrawingExtensions
    {
        /// <summary>Writes columns of the drawing's row (PnPDrawings) as pending changes, like any row's properties.</summary>
        public static void SetDrawingProperties(this DataLinksManager dataLinksManager, int drawingRowId, StringCollection columnNames, StringCollection values) =>
            dataLinksManager.SetProperties(drawingRowId, columnNames, values);
    }
}
