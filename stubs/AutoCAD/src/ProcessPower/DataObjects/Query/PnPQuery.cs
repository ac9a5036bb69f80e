// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A query definition bound to a database; run by the data view that takes it.</summary>
    public class PnPQuery : IDisposable
    {
        private static readonly Regex Identifier = new Regex(@"'(?:[^']|'')*'|\[[^\]]*\]|[A-Za-z_]\w*(?:\.[A-Za-z_]\w*)?");
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "and", "or", "not", "in", "like", "is", "null", "true", "false", "between", "convert", "len", "isnull", "iif", "trim", "substring"
        };

        public PnPQuery(PnPDatabase database, PnPQueryDefinition definition)
        {
            Database = database;
            Definition = definition;
        }

        /// <summary>Runs the query; the results are read row by row (Next, CurrentRow: the row of the first table).</summary>
        public PnPQueryResults Execute()
        {
            Run(out _, out List<KeyValuePair<int, object[]>> rows);
            return new PnPQueryResults(Database, rows.Select(r => r.Key).ToList());
        }

        public PnPDatabase Database { get; }

        public PnPQueryDefinition Definition { get; }

        /// <summary>The spec and column that a name stands for: "Table.Column" (the table, or a spec whose table derives from it) or a bare column of the first table that has it.</summary>
        internal static KeyValuePair<PnPTableQuerySpecification, string> Resolve(PnPDatabase database, IEnumerable<PnPTableQuerySpecification> specs, string name)
        {
            KeyValuePair<PnPTableQuerySpecification, string>? found = TryResolve(database, specs, name);
            return found ?? throw new InvalidOperationException("Unknown column in query: " + name);
        }

        private static KeyValuePair<PnPTableQuerySpecification, string>? TryResolve(PnPDatabase database, IEnumerable<PnPTableQuerySpecification> specs, string name)
        {
            int dot = name.LastIndexOf('.');
            string column = dot < 0 ? name : name.Substring(dot + 1);
            string prefix = dot < 0 ? null : name.Substring(0, dot);
            var candidates = specs.Where(s => database.Tables[s.Name]?.Columns.Contains(column) == true).ToList();
            PnPTableQuerySpecification spec = prefix == null
                ? candidates.FirstOrDefault()
                : candidates.FirstOrDefault(s => string.Equals(s.Name, prefix, StringComparison.OrdinalIgnoreCase))
                  ?? candidates.FirstOrDefault(s => database.Tables[s.Name].IsKindOf(prefix));
            return spec == null ? (KeyValuePair<PnPTableQuerySpecification, string>?)null : new KeyValuePair<PnPTableQuerySpecification, string>(spec, column);
        }

        internal static object Value(Dictionary<PnPTableQuerySpecification, PnPRow> row, KeyValuePair<PnPTableQuerySpecification, string> column)
        {
            return row.TryGetValue(column.Key, out PnPRow pnpRow) && pnpRow != null && pnpRow.Table.Columns.Contains(column.Value) ? pnpRow[column.Value] : DBNull.Value;
        }

        private static string Key(KeyValuePair<PnPTableQuerySpecification, string> column, List<PnPTableQuerySpecification> specs) =>
            specs.IndexOf(column.Key) + "." + column.Value;

        /// <summary>Runs the query: the result columns, and the result rows (the row id of the first table's row, then the selected values).</summary>
        internal void Run(out List<KeyValuePair<PnPTableQuerySpecification, PnPResultColumn>> columns, out List<KeyValuePair<int, object[]>> rows)
        {
            PnPQuerySpecification source = Definition.QuerySpecification ?? throw new InvalidOperationException("The query has no source.");
            List<PnPTableQuerySpecification> specs = source.TableSpecifications.ToList();

            // All columns of all tables, as one data table, for the filter and the sort.
            var all = new DataTable();
            var allColumns = new List<KeyValuePair<PnPTableQuerySpecification, string>>();
            foreach (PnPTableQuerySpecification spec in specs)
            {
                foreach (PnPColumn column in Database.Tables[spec.Name].Columns)
                {
                    var key = new KeyValuePair<PnPTableQuerySpecification, string>(spec, column.Name);
                    allColumns.Add(key);
                    all.Columns.Add(Key(key, specs), column.DataType);
                }
            }

            List<Dictionary<PnPTableQuerySpecification, PnPRow>> joined = source.Evaluate(Database);
            var rowIndex = all.Columns.Add("\u0001row", typeof(int));
            for (int i = 0; i < joined.Count; i++)
            {
                object[] values = allColumns.Select(c => Value(joined[i], c)).Concat(new object[] { i }).ToArray();
                all.Rows.Add(values);
            }

            string sort = Definition.OrderBy == null ? null : string.Join(", ", Definition.OrderBy.Select(s =>
                "[" + Key(Resolve(Database, specs, s.SortColumn), specs) + "]" + (s.SortDirection == ListSortDirection.Descending ? " DESC" : " ASC")));
            DataRow[] selected = all.Select(Rewrite(Definition.Filter, specs), sort);

            var select = (Definition.SelectList ?? new System.Collections.Specialized.StringCollection()).Cast<string>().ToList();
            var selectColumns = select.Select(s => Resolve(Database, specs, s)).ToList();
            columns = new List<KeyValuePair<PnPTableQuerySpecification, PnPResultColumn>>();
            for (int i = 0; i < select.Count; i++)
            {
                PnPTable table = Database.Tables[selectColumns[i].Key.Name];
                string name = selectColumns[i].Value;
                // The table that declares the column: the highest base table that has it.
                while (table.BaseTable != null && table.BaseTable.Columns.Contains(name))
                {
                    table = table.BaseTable;
                }

                columns.Add(new KeyValuePair<PnPTableQuerySpecification, PnPResultColumn>(selectColumns[i].Key, new PnPResultColumn(select[i], table, table.Columns[name])));
            }

            rows = new List<KeyValuePair<int, object[]>>();
            var groups = new HashSet<string>();
            PnPTableQuerySpecification first = specs[0];
            foreach (DataRow row in selected)
            {
                Dictionary<PnPTableQuerySpecification, PnPRow> source1 = joined[(int)row[rowIndex]];
                object[] values = selectColumns.Select(c => Value(source1, c)).ToArray();
                if (Definition.GroupBy != null)
                {
                    string group = string.Join("\u0002", Definition.GroupBy.Cast<string>().Select(g => Convert.ToString(Value(source1, Resolve(Database, specs, g)))));
                    if (!groups.Add(group))
                    {
                        continue;
                    }
                }

                rows.Add(new KeyValuePair<int, object[]>(source1[first]?.RowId ?? -1, values));
            }
        }

        /// <summary>The filter with each column name replaced by its column in the joined table.</summary>
        private string Rewrite(string filter, List<PnPTableQuerySpecification> specs)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return null;
            }

            return Identifier.Replace(filter, m =>
            {
                string token = m.Value;
                if (token.StartsWith("'") || Keywords.Contains(token))
                {
                    return token;
                }

                string name = token.StartsWith("[") ? token.Substring(1, token.Length - 2) : token;
                KeyValuePair<PnPTableQuerySpecification, string>? column = TryResolve(Database, specs, name);
                return column == null ? token : "[" + Key(column.Value, specs) + "]";
            });
        }

        public void Dispose()
        {
        }
    }
}
