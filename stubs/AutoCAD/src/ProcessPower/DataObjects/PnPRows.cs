// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The rows of one class table; adding a row gives it its row id and global id.</summary>
    public class PnPRows
    {
        private readonly PnPTable _table;

        internal PnPRows(PnPTable table)
        {
            _table = table;
        }

        public int Count => _table.DataTable.Rows.Count;

        public void Add(PnPRow row)
        {
            _table.Database.Register(row.DataRow);
            _table.DataTable.Rows.Add(row.DataRow);
        }
    }
}
