// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// A class table. Its data table holds the columns of the whole base chain; selecting from a
    /// table also returns the rows of the tables derived from it.
    /// </summary>
    public class PnPTable
    {
        private readonly string _baseTableName;
        private readonly bool _isSystem;

        /// <summary>A new table derived from <paramref name="baseTable"/>, to be added to the database's tables.</summary>
        public PnPTable(string name, PnPTable baseTable, bool isSystem)
        {
            Name = name;
            _baseTableName = baseTable?.Name;
            _isSystem = isSystem;
        }

        internal PnPTable(PnPDatabase database, DataTable dataTable)
        {
            Database = database;
            DataTable = dataTable;
            Name = dataTable.TableName;
            _baseTableName = dataTable.ExtendedProperties[PnPDatabase.BaseTableProperty] as string;
        }

        public string Name { get; }

        public PnPDatabase Database { get; private set; }

        internal DataTable DataTable { get; private set; }

        /// <summary>Name of the table this one derives from, or null for a root table.</summary>
        public string BaseTableName => _baseTableName;

        public PnPTable BaseTable => _baseTableName == null ? null : Database?.Tables[_baseTableName];

        /// <summary>True for the root table of the class tree.</summary>
        public bool IsPrincipalBase => BaseTable == null;

        /// <summary>The columns of this table and its base chain.</summary>
        public PnPColumns Columns => new PnPColumns(this);

        public PnPColumns AllColumns => Columns;

        public PnPRows Rows => new PnPRows(this);

        /// <summary>Tables derived from this one, directly or further down.</summary>
        internal IEnumerable<PnPTable> Descendants => Database.Tables.Where(t => t != this && t.IsKindOf(Name));

        /// <summary>Names of the tables derived directly from this one.</summary>
        public StringCollection DerivedTables
        {
            get
            {
                var names = new StringCollection();
                names.AddRange(Database.Tables.Where(t => t.BaseTable == this).Select(t => t.Name).ToArray());
                return names;
            }
        }

        public bool HasDerivedTables => DerivedTables.Count > 0;

        public bool IsKindOf(string tableName)
        {
            for (PnPTable table = this; table != null; table = table.BaseTable)
            {
                if (string.Equals(table.Name, tableName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        public void SetTableAttribute(string name, string value, string type)
        {
            DataTable.ExtendedProperties["Attr." + name] = value;
            DataTable.ExtendedProperties["AttrType." + name] = type;
        }

        /// <summary>The names of the table's attributes.</summary>
        public System.Collections.Specialized.StringCollection GetTableAttributeNames()
        {
            var names = new System.Collections.Specialized.StringCollection();
            foreach (object key in DataTable.ExtendedProperties.Keys)
                if (key is string k && k.StartsWith("Attr.", System.StringComparison.Ordinal))
                    names.Add(k.Substring("Attr.".Length));
            return names;
        }

        /// <summary>The type of an attribute of the table (as set with it), or null.</summary>
        public string GetTableAttributeType(string name) => DataTable.ExtendedProperties["AttrType." + name] as string;

        /// <summary>The value of an attribute of the table (e.g. DISPLAYNAME, ISSYSTEM), or null.</summary>
        public string GetTableAttributeValue(string name) => GetTableAttribute(name);

        /// <summary>Throws when the column cannot be added: it has no name or the table (or its chain) has one of that name.</summary>
        public void CheckColumnAdd(PnPColumn column)
        {
            if (string.IsNullOrEmpty(column?.Name) || DataTable.Columns.Contains(column.Name))
            {
                throw new PnPException(PnPCompletionStatus.ColumnAlreadyDefinedInDerivedTable, "Column cannot be added: " + column?.Name);
            }
        }

        public string GetTableAttribute(string name) => DataTable.ExtendedProperties["Attr." + name] as string;

        /// <summary>Key prefix of a column attribute in the column's extended properties.</summary>
        internal const string ColumnAttributePrefix = "Attr.";

        /// <summary>The value of an attribute of a column (e.g. DISPLAYNAME, ISHIDDEN), or null.</summary>
        public string GetColumnAttribute(string columnName, string attributeName)
        {
            DataColumn column = DataTable.Columns[columnName];
            return column?.ExtendedProperties[ColumnAttributePrefix + attributeName.ToUpperInvariant()] as string;
        }

        /// <summary>Sets an attribute of a column, in this table and in the tables derived from it.</summary>
        public void SetColumnAttribute(string columnName, string attributeName, string value)
        {
            foreach (PnPTable table in new[] { this }.Concat(Descendants))
            {
                DataColumn column = table.DataTable.Columns[columnName];
                if (column != null)
                {
                    column.ExtendedProperties[ColumnAttributePrefix + attributeName.ToUpperInvariant()] = value;
                }
            }
        }

        public string[] GetColumnAttributeNames(string columnName)
        {
            DataColumn column = DataTable.Columns[columnName];
            return column == null
                ? new string[0]
                : column.ExtendedProperties.Keys.OfType<string>().Where(k => k.StartsWith(ColumnAttributePrefix)).Select(k => k.Substring(ColumnAttributePrefix.Length)).ToArray();
        }

        public PnPRow NewRow() => new PnPRow(this, DataTable.NewRow());

        /// <summary>Raised after a row has been added to this table.</summary>
        public event PnPTableNewRowEventHandler TableNewRow;

        internal void RaiseTableNewRow(PnPRow row) => TableNewRow?.Invoke(this, new PnPTableNewRowEventArgs(row));

        /// <summary>Raised after a value of a row of this table (or of a table derived from it) has changed.</summary>
        public event System.EventHandler<PnPRowChangeEventArgs> RowChanged;

        internal void RaiseRowChanged(int rowId)
        {
            for (PnPTable table = this; table != null; table = table.BaseTable)
            {
                table.RowChanged?.Invoke(table, new PnPRowChangeEventArgs(rowId));
            }
        }

        /// <summary>Raised after a row of this table (or of a table derived from it) has been deleted.</summary>
        public event System.EventHandler<PnPRowChangeEventArgs> RowDeleted;

        internal void RaiseRowDeleted(int rowId)
        {
            for (PnPTable table = this; table != null; table = table.BaseTable)
            {
                table.RowDeleted?.Invoke(table, new PnPRowChangeEventArgs(rowId));
            }
        }

        /// <summary>Raised before a value of a row of this table (or of a table derived from it) changes.</summary>
        public event PnPColumnChangeEventHandler ColumnChanged;

        internal void RaiseColumnChanged(PnPRow row, string columnName, object proposedValue, object currentValue)
        {
            for (PnPTable table = this; table != null; table = table.BaseTable)
            {
                table.ColumnChanged?.Invoke(table, new PnPColumnChangeEventArgs(row, Columns[columnName], proposedValue, currentValue));
            }
        }

        /// <summary>Names of the external-data references (XDb) whose columns extend this table at run time.</summary>
        public StringCollection RuntimeExtensions { get; } = new StringCollection();

        public void AddRuntimeExtension(string referenceName)
        {
            if (!RuntimeExtensions.Contains(referenceName))
            {
                RuntimeExtensions.Add(referenceName);
            }
        }

        public void RemoveRuntimeExtension(string referenceName) => RuntimeExtensions.Remove(referenceName);

        /// <summary>Ids of the rows that the filter (a DataTable expression) selects.</summary>
        public int[] SelectIds(string filter) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Select(filter), r => r.RowId));

        public PnPRow[] Select() => Select(null);

        /// <summary>Rows of this table and its derived tables that match the filter (DataTable expression syntax; a LIKE pattern with a % inside is matched as SQL matches it).</summary>
        public PnPRow[] Select(string filter) => Select(filter, null);

        /// <summary>As <see cref="Select(string)"/>, in the given sort order (default: by row id).</summary>
        public PnPRow[] Select(string filter, string sort)
        {
            var result = new List<PnPRow>();
            foreach (PnPTable table in new[] { this }.Concat(Descendants))
            {
                foreach (DataRow row in table.DataTable.Select(string.IsNullOrEmpty(filter) ? null : WithSqlLikes(filter, table.DataTable), string.IsNullOrEmpty(sort) ? PnPDatabase.PnPID : sort))
                {
                    result.Add(new PnPRow(table, row));
                }
            }

            return result.OrderBy(r => r.RowId).ToArray();
        }

        private static readonly Regex Like = new Regex(@"(\[[^\]]+\]|\w+)\s+(NOT\s+)?LIKE\s+'((?:[^']|'')*)'", RegexOptions.IgnoreCase);

        /// <summary>
        /// The filter with each "column [NOT] LIKE 'pattern'" whose pattern holds a % inside (which the DataTable syntax
        /// refuses) put as the list of the column's values in <paramref name="table"/> that match the pattern as SQL
        /// matches it (% any text, _ one character, case ignored); a null value matches neither.
        /// </summary>
        private static string WithSqlLikes(string filter, DataTable table) => Like.Replace(filter, match =>
        {
            string column = match.Groups[1].Value, pattern = match.Groups[3].Value.Replace("''", "'");
            if (pattern.Trim('%').IndexOf('%') < 0 || !table.Columns.Contains(column.Trim('[', ']')))
            {
                return match.Value;
            }

            var sqlPattern = new Regex("^" + string.Join(".*", pattern.Split('%').Select(p => Regex.Escape(p).Replace("_", "."))) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string[] values = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => r[column.Trim('[', ']')]).Where(v => v != DBNull.Value).Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))
                .Where(v => sqlPattern.IsMatch(v)).Distinct().Select(v => "'" + v.Replace("'", "''") + "'").ToArray();
            string matching = values.Length == 0 ? "false" : column + " IN (" + string.Join(", ", values) + ")";
            return "(" + column + " IS NOT NULL AND " + (match.Groups[2].Success ? "NOT " : string.Empty) + "(" + matching + "))";
        });

        internal void Attach(PnPDatabase database)
        {
            Database = database;
            DataTable = new DataTable(Name);
            if (_baseTableName != null)
            {
                DataTable.ExtendedProperties[PnPDatabase.BaseTableProperty] = _baseTableName;
            }

            DataTable.ExtendedProperties["Attr.ISSYSTEM"] = _isSystem ? "TRUE" : "FALSE";
            PnPTable baseTable = BaseTable;
            if (baseTable == null)
            {
                DataTable.Columns.Add(PnPDatabase.PnPID, typeof(int));
                DataTable.Columns.Add(PnPDatabase.PnPGuid, typeof(Guid));
            }
            else
            {
                foreach (DataColumn column in baseTable.DataTable.Columns)
                {
                    DataTable.Columns.Add(column.ColumnName, column.DataType).DefaultValue = column.DefaultValue;
                }
            }

            database.DataSet.Tables.Add(DataTable);
        }

        internal void AddColumn(PnPColumn column)
        {
            foreach (PnPTable table in new[] { this }.Concat(Descendants))
            {
                if (!table.DataTable.Columns.Contains(column.Name))
                {
                    table.DataTable.Columns.Add(column.Name, column.DataType).DefaultValue = column.DefaultValue ?? DBNull.Value;
                }
            }
        }
    }
}
