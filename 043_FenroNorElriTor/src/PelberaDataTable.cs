using System;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// The data of plant objects as a table of <see cref="PelberaDataRow"/>s, one per object, with
    /// <see cref="PelberaDataColumn"/>s. While the table is filled (between
    /// <see cref="BeginPopulatingTable"/> and <see cref="EndPopulatingTable"/>) it doesn't
    /// notify or check; once <see cref="BackupOriginalValuesForChangedRows"/> is set, a row keeps
    /// its original values on its first change.
    /// </summary>
    public class PelberaDataTable : DataTable
    {
        private int _populating;

        public PelberaDataTable()
        {
        }

        public PelberaDataTable(string tableName)
            : base(tableName)
        {
        }

        public bool BackupOriginalValuesForChangedRows { get; set; }

        public new PelberaDataRow NewRow()
        {
            return (PelberaDataRow)base.NewRow();
        }

        /// <summary>
        /// Starts filling the table; calls nest.
        /// </summary>
        public void BeginPopulatingTable()
        {
            if (_populating++ == 0)
            {
                BeginLoadData();
            }
        }

        public void EndPopulatingTable()
        {
            if (_populating > 0 && --_populating == 0)
            {
                EndLoadData();
            }
        }

        /// <summary>
        /// The rows of the plant object (a placed object merged from several classes may have several).
        /// </summary>
        public List<PelberaDataRow> GetRows(PlantObjectId plantObjectId)
        {
            var rows = new List<PelberaDataRow>();
            foreach (DataRow row in Rows)
            {
                if (row is PelberaDataRow pelberaRow && row.RowState != DataRowState.Deleted && pelberaRow.PlantObjectId.Compare(plantObjectId))
                {
                    rows.Add(pelberaRow);
                }
            }
            return rows;
        }

        protected override Type GetRowType()
        {
            return typeof(PelberaDataRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new PelberaDataRow(builder);
        }

        protected override DataTable CreateInstance()
        {
            return new PelberaDataTable();
        }

        protected override void OnColumnChanging(DataColumnChangeEventArgs e)
        {
            if (BackupOriginalValuesForChangedRows && _populating == 0 && e.Row is PelberaDataRow row)
            {
                row.BackupValues();
            }
            base.OnColumnChanging(e);
        }
    }
}
