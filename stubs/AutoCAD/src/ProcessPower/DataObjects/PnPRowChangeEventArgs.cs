// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A row of a table changed or was deleted.</summary>
    public class PnPRowChangeEventArgs : System.EventArgs
    {
        public PnPRowChangeEventArgs(int rowId)
        {
            RowId = rowId;
        }

        public int RowId { get; }
    }
}
