/*
 * Implements the project's database processor for SQL Server through System.Data.SqlClient. One
 * lazily opened connection carries every command built by CreateCommand, and each of those
 * commands joins whatever transaction BeginTransaction has made current. The connection is opened
 * without a catalog, and IsDBExists or CreateDataBase then switches it to the target database.
 * CreateDataBase, CreateTable and AddColumn first check whether their object exists and return
 * early if it does. Writes go through Insert, which turns each row into a MERGE keyed on the
 * table's unique constraint, or through UpdateOrInsert, which merges on the first column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Database
{
    public class MSSqlDBProcessor : ADBProcessor, IDisposable
    {
        /// <summary>
        /// Shared connection, created and opened on first use of DbConnection and closed only by
        /// Dispose.
        /// </summary>
        private SqlConnection _dbConnection;
        /// <summary>
        /// The transaction that CreateCommand attaches to new commands. The scope returned by
        /// BeginTransaction sets it back to null through its callback.
        /// </summary>
        private SqlTransaction _transaction;

        private readonly string _user;
        private readonly string _password;

        private SqlConnection DbConnection
        {
            // Any access opens the connection, so HasConnection and every query connect as a side
            // effect. The open connection starts on the server's default database until
            // ChangeDatabase moves it to _dbName.
            get
            {
                if (_dbConnection == null)
                {
                    var builder = new SqlConnectionStringBuilder(connectionString);
                    builder.Remove("Initial Catalog"); // Видаляємо для глобального пулу
                    _dbConnection = new SqlConnection(builder.ConnectionString);
                    _dbConnection.Open();
                }
                return _dbConnection;
            }
        }

        protected override string connectionString
        {
            get
            {
                // Credentials are appended as raw key=value pairs after the base string, so the
                // base string must end in a way that accepts another pair.
                var connectionStr = base.connectionString;
                if (!String.IsNullOrEmpty(_user))
                {
                    connectionStr += $"User Id={_user};";
                }
                if (!String.IsNullOrEmpty(_password))
                {
                    connectionStr += $"Password={_password};";
                }
                return connectionStr;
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
            // Always true once the getter returns; a failed Open throws instead of yielding false.
            return DbConnection != null;
        }

        public override IDBTransactionScope BeginTransaction()
        {
            // SqlClient allows only one local transaction per connection, so a second call is
            // refused rather than nested.
            if (_transaction != null)
            {
                throw new InvalidOperationException("A transaction is already active on this processor.");
            }
            _transaction = DbConnection.BeginTransaction();
            return new DBTransactionScope(_transaction, () => { _transaction = null; });
        }

        private SqlCommand CreateCommand(string sql)
        {
            // The transaction must be set explicitly, because SqlClient rejects a command on a
            // connection with a pending local transaction unless the command carries that
            // transaction.
            return new SqlCommand(sql, DbConnection) { Transaction = _transaction };
        }

        private DataTable ExecuteQuery(SqlCommand command)
        {
            DataTable result = new DataTable();
            // Reads the whole result into memory, so the returned table stays usable after the
            // reader is gone.
            result.Load(command.ExecuteReader());
            return result;
        }

        public override bool IsDBExists()
        {
            // While a transaction is active this returns true without querying, so the shared
            // connection is not switched to another database in the middle of the transaction.
            if (_transaction != null) return true;
            try
            {
                var sql = "select * from sys.Databases where Name=@dbName";
                var builder = new SqlConnectionStringBuilder(connectionString);
                // без Intital Catalog, иначе будет ошибка
                builder.Remove("Initial Catalog");
                var result = new DataTable();
                // A separate short-lived connection keeps this lookup off the shared connection
                // and its transaction.
                using (var connection = new SqlConnection(builder.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand(sql, connection);
                    cmd.Parameters.AddWithValue("@dbName", (object)_dbName ?? DBNull.Value);
                    connection.Open();
                    SqlDataReader sqlr = cmd.ExecuteReader();
                    result.Load(sqlr);
                }
                if (result != null && result.Rows.Count > 0)
                {
                    // to change database - IDBProcessor has to point to the given db
                    DbConnection.ChangeDatabase(_dbName);
                    return true;
                }
            }
            catch (Exception)
            {
                // не нужно
            }
            return false;
        }

        public override bool IsTableExists(string tableName)
        {
            // Also makes sure the shared connection points at _dbName before sysobjects is
            // queried. xtype 'U' limits the match to user tables.
            if (IsDBExists())
            {
                // https://stackoverflow.com/questions/20934845/check-if-table-exists-in-database
                var sql = "SELECT * FROM sysobjects WHERE name = @tableName AND xtype = 'U'";
                var command = CreateCommand(sql);
                command.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
                var result = ExecuteQuery(command);
                if (result != null && result.Rows.Count > 0) return true;
                return false;
            }
            return false;
        }

        public override void AddColumn(string tableName, string name, string type/*it is db type*/)
        {
            // Returns early if the column exists, so repeated schema setup does not fail. The type
            // text is inserted verbatim.
            if (ContainsColumn(tableName, name)) return;
            string sql = "ALTER TABLE [" + tableName + "] ADD [" + name + "] " + type + ";";
            ExecuteNonQuery(sql);
        }

        public override bool ContainsColumn(string tableName, string name)
        {
            // https://stackoverflow.com/questions/40038374/check-if-a-column-exists-in-sql-server-schema-with-column-name-only
            return DbConnection.GetSchema("COLUMNS").Select("COLUMN_NAME = '" + name + "' AND TABLE_NAME = '" + tableName + "'").Any();
        }

        public override void CreateDataBase()
        {
            // When the database exists, IsDBExists has already switched the connection to it, so
            // nothing else is needed.
            if (IsDBExists()) return;
            string sql = "CREATE DATABASE [" + _dbName + "]";
            ExecuteNonQuery(sql);
            // to change database - IDBProcessor has to point to the given db
            DbConnection.ChangeDatabase(_dbName);

            // _grantPublicRole comes from the base class; when it is set, the public role gets
            // CONTROL on the new database.
            if (_grantPublicRole)
            {
                ExecuteNonQuery(String.Format("use [{0}]", _dbName));
                ExecuteNonQuery("grant control to public");
            }
        }

        public override void DeleteDataBase()
        {
        }

        public override void CreateTable(string name, Dictionary<string, string> columns = null,
            List<string> unique = null, string onConflict = null)
        {
            if (IsTableExists(name)) return;
            // With no columns, the statement is just CREATE TABLE [name] with no column list.
            var sql = "CREATE TABLE [" + name + "]\n";
            if (columns != null && columns.Count > 0)
            {
                var elements = new List<string>();
                foreach (var column in columns)
                {
                    elements.Add("[" + column.Key + "] " + column.Value);
                }
                // Example: columns {Id: "int", Name: "nvarchar(50)"} with unique ["Id"] give
                // CREATE TABLE [T] ([Id] int, [Name] nvarchar(50), CONSTRAINT
                // [T_unique_constaraint] UNIQUE(Id)).
                var columnsStr = String.Join(",\n\t", elements.ToArray());
                sql += "(" + columnsStr;
                var uniqueConstraint = "";
                if (unique != null && unique.Count > 0)
                {
                    // The constraint is named after its table, as a constraint name is taken only
                    // once in a database, and must stay spelled as GetConstraintFields queries it.
                    // Insert finds its merge keys by this name.
                    uniqueConstraint = ",\n\tCONSTRAINT [" + name + "_unique_constaraint] UNIQUE(" + String.Join(",", unique.ToArray()) + ")\n";
                }
                sql += uniqueConstraint;
                sql += ")";
            }
            ExecuteNonQuery(sql);
        }

        public override void UpdateOrInsert(string tableName, List<Dictionary<string, object>> records)
        {
            // An empty list does nothing; a null list throws.
            if (records.Count == 0) return;

            // Every record must have the same keys as the first, because record[column] below
            // throws for a missing key.
            string[] columns = records[0].Keys.ToArray();  // Get column names from the first record
            string columnList = string.Join(", ", columns);
            string parameterList = "@" + string.Join(", @", columns);

            // Build the MERGE statement
            string sql = $@"
      MERGE INTO {tableName}
      USING (VALUES({parameterList})) AS vals({columnList})
      ON {tableName}.{columns[0]} = vals.{columns[0]}
      WHEN MATCHED THEN
         UPDATE SET
            {string.Join(", ", columns.Select(col => $"{col} = vals.{col}"))}
      WHEN NOT MATCHED THEN
         INSERT ({columnList})
         VALUES ({string.Join(", ", columns.Select(col => $"vals.{col}"))});";

            // Execute the MERGE statement within a transaction
            bool transactionStartedHere = _transaction == null;
            // Joins the processor's transaction if one is active; otherwise the whole batch runs
            // in its own transaction, so either every record is written or none is.
            SqlTransaction transaction = transactionStartedHere ? DbConnection.BeginTransaction() : _transaction;

            try
            {
                using (SqlCommand command = new SqlCommand(sql, DbConnection))
                {
                    foreach (var record in records)
                    {
                        // One command is reused, so each record's parameters replace the previous
                        // record's.
                        command.Parameters.Clear();
                        foreach (var column in columns)
                        {
                            command.Parameters.AddWithValue("@" + column, record[column] ?? DBNull.Value);
                        }
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                    }
                }
                if (transactionStartedHere)
                {
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                // Only a transaction started here is rolled back. An outer transaction is left for
                // its owner, and the exception is rethrown either way.
                if (transactionStartedHere)
                {
                    transaction.Rollback();
                }
                throw;
            }
        }

        public override bool IsIndexed(string tableName, string column, string indexName)
        {
            // Matches by index name on the given table. OBJECT_ID resolves the table name in the
            // connection's current database.
            string sql = "SELECT * " +
                "FROM sys.indexes " +
                "WHERE name = @indexName " +
                "AND object_id = OBJECT_ID(@tableName)";
            var command = CreateCommand(sql);
            command.Parameters.AddWithValue("@indexName", (object)indexName ?? DBNull.Value);
            command.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            return ExecuteQuery(command).Rows.Count > 0;
        }

        public override void CreateIndex(string tableName, string column, string indexName)
        {
            // Names are not bracketed, so they must be valid unquoted identifiers. No existence
            // check is made first, so use IsIndexed to avoid a duplicate-name error.
            string sql = "CREATE INDEX " + indexName + " ON " + tableName + " (" + column + ")";
            ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Each condition is a raw SQL fragment, and the fragments are joined with AND. Null or
        /// empty columns select *.
        /// </summary>
        public override DataTable Select(string tableName, string[] columns, string[] conditions)
        {
            string sql = "SELECT ";
            string columnsStr = "";
            if (columns != null && columns.Length > 0)
            {
                columnsStr = string.Join(",", columns);
            }
            else
            {
                columnsStr = "*";
            }
            sql += columnsStr;
            sql += " FROM " + tableName;
            string conditionsStr = "";
            if (conditions != null && conditions.Length > 0)
            {
                conditionsStr = " WHERE " + string.Join(" AND ", conditions);
            }
            sql += conditionsStr;
            return ExecuteQuery(sql);
        }

        public override void Insert(string tableName, Dictionary<string, object> data)
        {
            // The merge keys are the columns of this table's <table>_unique_constaraint (or the
            // unique_constaraint of an older database). With none, a plain INSERT is used instead.
            List<string> constraintFields = GetConstraintFields(tableName);
            // The bracketed aliases keep the MERGE source and target apart from the table's own
            // name.
            string target = "[Target]";
            string source = "[Source]";

            List<string> constraintKeys = new List<string>();
            string constraintKeysStr = "";
            List<string> constraintSKeys = new List<string>();
            string constraintSKeysStr = "";

            List<string> constraintCond = new List<string>();
            string constraintCondStr = "";

            List<string> updateSetKeyValues = new List<string>();
            string updateSetKeyValuesStr = "";
            List<string> insertKeys = new List<string>();
            string insertKeysStr = "";
            List<string> insertValues = new List<string>();
            string insertValuesStr = "";

            SqlCommand command = new SqlCommand();
            foreach (var item in data)
            {
                var key = "@" + item.Key;
                var key_w = "[" + item.Key + "]";
                var val = item.Value;
                if (val == null) val = DBNull.Value;
                // Every key becomes a parameter, and null values are sent as DBNull.
                command.Parameters.AddWithValue(key, val);

                // Only constraint columns present in data take part in the ON clause, but every
                // column is updated on a match and inserted otherwise.
                if (constraintFields.Contains(item.Key))
                {
                    constraintKeys.Add(key);
                    constraintSKeys.Add(key_w);
                    constraintCond.Add(target + "." + key_w + "=" + source + "." + key_w);
                }
                updateSetKeyValues.Add(target + "." + key_w + "=" + key);
                insertKeys.Add(key_w);
                insertValues.Add(key);

            }
            constraintKeysStr = string.Join(",", constraintKeys);
            constraintSKeysStr = string.Join(",", constraintSKeys);
            constraintCondStr = string.Join(" AND ", constraintCond);
            updateSetKeyValuesStr = string.Join(",", updateSetKeyValues);
            insertKeysStr = string.Join(",", insertKeys);
            insertValuesStr = string.Join(",", insertValues);

            // Example: data {Id: 1, Name: "a"} with constraint [Id] give MERGE T AS [Target] USING
            // (SELECT @Id) AS [Source] ([Id]) ON([Target].[Id]=[Source].[Id]) WHEN MATCHED THEN
            // UPDATE SET [Target].[Id]=@Id,[Target].[Name]=@Name WHEN NOT MATCHED THEN INSERT
            // ([Id],[Name]) VALUES (@Id,@Name).
            string sql = String.Format(
@"MERGE {0} AS {1}
USING (SELECT {2})
AS {3} ({4})
ON({5})
WHEN MATCHED THEN  UPDATE SET {6}
WHEN NOT MATCHED THEN  INSERT ({7})
VALUES ({8});", tableName, target, constraintKeysStr,
            source, constraintSKeysStr,
            constraintCondStr,
            updateSetKeyValuesStr, insertKeysStr, insertValuesStr);
            if (constraintFields == null || constraintFields.Count == 0)
            {
                // simple insert, not merge
                sql = String.Format("INSERT INTO {2} ({0}) VALUES ({1})", insertKeysStr, insertValuesStr, tableName);
            }
            command.CommandText = sql;
            // This command is built without CreateCommand, so the connection and transaction are
            // attached here.
            command.Connection = DbConnection;
            command.Transaction = _transaction;
            command.ExecuteNonQuery();
        }


        public override void Insert(string tableName, List<Dictionary<string, object>> records)
        {
            // Each record runs as a separate statement. They are atomic together only if the
            // caller has begun a transaction.
            foreach (var record in records)
            {
                Insert(tableName, record);
            }
        }

        public override void Update(string tableName, Dictionary<string, object> data, string[] conditions)
        {
            string sql = "UPDATE " + tableName + " SET ";
            List<string> ls = new List<string>();
            foreach (var item in data)
            {
                // Column names are bracketed and their values are passed as parameters, while the
                // conditions below are raw SQL. With no conditions, every row of the table is
                // updated.
                ls.Add(string.Format("[{0}]=@{0}", item.Key));
            }
            string setSql = string.Join(",", ls.ToArray());
            sql += setSql;

            string conditionSql = "";
            if (conditions != null && conditions.Length > 0)
            {
                conditionSql = " WHERE " + string.Join(" AND ", conditions);
            }
            sql += conditionSql;

            var command = CreateCommand(sql);
            foreach (var item in data)
            {
                command.Parameters.AddWithValue("@" + item.Key, item.Value ?? DBNull.Value);
            }
            command.ExecuteNonQuery();
        }

        public override void Delete(string tableName, string[] conditions)
        {
            // With no conditions, every row of the table is deleted.
            string sql = "DELETE FROM " + tableName + " ";
            if (conditions != null && conditions.Length > 0)
                sql += " WHERE " + string.Join(" AND ", conditions);
            ExecuteNonQuery(sql);
        }

        public override IDataReader ExecuteReader(string query)
        {
            // The reader is returned open on the shared connection. Unless the connection string
            // enables multiple active result sets, it must be closed before another command runs.
            return CreateCommand(query).ExecuteReader();
        }

        public override void Close()
        {
        }

        public override IADBProcessor Create(string path)
        {
            // The new processor reuses this processor's credentials but opens its own connection,
            // so it does not share this processor's transaction.
            return new MSSqlDBProcessor(path, _user, _password);
        }

        public override void ExecuteNonQuery(string query)
        {
            CreateCommand(query).ExecuteNonQuery();
        }

        public override DataTable ExecuteQuery(string query)
        {
            SqlDataReader dataReader = CreateCommand(query).ExecuteReader();
            DataTable result = new DataTable();
            result.Load(dataReader);
            return result;
        }
        public void Dispose()
        {
            // A connection is released only if DbConnection was used at least once.
            if (_dbConnection != null)
            {
                _dbConnection.Close();
                _dbConnection.Dispose();
            }
        }

        private List<string> GetConstraintFields(string tableName)
        {
            // Both constraint names are accepted: the per-table name that CreateTable writes and
            // the older shared name. An empty list makes Insert fall back to a plain INSERT.
            string sql = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE WHERE TABLE_NAME = @tableName AND CONSTRAINT_NAME IN ('unique_constaraint', @tableName + '_unique_constaraint')";
            List<string> constraintFields = new List<string>();
            var command = CreateCommand(sql);
            command.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            var result = ExecuteQuery(command);
            if (result != null && result.Rows.Count > 0)
            {
                foreach (DataRow row in result.Rows)
                {
                    constraintFields.Add(row["COLUMN_NAME"].ToString());
                }
            }
            return constraintFields;
        }

        public override bool IsSQLite()
        {
            // Tells callers this processor uses SQL Server's dialect rather than SQLite's.
            return false;
        }
    }
}
