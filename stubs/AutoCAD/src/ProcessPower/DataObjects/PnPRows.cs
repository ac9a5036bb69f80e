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

        /// <summary>The row with this row id; null when there is none.</summary>
        public PnPRow Find(int rowId)
        {
            foreach (System.Data.DataRow row in _table.DataTable.Rows)
            {
                if (row.RowState != System.Data.DataRowState.Deleted && row[PnPDatabase.PnPID] is int id && id == rowId)
                {
                    return new PnPTableRow(_table, row);
                }
            }
            return null;
        }

        public void Add(PnPRow row)
        {
            _table.Database.Register(row.DataRow);
            _table.DataTable.Rows.Add(row.DataRow);
            _table.RaiseTableNewRow(row);
        }


        public void Remove(PnPRow row) => row.Delete();
}
}
