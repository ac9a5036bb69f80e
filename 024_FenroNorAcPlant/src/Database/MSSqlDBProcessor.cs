/*
 * Implements the database processor contract for SQL Server through one shared connection that is
 * created lazily and opened without an initial catalog. IsDBExists or CreateDataBase then switches
 * that connection to the named database. Schema and data statements are built as strings and run
 * on that connection. Every command made through CreateCommand picks up the transaction stored by
 * BeginTransaction, so calls made while it is set share it. Insert builds a MERGE keyed on the
 * table's unique-constraint columns, found by GetConstraintFields. UpdateOrInsert builds a MERGE
 * keyed on the first field of the first record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using FenroNor.ElriTor;
using log4net;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// MSSQL database processor.
    /// </summary>
    public class MSSqlDBProcessor : ADBProcessor, IDisposable
    {
        /// <summary>
        /// Opened on first read of DbConnection and closed only in Dispose; every command in this
        /// class except the existence probe in IsDBExists runs on it.
        /// </summary>
        private SqlConnection _dbConnection;
        /// <summary>
        /// Set by BeginTransaction and cleared by the scope's callback; while set, CreateCommand
        /// attaches it to each command and IsDBExists returns true without querying.
        /// </summary>
        private SqlTransaction _transaction;
        private readonly string _user;
        private readonly string _password;

        private SqlConnection DbConnection
        {
            get
            {
                if (_dbConnection == null)
                {
                    var tmpBuilder = new SqlConnectionStringBuilder(connectionString);
                    // The catalog is dropped so the connection can open before the database
                    // exists; ChangeDatabase later points it at _dbName.
                    tmpBuilder.Remove("Initial Catalog");
                    _dbConnection = new SqlConnection(tmpBuilder.ConnectionString);
                    _dbConnection.Open();
                }

                return _dbConnection;
            }
        }

        protected override string connectionString
        {
            get
            {
                // Each added pair ends with a semicolon but has none in front, so it directly
                // follows whatever the base string ends with; for example a base of "Server=x;"
                // with user "u" gives "Server=x;User Id=u;Encrypt=False;".
                string cs = base.connectionString;

                if (!string.IsNullOrEmpty(_user))
                    cs += "User Id=" + _user + ";";
                if (!string.IsNullOrEmpty(_password))
                    cs += "Password=" + _password + ";";

                cs += "Encrypt=False;";
                return cs;
            }
        }

        public MSSqlDBProcessor(string dbName, string user, string password)
            : base(dbName)
        {
            _user = user;
            _password = password;
        }

        public override bool HasConnection()
        {
            // Reading DbConnection opens the connection if needed, so a failed connect throws from
            // Open rather than returning false.
            return DbConnection != null;
        }

        public override IDBTransactionScope BeginTransaction()
        {
            // Only one transaction is allowed per processor at a time; nesting is rejected.
            if (_transaction != null)
                throw new InvalidOperationException("A transaction is already active on this processor.");

            _transaction = DbConnection.BeginTransaction();

            // The callback clears _transaction so that a later BeginTransaction can succeed.
            return new DBTransactionScope(_transaction, () => { _transaction = null; });
        }

        private SqlCommand CreateCommand(string sql)
        {
            // SqlClient requires a command on a connection with a pending transaction to carry
            // that transaction, which is why every command is stamped with _transaction here.
            return new SqlCommand(sql, DbConnection) { Transaction = _transaction };
        }

        public override bool IsDBExists()
        {
            // If a transaction is active, the database is assumed to exist
            if (_transaction != null)
                return true;

            // The lookup runs on its own short-lived connection, and a hit switches the shared
            // connection to _dbName, so table operations depend on this call or CreateDataBase
            // having run. Any exception, including a failed connect, ends in false.
            try
            {
                string query = "select * from sys.Databases where Name=@name";

                var tmpBuilder = (DbConnectionStringBuilder)new SqlConnectionStringBuilder(connectionString);
                tmpBuilder.Remove("Initial Catalog");

                DataTable dt = new DataTable();
                using (var conn = new SqlConnection(tmpBuilder.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand(query, conn);
                    // A null name is sent as DBNull; "Name = NULL" matches no row, so the result
                    // is false.
                    cmd.Parameters.AddWithValue("@name", (object)_dbName ?? DBNull.Value);
                    conn.Open();

                    SqlDataReader reader = cmd.ExecuteReader();
                    dt.Load(reader);
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Set active connection database to _dbName
                    DbConnection.ChangeDatabase(_dbName);

                    return true;
                }
            }
            catch (Exception)
            {
                // Database not found
            }
            return false;
        }

        public override bool IsTableExists(string tableName)
        {
            // Besides the check, this selects the database on the shared connection, which matters
            // because sysobjects is per database.
            if (!IsDBExists())
                return false;

            // xtype 'U' counts only user tables, so a view with the same name doesn't match.
            SqlCommand command = CreateCommand("SELECT * FROM sysobjects WHERE name = @name AND xtype = 'U'");
            command.Parameters.AddWithValue("@name", (object)tableName ?? DBNull.Value);
            DataTable tableNamesTable = ExecuteQuery(command);

            if (tableNamesTable != null && tableNamesTable.Rows.Count > 0)
                return true;
            return false;
        }

        public override void AddColumn(string tableName, string name, string type)
        {
            // An existing column is left as it is, even if its type differs, so repeated calls do
            // nothing.
            if (ContainsColumn(tableName, name))
                return;

            // For example, table "Items", name "Qty" and type "int" give "ALTER TABLE [Items] ADD
            // [Qty] int;".
            string query = "ALTER TABLE [" + tableName + "] ADD [" + name + "] " + type + ";";
            ExecuteNonQuery(query);
        }

        public override bool ContainsColumn(string tableName, string name)
        {
            // The schema collection covers the connection's current database, and the filter runs
            // in memory; doubling single quotes keeps a name such as O'Neil from breaking the
            // filter expression.
            var tblSchemaColumns = DbConnection.GetSchema("COLUMNS");
            var columns = tblSchemaColumns.Select("COLUMN_NAME = '" + (name ?? "").Replace("'", "''") + "' AND TABLE_NAME = '" + (tableName ?? "").Replace("'", "''") + "'");
            return columns.Length != 0;
        }

        public override void CreateDataBase()
        {
            // If the database exists, IsDBExists has already switched the connection to it.
            if (IsDBExists())
                return;

            string query = "CREATE DATABASE [" + _dbName + "]";

            ExecuteNonQuery(query);
            // A new database must be selected explicitly, because IsDBExists returned false and
            // didn't switch.
            DbConnection.ChangeDatabase(_dbName);

            if (_grantPublicRole)
            {
                ExecuteNonQuery(string.Format("use [{0}]", _dbName));
                ExecuteNonQuery("grant control to public");
            }
        }

        public override void DeleteDataBase()
        {
        }

        /// <summary>
        /// Without columns the statement is only "CREATE TABLE [name]". For example, name "T",
        /// columns {Id:"int", V:"text"} and unique ["Id"] give "CREATE TABLE [T]\n([Id] int,\n\t[V]
        /// text,\n\tCONSTRAINT [T_unique_constaraint] UNIQUE(Id)\n)". That constraint name is what
        /// GetConstraintFields looks up, so it decides how Insert matches rows.
        /// </summary>
        public override void CreateTable(string name, Dictionary<string, string> columns = null, List<string> unique = null, string onConflict = null)
        {
            if (IsTableExists(name))
                return;

            string queryMain = "CREATE TABLE [" + name + "]\n";
            string queryColumns = "";

            if (columns != null && columns.Count > 0)
            {
                List<string> elements = new List<string>();
                foreach (var col in columns)
                {
                    elements.Add("[" + col.Key + "] " + col.Value);
                }

                queryColumns = string.Join(",\n\t", elements.ToArray());
                queryMain += "(" + queryColumns;

                string queryConstraint = "";
                if (unique != null && unique.Count > 0)
                    queryConstraint = ",\n\tCONSTRAINT [" + name + "_unique_constaraint] UNIQUE(" + string.Join(",", unique.ToArray()) + ")\n";
                queryMain += queryConstraint;

                queryMain += ")";
            }

            ExecuteNonQuery(queryMain);
        }

        public override void UpdateOrInsert(string tableName, List<Dictionary<string, object>> records)
        {
            // An empty list returns before fields[0] is read; a null list throws here.
            if (records.Count == 0)
                return;

            // Columns come from the first record only, so every later record must hold those keys
            // or record[field] throws; extra keys are ignored. Rows are matched on fields[0].
            string[] fields = records[0].Keys.ToArray();

            // SQL columns and parameter names
            string fieldsList = string.Join(", ", fields);
            // Fields [Id, Name] give fieldsList "Id, Name" and paramList "@Id, @Name".
            string paramList = "@" + string.Join(", @", fields);

            // Use a upsert style query to insert/update records in specific fields
            // The reason not to use Insert/Update separately is to limit the amount of db calls required
            string query = $@"
      MERGE INTO {tableName}
      USING (VALUES({paramList})) AS vals({fieldsList})
      ON {tableName}.{fields[0]} = vals.{fields[0]}
      WHEN MATCHED THEN
         UPDATE SET
            {string.Join(", ", fields.Select(f => f + " = vals." + f))}
      WHEN NOT MATCHED THEN
         INSERT ({fieldsList})
         VALUES ({string.Join(", ", fields.Select(f => "vals." + f))});";

            // Check is we are already in a transaction
            bool localTransaction = _transaction == null;
            // The existing transaction is reused, or a local one is opened, so the whole batch
            // commits or fails together either way.
            var txn = localTransaction ? DbConnection.BeginTransaction() : _transaction;

            try
            {
                using (var cmd = new SqlCommand(query, DbConnection))
                {
                    foreach (var record in records)
                    {
                        // One command is reused for all records, so the previous record's
                        // parameters must be cleared first.
                        cmd.Parameters.Clear();

                        // Add parameters to the command
                        foreach (string field in fields)
                        {
                            cmd.Parameters.AddWithValue("@" + field, record[field] ?? DBNull.Value);
                        }

                        cmd.Transaction = txn;
                        cmd.ExecuteNonQuery();
                    }
                }

                // If we started the transaction locally, commit it
                if (localTransaction)
                    txn.Commit();
            }
            catch (Exception)
            {
                // Only rollback if we started this transaction locally
                if (localTransaction)
                    txn.Rollback();
                // After the rollback, the original exception is rethrown unchanged.
                throw;
            }
        }

        public override bool IsIndexed(string tableName, string column, string indexName)
        {
            // The index name is scoped to the table through OBJECT_ID; a null or unknown table
            // yields no rows and so false.
            SqlCommand command = CreateCommand("SELECT * FROM sys.indexes WHERE name = @indexName AND object_id = OBJECT_ID(@tableName)");
            command.Parameters.AddWithValue("@indexName", (object)indexName ?? DBNull.Value);
            command.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            return ExecuteQuery(command).Rows.Count > 0;
        }

        public override void CreateIndex(string tableName, string column, string indexName)
        {
            // Nothing is checked here; SQL Server rejects a second index with the same name on one
            // table, so callers pair this with IsIndexed.
            string query = "CREATE INDEX " + indexName + " ON " + tableName + " (" + column + ")";

            ExecuteNonQuery(query);
        }

        /// <summary>
        /// Conditions are raw SQL joined with AND; for example, null columns and ["A=1","B=2"] give
        /// "SELECT * FROM t WHERE A=1 AND B=2".
        /// </summary>
        public override DataTable Select(string tableName, string[] columns, string[] conditions)
        {
            string query = "SELECT ";

            string selectColumns = "";
            if (columns != null && columns.Length != 0)
            {
                selectColumns = String.Join(",", columns);
            }
            else
            {
                selectColumns = "*";
            }
            query += selectColumns;
            query += " FROM " + tableName;

            string restriction = "";
            if (conditions != null && conditions.Length != 0)
            {
                restriction = " WHERE " + String.Join(" AND ", conditions);
            }
            query += restriction;

            return ExecuteQuery(query);
        }

        public override void Insert(string tableName, Dictionary<string, object> data)
        {
            // The columns of the table's unique constraint become the match key of the MERGE; the
            // other columns are only updated or inserted.
            var noMergeColumns = GetConstraintFields(tableName);
            string firstTableAlias = "[Target]";
            string secondTableAlias = "[Source]";
            List<string> firstColumnParams = new List<string>();
            string tableAliasParams = "";
            List<string> secondColumnParams = new List<string>();
            string columnsNames = "";
            List<string> columnMatches = new List<string>();
            string columnMatchesList = "";
            List<string> updateColumns = new List<string>();
            string updateColumnsList = "";
            List<string> leftColumns = new List<string>();
            string insertColumnNames = "";
            List<string> rightColumns = new List<string>();
            string insertColumnParams = "";

            SqlCommand command = new SqlCommand();

            foreach (KeyValuePair<string, object> pair in data)
            {
                string varName = "@" + pair.Key;
                string name = "[" + pair.Key + "]";

                object val = pair.Value;
                if (val == null)
                    val = DBNull.Value;

                command.Parameters.AddWithValue(varName, val);

                if (noMergeColumns.Contains(pair.Key))
                {
                    firstColumnParams.Add(varName);
                    secondColumnParams.Add(name);
                    columnMatches.Add(firstTableAlias + "." + name + "=" + secondTableAlias + "." + name);
                }

                updateColumns.Add(firstTableAlias + "." + name + "=" + varName);
                leftColumns.Add(name);
                rightColumns.Add(varName);
            }

            tableAliasParams = string.Join(",", firstColumnParams);
            columnsNames = string.Join(",", secondColumnParams);
            columnMatchesList = string.Join(" AND ", columnMatches);
            updateColumnsList = string.Join(",", updateColumns);
            insertColumnNames = string.Join(",", leftColumns);
            insertColumnParams = string.Join(",", rightColumns);

            // For data {Id:1, Name:"x"} with constraint [Id] this gives "MERGE t AS [Target] USING
            // (SELECT @Id) AS [Source] ([Id]) ON([Target].[Id]=[Source].[Id]) WHEN MATCHED THEN
            // UPDATE SET [Target].[Id]=@Id,[Target].[Name]=@Name WHEN NOT MATCHED THEN INSERT
            // ([Id],[Name]) VALUES (@Id,@Name);".
            string query = string.Format("MERGE {0} AS {1}\nUSING (SELECT {2})\nAS {3} ({4})\nON({5})\nWHEN MATCHED THEN  UPDATE SET {6}\nWHEN NOT MATCHED THEN  INSERT ({7})\nVALUES ({8});",
                tableName, firstTableAlias, tableAliasParams, secondTableAlias, columnsNames, columnMatchesList, updateColumnsList, insertColumnNames, insertColumnParams);

            // With no constraint columns the MERGE is dropped for a plain INSERT, so a row that
            // already exists gets no update.
            if (noMergeColumns == null || noMergeColumns.Count == 0)
                query = string.Format("INSERT INTO {2} ({0}) VALUES ({1})", insertColumnNames, insertColumnParams, tableName);

            command.CommandText = query;
            command.Connection = DbConnection;
            command.Transaction = _transaction;

            command.ExecuteNonQuery();
        }

        public override void Insert(string tableName, List<Dictionary<string, object>> records)
        {
            // Each record is its own statement; they are atomic only inside a BeginTransaction
            // scope.
            foreach (var record in records)
                Insert(tableName, record);
        }

        public override void Update(string tableName, Dictionary<string, object> data, string[] conditions)
        {
            // Values are sent as parameters while conditions stay raw SQL; data {Qty:5} with
            // ["Id=3"] gives "UPDATE t SET [Qty]=@Qty WHERE Id=3", and without conditions every
            // row is updated.
            string query = "UPDATE " + tableName + " SET ";

            var dataParams = new List<string>();
            foreach (var d in data)
            {
                dataParams.Add(string.Format("[{0}]=@{0}", d.Key));
            }

            string tableDataParams = string.Join(",", dataParams.ToArray());
            query += tableDataParams;

            string tableRestriction = "";
            if (conditions != null && conditions.Length != 0)
            {
                tableRestriction = " WHERE " + string.Join(" AND ", conditions);
            }
            query += tableRestriction;

            SqlCommand command = CreateCommand(query);
            foreach (var d in data)
                command.Parameters.AddWithValue("@" + d.Key, d.Value ?? DBNull.Value);

            command.ExecuteNonQuery();
        }

        public override void Delete(string tableName, string[] conditions)
        {
            string query = "DELETE FROM " + tableName + " ";

            // With null or empty conditions the statement deletes every row of the table.
            if (conditions != null && conditions.Length != 0)
            {
                query += " WHERE " + string.Join(" AND ", conditions);
            }

            ExecuteNonQuery(query);
        }

        public override IDataReader ExecuteReader(string query)
        {
            // The reader stays open on the shared connection; unless MultipleActiveResultSets is
            // enabled, it must be closed before the next command runs.
            return CreateCommand(query).ExecuteReader();
        }

        public override void Close()
        {
            // handled in Dispose method
        }

        public override IADBProcessor Create(string path)
        {
            // The new processor keeps the same credentials and uses path as its database name.
            return new MSSqlDBProcessor(path, _user, _password);
        }

        public override void ExecuteNonQuery(string query)
        {
            CreateCommand(query).ExecuteNonQuery();
        }

        public override DataTable ExecuteQuery(string query)
        {
            // All rows are loaded into memory before returning.
            SqlDataReader reader = CreateCommand(query).ExecuteReader();
            DataTable table = new DataTable();
            table.Load(reader);
            return table;
        }

        private DataTable ExecuteQuery(SqlCommand command)
        {
            SqlDataReader reader = command.ExecuteReader();
            DataTable table = new DataTable();
            table.Load(reader);
            return table;
        }

        public void Dispose()
        {
            if (_dbConnection != null)
            {
                // Closing with an uncommitted transaction makes SQL Server roll it back.
                _dbConnection.Close();
                _dbConnection.Dispose();
            }
        }

        /// <summary>
        /// Both the per-table constraint name and the plain 'unique_constaraint' are accepted; if
        /// neither exists, the list is empty, and Insert then falls back to a plain INSERT.
        /// </summary>
        private List<string> GetConstraintFields(string tableName)
        {
            // Query to get the fields defined in the '<table>_unique_constaraint' (or an older
            // database's 'unique_constaraint') for a table
            string query = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE " +
                           "WHERE TABLE_NAME = @tableName AND CONSTRAINT_NAME IN ('unique_constaraint', @tableName + '_unique_constaraint')";

            var constraints = new List<string>();

            SqlCommand command = CreateCommand(query);
            command.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            DataTable dataTable = ExecuteQuery(command);
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    constraints.Add(row["COLUMN_NAME"].ToString());
                }
            }

            return constraints;
        }

        public override bool IsSQLite()
        {
            return false;
        }
    }
}
