using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace FenroNor.PlantReporter.Revisions
{
    /// <summary>
    /// Holds one connection, opened in the constructor, for its whole lifetime; callers release it
    /// through CloseConnection.
    /// </summary>
    public class SqliteHelper :  IDataHelper
    {

        #region PrivateMembers
        private SQLiteConnection connection;
        #endregion

        #region PublicMembers
        public string _dbPath;

        #endregion

        #region Constructor
        public SqliteHelper(string dbPath)
        {
            // Opening also sets _dbPath, so IsDBExists and CreateDatabase depend on this call
            // having run first.
            connection = OpenSqliteConnection(dbPath);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the entire sql query to create a table.
        /// </summary>
        /// <param name="dt">DataTable to be converted in a create query.</param>
        /// <returns> string of query to create dt.</returns>
        private string GetSqlCreateStatement(DataTable dt)
        {
            // Returns null for a missing table or one with no columns, so callers must check
            // before building a command from the result.
            if (dt == null || dt.Columns.Count == 0) { return null; }
            StringBuilder createSqlQuery = new StringBuilder();
            createSqlQuery.Append(string.Format("CREATE TABLE {0} (", DecorateNameForSqlQuery(dt.TableName)));
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string colName = DecorateNameForSqlQuery(dt.Columns[i].ColumnName);
                string affinity = SqliteAffinityHandler.GetSqliteTypeName(dt.Columns[i].DataType);
                // Nullable columns get an empty string, which leaves a trailing space in the
                // column definition; SQLite accepts it.
                string isNullable = dt.Columns[i].AllowDBNull ? string.Empty : "NOT NULL";
                // Every column except the last ends with a comma; the last one closes the list and
                // the statement.
                if (i < dt.Columns.Count - 1)
                {
                    createSqlQuery.Append(string.Format("{0} {1} {2}, ", colName, affinity, isNullable));
                }
                else
                { // last column
                    createSqlQuery.Append(string.Format("{0} {1} {2});", colName, affinity, isNullable));
                }

            }
            return createSqlQuery.ToString();
        }

        private string GetSqlDropStatement(string tableName)
        {
            return string.Format("DROP TABLE IF EXISTS {0}", DecorateNameForSqlQuery(tableName));
        }

        private void ReplaceColumnDataType(DataTable dt, string columnName, Type actualType)
        {
            if (dt == null || string.IsNullOrEmpty(columnName) || actualType == null)
            {
                return;
            }

            // A column name not present in dt is ignored rather than reported.
            int colIndex = dt.Columns.IndexOf(columnName);
            if (colIndex < 0) { return; }

            // Create new column with the desired type
            Random random = new Random(DateTime.Now.Millisecond);
            // The new column gets a random numeric name so it cannot clash with an existing column
            // while both are present; the loop draws again on a collision.
            string tempColName = random.Next().ToString();
            while (dt.Columns.Contains(tempColName))
            {
                tempColName = random.Next().ToString();
            }

            // add new column
            DataColumn newColumn = new DataColumn(tempColName, actualType);
            dt.Columns.Add(newColumn);

            // update data
            foreach (DataRow dr in dt.Rows)
            {
                // Converts each value from the old column into the new type before the old column
                // is removed, because a DataColumn's type cannot be changed once it holds rows.
                dr[tempColName] = SqliteAffinityHandler.RestoreDataFromSqlite(dr[columnName], actualType);
            }

            // remove old column
            dt.Columns.RemoveAt(colIndex);

            // set column to right index
            newColumn.ColumnName = columnName;
            // After RemoveAt, the original index is free again, so the replacement returns to the
            // same position under the original name.
            newColumn.SetOrdinal(colIndex);

        }


        #endregion

        #region Public Methods
        /// <summary>
        /// Opens connection to sqlite database.
        /// </summary>
        /// <param name="databasePath">Path to database.</param>
        /// <returns> Sqlite connection to database at path databasePath.</returns>
        public SQLiteConnection OpenSqliteConnection(string databasePath)
        {
            SQLiteConnectionStringBuilder connectionStringBuilder = new SQLiteConnectionStringBuilder();
            // Each pair of backslashes in the path becomes three before being handed to the
            // connection string builder.
            connectionStringBuilder.DataSource = databasePath.Replace("\\\\", "\\\\\\");
            connectionStringBuilder.Version = 3;
            SQLiteConnection sqliteConnection = new SQLiteConnection();
            sqliteConnection.ConnectionString = connectionStringBuilder.ToString();
            // The connection is opened immediately, and SQLite creates the file if it does not
            // exist.
            sqliteConnection.Open();
            _dbPath = databasePath;
            return sqliteConnection;

        }

        /// <summary>
        /// Checks if database created.
        /// </summary>
        /// <returns> True if database found at the database path.</returns>
        public bool IsDBExists()
        {
            return File.Exists(_dbPath);
        }

        /// <summary>
        /// Creates new database if it does not exist yet.
        /// </summary>
        public void CreateDatabase(bool deleteDatabaseIfExists)
        {
            // When the file already exists this returns without acting, whatever
            // deleteDatabaseIfExists says.
            if (IsDBExists()) { return; }

            if (string.IsNullOrEmpty(_dbPath))
            {
                // Raised when no path was set, since Path.GetDirectoryName and CreateFile cannot
                // work without one.
                throw new NullReferenceException("Path to database generated not properly");
            }

            // Creates any missing parent folders first so that CreateFile does not fail on a new
            // path.
            Directory.CreateDirectory(Path.GetDirectoryName(_dbPath));
            SQLiteConnection.CreateFile(_dbPath);
        }
        /// <summary>
        /// Return name with quotes to be used inside sql queries.
        /// </summary>
        /// <param name="name">Plain names of table or column.</param>
        /// <returns> Name with quotes that can be used in sql query.</returns>
        public string DecorateNameForSqlQuery(string name)
        {
            if (string.IsNullOrEmpty(name)) { return null; }

            // Brackets let names with spaces or reserved words work, but a name that itself
            // contains ']' would break the query.
            return string.Format("[{0}]", name);
        }

        /// <summary>
        /// Return true if table/view exists.
        /// </summary>
        /// <param name="tableName">Table/view name to check existance.</param>
        /// <returns> True if table/view exists.</returns>
        public bool TableOrViewExists(string tableName, bool isTable)
        {
            if (connection == null) { return false; }
            List<string> tableOrViewNames = GetTableOrViewNames(isTable);
            if (tableOrViewNames == null) { return false; }
            // The lookup is case-sensitive, while SQLite matches table names without regard to
            // case.
            return tableOrViewNames.Contains(tableName);

        }

        /// <summary>
        /// Executes "selectStatement" query on database and returns result in a DataTable.
        /// </summary>
        /// <param name="selectStatement">Sql select query.</param>
        /// <returns> Results in a DataTable.</returns>
        public DataTable GetData(string selectStatement)
        {
            // The whole result is loaded into memory before returning, so the reader is closed
            // when this method ends.
            if (connection == null || string.IsNullOrEmpty(selectStatement)) { return null; }
            using (DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = selectStatement;
                cmd.Prepare();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    reader.Close();
                    return dt;
                }
            }
        }

        /// <summary>
        /// Returns data table with table information.
        /// </summary>
        /// <param name="tableName">Table for which table info is required.</param>
        /// <returns> DataTable containing table info.</returns>
        public DataTable GetTableInfo(string tableName)
        {
            if (connection == null || string.IsNullOrEmpty(tableName)) { return null; }
            // The result has one row per column, with "name" and "type" fields;
            // GetTableFromDatabase reads both.
            string infoQuery = string.Format("PRAGMA table_info({0})", DecorateNameForSqlQuery(tableName));
            return GetData(infoQuery);
        }

        /// <summary>
        /// Returns a list of names of all tables/views inside the currently connected databse.
        /// </summary>
        /// <returns> List of names of tables inside database.</returns>
        public List<string> GetTableOrViewNames(bool tables)
        {
            if (connection == null) { return null; }
            string type = tables ? "table" : "view";
            // The type value comes only from two fixed strings, so formatting it straight into the
            // query is limited to "table" or "view".
            string tableSchemaStatement = string.Format("SELECT name FROM sqlite_master WHERE type='{0}' ORDER BY name;", type);
            DataTable tableSchema = GetData(tableSchemaStatement);
            List<string> tableNames = new List<string>();
            foreach (DataRow dr in tableSchema.Rows)
            {
                tableNames.Add((string)dr[0]);
            }
            return tableNames;

        }
        /// <summary>
        /// Drops table only if it already exists in the database.
        /// </summary>
        /// <param name="tableName">table to be dropped if exists.</param>
        public void DropTableIfExists(string tableName)
        {
            // The connection is not checked here; a null connection would make ExecuteNonQuery
            // throw.
            if (string.IsNullOrEmpty(tableName)) { return; }

            string dropQ = GetSqlDropStatement(tableName);
            SQLiteCommand dropCmd = new SQLiteCommand();
            dropCmd.Connection = connection;
            dropCmd.CommandText = dropQ;
            dropCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Only inserts datatable into an existing table at database.
        /// </summary>
        /// <param name="dt">Table to be inserted into database.</param>
        /// <param name="insertStatement">Insert query.</param>
        /// <param name="parameters">Parameters of the table in correct order with "@".</param>
        public void InsertTable(DataTable dt, string insertStatement, List<string> parameters)
        {
            // All rows go in together or none do, because the commands run inside one transaction.
            ExecuteNonQueryTransaction(InsertTableCommands(dt, insertStatement, parameters));
        }
        /// <summary>
        /// Not implemented.
        /// </summary>
        public void CreateAndInsertTable(DataTable dt, bool overwriteExisting)
        {

        }

        /// <summary>
        /// Generates command for table insertion.
        /// </summary>
        /// <param name="dt">Table to be inserted into database.</param>
        /// <param name="insertStatement">Insert query.</param>
        /// <param name="parameters">Parameters of the table in correct order with "@".</param>
        /// <returns> List of commands to insert dt into database.</returns>
        public List<DbCommand> InsertTableCommands(DataTable dt, string insertStatement, List<string> parameters)
        {
            List<DbCommand> commands = new List<DbCommand>();
            foreach (DataRow dr in dt.Rows)
            {
                SQLiteCommand cmd = new SQLiteCommand();
                cmd.CommandText = insertStatement;
                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    object data;
                    // Only char columns are converted, since SQLite has no char type; other values
                    // are passed unchanged to the parameter.
                    if (dt.Columns[k].DataType == typeof(char))
                    {
                        data = SqliteAffinityHandler.PrepareDataForSqlite(dr[k]);
                    }
                    else
                    {
                        data = dr[k];
                    }
                    // parameters must contain at least one name per column of dt, listed in column
                    // order.
                    cmd.Parameters.AddWithValue(parameters[k], data);
                }
                // The commands use this helper's connection; ExecuteNonQueryTransaction attaches it
                // again before running them.
                cmd.Connection = connection;
                cmd.Prepare();
                commands.Add(cmd);
            }
            return commands;
        }

        /// <summary>
        /// Generates commands to create and insert a table.
        /// </summary>
        /// <param name="dt">Table to be inserted into database.</param>
        /// <param name="overwriteExisting">If dt already exists in database should it be overwritten.</param>
        /// <returns> List of commands to create and insert the tale.</returns>
        public List<DbCommand> CreateAndInsertTableCommands(DataTable dt, long? autoIncrementSeed, bool clusteredPrimaryKey, bool ignorePrimaryKeys, bool overwriteExisting)
        {
            // Checked before anything else so that no partial command list is returned.
            if (string.IsNullOrEmpty(dt.TableName)) { throw new Exception("Table has no name."); }
            if (dt.Columns.Count == 0) { throw new Exception("Table is empty."); }
            // Existence is checked when the commands are built, not when they run, so a table
            // created in between is not dropped.
            bool tableExists = TableOrViewExists(dt.TableName, true);

            if (tableExists && !overwriteExisting)
            {
                throw new Exception(string.Format("Table {0} already exists in the database.", dt.TableName));
            }

            List<DbCommand> commands = new List<DbCommand>();

            // The drop has to come before the create, or the create fails because the table
            // already exists.
            if (tableExists)
            {
                string dropStatement = GetSqlDropStatement(dt.TableName);
                commands.Add(new SQLiteCommand(dropStatement));
            }

            string createStatement = GetSqlCreateStatement(dt);
            commands.Add(new SQLiteCommand(createStatement));

            StringBuilder insertQ = new StringBuilder();
            List<string> parameters = new List<string>();
            insertQ.Append(string.Format("INSERT INTO {0} (", DecorateNameForSqlQuery(dt.TableName)));
            int colCount = dt.Columns.Count;
            for (int k = 0; k < colCount; k++)
            {
                string colName = DecorateNameForSqlQuery(dt.Columns[k].ColumnName);
                if (k != colCount - 1)
                {
                    insertQ.Append(string.Format("{0}, ", colName));
                }
                else
                {
                    insertQ.Append(string.Format("{0}) VALUES (", colName));
                }

                // Parameters are numbered by column position: three columns give @p0, @p1, @p2.
                parameters.Add(string.Format("@p{0}", k));
            }

            for (int k = 0; k < colCount; k++)
            {
                if (k != colCount - 1)
                {
                    insertQ.Append(string.Format("{0}, ", parameters[k]));
                }
                else
                {
                    insertQ.Append(string.Format("{0});", parameters[k]));
                }
            }
            string insertStatement = insertQ.ToString();
            // The order in the list is drop, create, then one insert per row, and
            // ExecuteNonQueryTransaction keeps that order.
            commands.AddRange(InsertTableCommands(dt, insertStatement, parameters));

            return commands;

        }

        /// <summary>
        /// Returns the contents of a table in the database with restored column types.
        /// </summary>
        /// <param name="tableName">Table to be read from the database.</param>
        /// <returns> DataTable with the table data, or null if tableName is not found at database.</returns>
        public DataTable GetTableFromDatabase(string tableName)
        {
            if (!TableOrViewExists(tableName, true)) { return null; }
            string selectStatement = string.Format("SELECT * FROM {0}", DecorateNameForSqlQuery(tableName));
            DataTable dt = GetData(selectStatement);

            foreach (DataRow tableInfo in GetTableInfo(tableName).Rows)
            {
                // Maps the declared SQLite column type back to a .NET type, because the reader may
                // return a different type than the one stored.
                Type desiredType = SqliteAffinityHandler.GetBuiltInDataType(tableInfo["type"] as string);
                string colName = tableInfo["name"] as string;

                // Looks up the column by the name reported by the table info, so the select must
                // return columns under the same names.
                Type actualType = dt.Columns[colName].DataType;
                //lets assume that all possibilities for sqlite will be strings at first
                if (!actualType.Equals(desiredType) && SqliteAffinityHandler.CanRestoreDataFromSqlite(actualType, desiredType))
                {
                    // Only columns that SqliteAffinityHandler can convert are replaced; any others
                    // keep the type the reader gave them.
                    ReplaceColumnDataType(dt, colName, desiredType);
                }
            }

            return dt;
        }
        /// <summary>
        /// Executes a command at database.
        /// </summary>
        /// <param name="commands">List of commands to be executed one by one in a transaction.</param>
        public void ExecuteNonQueryTransaction(List<DbCommand> commands)
        {
            if (commands == null || commands.Count == 0) { return; }
            SQLiteTransaction t = connection.BeginTransaction();

            try
            {
                // Every item must be an SQLiteCommand, or the cast in the foreach throws before
                // the transaction is finished.
                foreach (SQLiteCommand command in commands)
                {
                    command.Transaction = t;
                    command.Connection = connection;
                    command.ExecuteNonQuery();
                }
                t.Commit();
            }
            catch (Exception)
            {
                // When any command fails, the rollback undoes the earlier commands in the list
                // before the error is passed on.
                t.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Executes an sql query on the database to find out and return the unique columns of this table.
        /// </summary>
        /// <returns> DataTable containig column indexes and their data of the table.</returns>

        public DataTable GetUniques(string tablename)
        {
            DataTable dt = new DataTable();
            // Runs on a separate connection built from the same connection string, so the main
            // connection's state is not involved.
            using (SQLiteConnection uniqueConnection = new SQLiteConnection(connection.ConnectionString))
            {
                uniqueConnection.Open();
                // Matches on the text of the index definition, so indexes created automatically
                // with no SQL text are not found.
                string indexQuery = "SELECT * FROM sqlite_master WHERE type = 'index' AND tbl_name = @tableName AND sql LIKE '%UNIQUE%'";
                SQLiteCommand cmd = new SQLiteCommand();
                cmd.Connection = uniqueConnection;
                cmd.CommandText = indexQuery;
                cmd.Parameters.AddWithValue("@tableName", tablename);
                DataTable indexes = new DataTable();
                indexes.Load(cmd.ExecuteReader());
                // Only the first unique index that matches is described; if there are none, an
                // empty table named "IndexColumns" is returned.
                if (indexes.Rows.Count > 0)
                {
                    cmd.Parameters.Clear();
                    cmd.CommandText = string.Format("PRAGMA index_info([{0}])", indexes.Rows[0]["name"]);
                    dt.Load(cmd.ExecuteReader());
                }
                dt.TableName = "IndexColumns";
            }
            return dt;
        }

        /// <summary>
        /// Closes the connection to the currently connected database.
        /// </summary>
        public void CloseConnection()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }

        public System.Data.DataTable GetSchema(string schemaName)
        {
            return connection.GetSchema(schemaName);
        }
        #endregion


    }
}
