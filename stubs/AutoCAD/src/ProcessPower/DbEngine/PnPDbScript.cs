// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects.DbEngine): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects.DbEngine
{
    /// <summary>
    /// Runs SQL statements against a <see cref="PnPDatabase"/>, whose engine class is SQLite: the
    /// stand-in keeps the data in memory, so the tables (each class table with the columns of its
    /// base chain and its own rows, and the relationship tables) are copied into an in-memory
    /// SQLite database, the statements run there, and the rows of those tables are taken back
    /// (changed values, new rows, deleted rows) and written as by AcceptChanges. Tables, columns or views the statements create
    /// are not taken back.
    /// </summary>
    internal static class PnPDbScript
    {
        internal static void ExecuteNonQuery(PnPDatabase database, string commandText)
        {
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                List<DataTable> tables = database.DataSet.Tables.Cast<DataTable>().ToList();
                foreach (DataTable table in tables)
                {
                    CopyIn(connection, table);
                }

                using (var command = new SQLiteCommand(commandText, connection))
                {
                    // If any statement throws, CopyOut is skipped and the database keeps none of
                    // the script's changes, not even those of statements before the failing one.
                    // Run directly on a SQLite database outside a transaction, the statements that
                    // ran before the failure would stay applied.
                    command.ExecuteNonQuery();
                }

                foreach (DataTable table in tables)
                {
                    CopyOut(database, connection, table);
                }
            }

            database.RebuildIndex();
            database.AcceptChanges();
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private static string KeyColumn(DataTable table) =>
            table.Columns.Contains(PnPDatabase.PnPID) ? PnPDatabase.PnPID : PnPRelationshipType.RelationshipIdColumn;

        private static string SqlType(Type type)
        {
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(bool))
            {
                return "INTEGER";
            }

            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
            {
                return "REAL";
            }

            return type == typeof(byte[]) ? "BLOB" : "TEXT";
        }

        private static object ToSql(object value)
        {
            switch (value)
            {
                case Guid guid: return guid.ToString();
                case DateTime time: return time.ToString("o", CultureInfo.InvariantCulture);
                case bool flag: return flag ? 1 : 0;
                default: return value;
            }
        }

        private static object FromSql(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            if (type == typeof(Guid))
            {
                return value is Guid ? value : Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
            }

            if (type == typeof(DateTime) && value is string text)
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            return type == typeof(object) || type == typeof(byte[]) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static void CopyIn(SQLiteConnection connection, DataTable table)
        {
            List<DataColumn> columns = table.Columns.Cast<DataColumn>().ToList();
            string create = "CREATE TABLE " + Quote(table.TableName) + " (" +
                string.Join(", ", columns.Select(c => Quote(c.ColumnName) + " " + SqlType(c.DataType) + (c.ColumnName == KeyColumn(table) ? " PRIMARY KEY" : ""))) + ")";
            using (var command = new SQLiteCommand(create, connection))
            {
                command.ExecuteNonQuery();
            }

            string insert = "INSERT INTO " + Quote(table.TableName) + " VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand(insert, connection, transaction))
            {
                foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
                {
                    command.Parameters.Clear();
                    for (int i = 0; i < columns.Count; i++)
                    {
                        command.Parameters.AddWithValue("@p" + i, ToSql(row[columns[i]]));
                    }

                    command.ExecuteNonQuery();
                }

                transaction.Commit();
            }
        }

        private static void CopyOut(PnPDatabase database, SQLiteConnection connection, DataTable table)
        {
            string key = KeyColumn(table);
            var result = new DataTable();
            using (var adapter = new SQLiteDataAdapter("SELECT * FROM " + Quote(table.TableName), connection))
            {
                adapter.Fill(result);
            }

            var rowsByKey = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r[key] != DBNull.Value).ToDictionary(r => Convert.ToInt32(r[key]));
            var kept = new HashSet<int>();
            foreach (DataRow resultRow in result.Rows)
            {
                object keyValue = resultRow[key];
                if (keyValue != DBNull.Value && rowsByKey.TryGetValue(Convert.ToInt32(keyValue), out DataRow row))
                {
                    kept.Add(Convert.ToInt32(keyValue));
                }
                else
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                    if (keyValue == DBNull.Value)
                    {
                        resultRow[key] = database.NewRowId();
                    }
                }

                foreach (DataColumn column in table.Columns)
                {
                    object value = result.Columns.Contains(column.ColumnName) ? FromSql(resultRow[column.ColumnName], column.DataType) : DBNull.Value;
                    if (!Equals(row[column], value))
                    {
                        row[column] = value;
                    }
                }

                if (table.Columns.Contains(PnPDatabase.PnPGuid) && row[PnPDatabase.PnPGuid] == DBNull.Value)
                {
                    row[PnPDatabase.PnPGuid] = table.Columns[PnPDatabase.PnPGuid].DataType == typeof(Guid) ? (object)Guid.NewGuid() : Guid.NewGuid().ToString();
                }
            }

            foreach (KeyValuePair<int, DataRow> pair in rowsByKey.Where(p => !kept.Contains(p.Key)))
            {
                table.Rows.Remove(pair.Value);
            }
        }
    }
}
