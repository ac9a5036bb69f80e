using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;

namespace FenroNor.AcPlant.ExternalData
{
    /// <summary>
    /// Selects the rows of one external table that belong to a plant object: the object's linked
    /// class properties are matched against the linked external columns through the link's data
    /// filter. The table (linked, mapped and mapped-AutoCAD-property columns) is read once and kept
    /// until <see cref="ReloadData"/>; values written to mapped write-back columns are kept as
    /// changes until <see cref="SaveExternalDataChanges"/>.
    /// </summary>
    public class ExternalDataSelector : IDisposable
    {
        private readonly ExternalDataSource _dataSource;
        private readonly IDataFilter _dataFilter;
        private readonly string _tableName;

        private readonly List<string> _linkedClassProperties = new List<string>();
        private readonly List<string> _linkedExternalColumns = new List<string>();
        private readonly List<string> _mappedAcadPropColumns = new List<string>();

        // class column -> external column, and the class columns written back
        private readonly Dictionary<string, string> _mappedColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _writeBackColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<DataRow, StringCollection> _changedRows = new Dictionary<DataRow, StringCollection>();
        private DataTable _data;

        public ExternalDataSelector(ExternalDataSource dataSource, IDataFilter dataFilter, string tableName)
        {
            _dataSource = dataSource;
            _dataFilter = dataFilter;
            _tableName = tableName;
        }

        public void AddLinkedClassProperty(string classProperty) => _linkedClassProperties.Add(classProperty);

        public void AddLinkedExternalColumn(string externalColumn) => _linkedExternalColumns.Add(externalColumn);

        public void AddMappedAcadPropColumn(string externalColumn) => _mappedAcadPropColumns.Add(externalColumn);

        /// <summary>Maps an external column to a class column; with <paramref name="writeBack"/>, edits of the class column go back to the external table.</summary>
        public void AddMappedColumns(string externalColumn, string classColumn, bool writeBack, string clearValue, string clearValueExpression)
        {
            _mappedColumns[classColumn] = externalColumn;
            if (writeBack)
            {
                _writeBackColumns.Add(classColumn);
            }
        }

        public bool IsClassColumnLinked(string classColumn) => _linkedClassProperties.Contains(classColumn, StringComparer.OrdinalIgnoreCase);

        public bool IsClassColumnMapped(string classColumn) => _mappedColumns.ContainsKey(classColumn);

        private DataTable Data
        {
            get
            {
                if (_data == null)
                {
                    var columns = new StringCollection();
                    foreach (string column in _linkedExternalColumns.Concat(_mappedColumns.Values).Concat(_mappedAcadPropColumns))
                    {
                        if (!string.IsNullOrEmpty(column) && !columns.Contains(column))
                        {
                            columns.Add(column);
                        }
                    }

                    _data = _dataSource.GetDataTable(_tableName, columns);
                }

                return _data;
            }
        }

        /// <summary>Drops the rows read and the changes not saved; the table is read again when next needed.</summary>
        public void ReloadData()
        {
            _changedRows.Clear();
            _data?.Dispose();
            _data = null;
        }

        /// <summary>An empty table with the columns of the external data.</summary>
        public DataTable GetExternalDataTableStructure() => Data.Clone();

        public DataView GetExternalDataView() => new DataView(Data);

        /// <summary>The external rows that match the object's linked values.</summary>
        public DataView GetExternalDataView(IPropertyAccessor propertyAccessor, bool includeEmptyValuesInFilter)
        {
            DataTable table = Data.Clone();
            foreach (DataRow row in GetMatchingExternalRows(propertyAccessor, includeEmptyValuesInFilter))
            {
                table.ImportRow(row);
            }

            return new DataView(table);
        }

        public DataRow[] GetMatchingExternalRows(IPropertyAccessor propertyAccessor, bool includeEmptyValuesInFilter)
        {
            return _dataFilter.SelectRows(Data, propertyAccessor, includeEmptyValuesInFilter) ?? new DataRow[0];
        }

