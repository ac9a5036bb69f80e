using System;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// A row of a <see cref="PelberaDataTable"/>: the values of one plant object. A row merged from
    /// several classes records which columns are the object's own; the original values can be kept
    /// while pending changes are shown, and restored.
    /// </summary>
    public class PelberaDataRow : DataRow
    {
        private readonly HashSet<string> _objectColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _perRowSourceProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<DataColumn, object> _backupValues;
        private bool _restoring;

        protected internal PelberaDataRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        public PlantObjectId PlantObjectId { get; set; }

        public PlantObjectType PlantObjectType => PlantObjectId.ObjectType;

        public int RowId => (int)PlantObjectId.RowId;

        public object Tag { get; set; }

        public new PelberaDataTable Table => (PelberaDataTable)base.Table;

        /// <summary>
        /// Records the column as one of the plant object's own columns.
        /// </summary>
        public void AddObjectColumn(string columnName)
        {
            _objectColumns.Add(columnName);
        }

        /// <summary>
        /// Whether the column shows a value of this row's plant object. A row that recorded no
        /// object columns owns all columns.
        /// </summary>
        public bool DoesColumnBelongToPlantObject(DataColumn column)
        {
            return column != null && (_objectColumns.Count == 0 || _objectColumns.Contains(column.ColumnName));
        }

        public void SetPerRowSourceProperty(string columnName, string propertyName)
        {
            _perRowSourceProperties[columnName] = propertyName;
        }

        public bool TryGetPerRowSourceProperty(string columnName, out string propertyName)
        {
            return _perRowSourceProperties.TryGetValue(columnName, out propertyName);
        }

        /// <summary>
        /// The object property that the column shows for this row, or null if it shows none.
        /// </summary>
        public string GetSourceObjectProperty(PelberaDataColumn column)
        {
            string property;
            if (column.HasPerRowSourceProperties)
            {
                return TryGetPerRowSourceProperty(column.ColumnName, out property) ? property : null;
            }
            property = column.SourceObjectProperty;
            return string.IsNullOrEmpty(property) ? null : property;
        }

        /// <summary>
        /// Keeps the current values, once, before the first change.
        /// </summary>
        internal void BackupValues()
        {
            if (_backupValues != null || _restoring || RowState == DataRowState.Detached || RowState == DataRowState.Deleted)
            {
                return;
            }
            _backupValues = new Dictionary<DataColumn, object>();
            foreach (DataColumn column in base.Table.Columns)
            {
                _backupValues.Add(column, this[column]);
            }
        }

        /// <summary>
        /// Puts back the values kept before the first change (read-only columns included).
        /// </summary>
        public void RestoreBackupValues()
        {
            if (_backupValues == null)
            {
                return;
            }
            _restoring = true;
            try
            {
                foreach (KeyValuePair<DataColumn, object> backup in _backupValues)
                {
                    if (backup.Key.Table != base.Table)
                    {
                        continue;
                    }
                    bool readOnly = backup.Key.ReadOnly;
                    backup.Key.ReadOnly = false;
                    try
                    {
                        this[backup.Key] = backup.Value;
                    }
                    finally
                    {
                        backup.Key.ReadOnly = readOnly;
                    }
                }
                _backupValues = null;
            }
            finally
            {
                _restoring = false;
            }
        }
    }
}
