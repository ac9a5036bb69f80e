// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Data;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>One object's row in its class table, with the values of all columns of the class chain.</summary>
    public class PnPRow : PnPAbstractRow
    {
        internal PnPRow(PnPTable table, DataRow row)
        {
            Table = table;
            DataRow = row;
        }

        internal DataRow DataRow { get; }

        public PnPTable Table { get; }

        public override int RowId => DataRow[PnPDatabase.PnPID] is int id ? id : -1;

        public Guid RowGuid => DataRow[PnPDatabase.PnPGuid] is Guid guid ? guid : Guid.Empty;

        /// <summary>The value of a column (DBNull when unset); an unknown column throws.</summary>
        public override object this[string columnName]
        {
            get => DataRow[columnName];
            set
            {
                object current = DataRow[columnName];
                bool changed = !Equals(current, value ?? DBNull.Value);
                if (changed)
                {
                    Table.RaiseColumnChanged(this, columnName, value, current);
                }

                DataRow[columnName] = value ?? DBNull.Value;
                // A new row that is not in its table yet (no id) raises no row change, as a DataTable's detached row.
                if (changed && DataRow.RowState != DataRowState.Detached)
                {
                    Table.RaiseRowChanged(RowId);
                }
            }
        }

        public DataRowState RowState => DataRow.RowState;

        public object this[PnPColumn column]
        {
            get => this[column.Name];
            set => this[column.Name] = value;
        }

        /// <summary>Name of the class table of the row.</summary>
        public string ClassName => Table.Name;

        /// <summary>Removes the row from its database.</summary>
        public void Delete() => Table.Database.DeleteRows(new PnPRowIdArray(new[] { RowId }));

        public void SetPropertyValue(string columnName, object value) => this[columnName] = value;

        public object GetPropertyValue(string columnName) => this[columnName];
    }
}