        public bool AreAllLinkedValuesPresent(IPropertyAccessor propertyAccessor)
        {
            List<string> emptyLinkedClassProperties = null;
            return AreAllLinkedValuesPresent(propertyAccessor, ref emptyLinkedClassProperties);
        }

        /// <summary>True when every linked class property has a value; the empty ones are added to <paramref name="emptyLinkedClassProperties"/> (when given).</summary>
        public bool AreAllLinkedValuesPresent(IPropertyAccessor propertyAccessor, ref List<string> emptyLinkedClassProperties)
        {
            bool allPresent = true;
            foreach (string property in _linkedClassProperties)
            {
                if (IsEmpty(propertyAccessor[property]))
                {
                    allPresent = false;
                    emptyLinkedClassProperties?.Add(property);
                }
            }

            return allPresent;
        }

        public bool AreAllLinkedValuesEmpty(IPropertyAccessor propertyAccessor) => _linkedClassProperties.All(p => IsEmpty(propertyAccessor[p]));

        /// <summary>The one external row of the object, or null when none or several match.</summary>
        public DataRow GetMappedDataRow(IPropertyAccessor propertyAccessor)
        {
            if (propertyAccessor == null || (_dataFilter.RequiresAllLinkedValues && !AreAllLinkedValuesPresent(propertyAccessor)))
            {
                return null;
            }

            DataRow[] rows = GetMatchingExternalRows(propertyAccessor, true);
            return rows.Length == 1 ? rows[0] : null;
        }

        /// <summary>True when the object's mapped values (those of <paramref name="classColumns"/>, or all) equal those of one of the rows.</summary>
        public bool MatchClassRow(IPropertyAccessor propertyAccessor, DataRow[] rows, StringCollection classColumns)
        {
            if (rows == null)
            {
                return false;
            }

            var columns = _mappedColumns.Where(m => classColumns == null || classColumns.Contains(m.Key)).ToList();
            return rows.Any(row => columns.All(m => row.Table.Columns.Contains(m.Value) && ValueText(propertyAccessor[m.Key]) == ValueText(row[m.Value])));
        }

        /// <summary>
        /// Writes the new value of a mapped write-back class column to the object's external row (kept until saved).
        /// False when the column is not written back or the object has no external row.
        /// </summary>
        public bool SetExternalColumnValue(IPropertyAccessor propertyAccessor, string classColumn, object proposedValue, object currentValue)
        {
            if (!_writeBackColumns.Contains(classColumn) || !_mappedColumns.TryGetValue(classColumn, out string externalColumn))
            {
                return false;
            }

            DataRow row = GetMappedDataRow(propertyAccessor);
            if (row == null)
            {
                return false;
            }

            if (Equals(row[externalColumn], proposedValue ?? DBNull.Value))
            {
                return true;
            }

            row[externalColumn] = proposedValue ?? DBNull.Value;
            if (!_changedRows.TryGetValue(row, out StringCollection changed))
            {
                _changedRows[row] = changed = new StringCollection();
            }

            if (!changed.Contains(externalColumn))
            {
                changed.Add(externalColumn);
            }

            return true;
        }

        /// <summary>True while written values wait to be saved (see <see cref="SaveExternalDataChanges"/>).</summary>
        public bool HasChanges() => _changedRows.Count > 0;

        /// <summary>Writes the kept changes to the external table, the linked columns naming the rows.</summary>
        public void SaveExternalDataChanges()
        {
            if (_changedRows.Count == 0)
            {
                return;
            }

            var linkColumns = new StringCollection();
            linkColumns.AddRange(_linkedExternalColumns.ToArray());
            _dataSource.CommitDataTableChanges(Data, _changedRows, linkColumns);
            _changedRows.Clear();
        }

        public void Dispose()
        {
            _changedRows.Clear();
            _data?.Dispose();
            _data = null;
        }

        private static bool IsEmpty(object value) => value == null || value == DBNull.Value || string.IsNullOrWhiteSpace(value.ToString());

        private static string ValueText(object value) => value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
