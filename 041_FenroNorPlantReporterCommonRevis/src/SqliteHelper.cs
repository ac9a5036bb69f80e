/*
 * Stores ADO.NET DataTables in one SQLite database file and reads them back with their .NET column
 * types restored. Every method shares one SQLiteConnection and its file path, and EnsureConnection
 * reopens the connection from that path whenever it is closed or disposed, so further calls still
 * work after CloseConnection. Writing happens in two steps: the methods ending in Commands only
 * build lists of DbCommand objects, and ExecuteNonQueryTransaction runs such a list inside one
 * transaction, reusing one prepared statement for each run of identical parameterised commands.
 * Column types are written as declared type names from SqliteAffinityHandler and mapped back to
 * .NET types on read by CorrectDataTableTypes.
 */
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;
using System.IO;
using System.Text;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class SqliteHelper : IDataHelper
    {
        #region Attributes

        /// <summary>
        /// Used by every query. EnsureConnection replaces it when it is null or not open, and
        /// CloseConnection sets it to null.
        /// </summary>
        private SQLiteConnection _connection;
        /// <summary>
        /// The undecorated path last passed to OpenSqliteConnection. It is used to reopen the
        /// connection and by IsDBExists.
        /// </summary>
        private string _dbPath;

        #endregion // Attributes

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion // Properties

        #region Constructors

        public SqliteHelper(string dbPath)
        {
            // The connection opens at once, so a path that cannot be opened throws from the
            // constructor. OpenSqliteConnection also records dbPath in _dbPath.
            _connection = OpenSqliteConnection(dbPath);
        }

        #endregion // Constructors

        #region Private methods

        /// <summary>
        /// Builds one column clause for CREATE TABLE or ALTER TABLE ADD COLUMN. Example: a
        /// non-nullable string column "Tag No" with MaxLength 40 gives "[Tag No] TEXT_String (40)
        /// NOT NULL". The declared type name comes from SqliteAffinityHandler so that
        /// CorrectDataTableTypes can map it back later. A .NET type missing from that map gives an
        /// empty type name.
        /// </summary>
        private string GenerateDbColumnDefinition(DataColumn column)
        {
            var columnName = DecorateNameForSqlQuery(column.ColumnName); // Decorate column name to handle special symbols
            var columnType = SqliteAffinityHandler.GetSqliteTypeName(column.DataType);
            var result = columnName + " " + columnType;

            // Add optional modifiers
            int maxLength = column.MaxLength;
            // DataColumn.MaxLength is -1 unless it is set, so the length suffix appears only for
            // columns with an explicit limit.
            if (maxLength > 0)
                result += string.Format(" ({0})", maxLength);
            if (!column.AllowDBNull)
                result += " NOT NULL";

            return result;
        }

        /// <summary>
        /// Returns null for a null table or one with no columns. For table Parts with columns Id
        /// (int) and Tag (string) the result is "CREATE TABLE [Parts] ([Id] INTEGER, [Tag]
        /// TEXT_String);".
        /// </summary>
        private string GetSqlCreateStatement(DataTable dt)
        {
            if (dt == null || dt.Columns.Count == 0)
                return null;
            
            var sb = new StringBuilder();
            sb.Append("CREATE TABLE " + DecorateNameForSqlQuery(dt.TableName) + " (");

            int columnCount = dt.Columns.Count;
            for (int i = 0; i < columnCount; i++)
            {
                string columnDef = GenerateDbColumnDefinition(dt.Columns[i]);

                // The last column closes the parenthesis and ends the statement instead of adding
                // a separator.
                if (i < columnCount - 1)
                    sb.Append(columnDef + ", ");
                else 
                    sb.Append(columnDef + ");");
            }

            return sb.ToString();
        }

        /// <summary>
        /// IF EXISTS turns a drop of a missing table into a no-op instead of an error.
        /// </summary>
        private string GetSqlDropStatement(string tableName) =>
            "DROP TABLE IF EXISTS " + DecorateNameForSqlQuery(tableName);

        #endregion // Private methods

        #region Public methods

        /// <summary>
        /// Public and callable on its own, but it overwrites _dbPath. Later reconnects and
        /// IsDBExists therefore follow the most recent path, even though this method does not store
        /// the returned connection in _connection.
        /// </summary>
        public SQLiteConnection OpenSqliteConnection(string databasePath)
        {
            // DataSource takes the path as given. A path that starts with two backslashes gets one
            // more prepended, so \\server\folder\file.sqlite becomes \\\server\folder\file.sqlite,
            // while _dbPath keeps the original form.
            var builder = new SQLiteConnectionStringBuilder
            {
                DataSource = databasePath,
                Version = 3
            };

            // Support of shared path, ex. \\server\folder\file.sqlite 
            if (databasePath.StartsWith(@"\\", StringComparison.Ordinal))
                builder.DataSource = @"\" + databasePath;

            SQLiteConnection sqliteConnection = new SQLiteConnection
            {
                ConnectionString = builder.ToString()
            };

            sqliteConnection.Open();
            // The path is stored only after Open succeeds, so a failed open leaves the previous
            // path in place.
            _dbPath = databasePath;

            return sqliteConnection;
        }

        private void EnsureConnection()
        {
            // Called at the start of the query and execution methods. A connection that was
            // closed, broken or cleared by CloseConnection is reopened from _dbPath.
            if (_connection == null || _connection.State != ConnectionState.Open)
                _connection = OpenSqliteConnection(_dbPath);
        }

        /// <summary>
        /// Checks the original, undecorated path on disk without opening the file.
        /// </summary>
        public bool IsDBExists() => File.Exists(_dbPath);

        /// <summary>
        /// Creates the file only when it is missing, so this overload never replaces an existing
        /// database.
        /// </summary>
        public void CreateDataBase()
        {
            if (IsDBExists())
                return;
            
            CreateDataBase(_dbPath);
        }

        /// <summary>
        /// Create database file and all necessary directories if they does not exist
        /// </summary>
        public static void CreateDataBase(string dbPath)
        {
            // Throws for a null or empty path. Otherwise it first creates any missing parent
            // folders, so the database file can be created in a folder that does not exist yet.
            if (String.IsNullOrEmpty(dbPath))
                throw new NullReferenceException("Path to database generated not properly");

            Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
            SQLiteConnection.CreateFile(dbPath);
        }

        /// <summary>
        /// Wraps a table or column name in square brackets so that names containing spaces or SQL
        /// keywords work in statements. For example, Tag No becomes [Tag No]. Null or empty input
        /// returns null.
        /// </summary>
        public string DecorateNameForSqlQuery(string name)
        {
            if (String.IsNullOrEmpty(name))
                return null;

            return "[" + name + "]";
        }

        /// <summary>
        /// isTable chooses between tables and views in sqlite_master. The name is matched with
        /// List.Contains, an exact, case-sensitive comparison.
        /// </summary>
        public bool TableOrViewExists(string tableName, bool isTable)
        {
            EnsureConnection();
            
            if (_connection == null) return false;

            var tables = GetTableOrViewNames(isTable);

            // A null list, which only occurs without a connection, counts as not existing.
            return tables?.Contains(tableName) ?? false;
        }

        /// <summary>
        /// Returns false when the table is missing. Otherwise it loads the whole table, rows
        /// included, through GetTableFromDatabase only to inspect its columns.
        /// </summary>
        public bool ColumnExists(string tableName, string columnName, bool isTable = true)
        {
            EnsureConnection();
            
            if (_connection == null) return false;

            if (!TableOrViewExists(tableName, isTable))
                return false;

            var dt = GetTableFromDatabase(tableName);
            return dt.Columns.Contains(columnName);
        }

        /// <summary>
        /// Runs any SQL that returns rows and loads the full result into memory. DataTable.Load
        /// infers column types from the reader, so SQLite integers arrive as Int64 and text arrives
        /// as String; GetTableFromDatabase corrects these types afterwards. An empty statement
        /// returns null.
        /// </summary>
        public DataTable GetData(string selectStatement)
        {
            EnsureConnection();
            
            if (_connection == null || String.IsNullOrEmpty(selectStatement)) 
                return null;

            using (var command = _connection.CreateCommand())
            {
                command.CommandText = selectStatement;
                command.Prepare();

                using (var reader = command.ExecuteReader())
                {
                    var dataTable = new DataTable();
                    dataTable.Load(reader);
                    reader.Close();

                    return dataTable;
                }
            }
        }

        public DataTable GetTableInfo(string tableName)
        {
            EnsureConnection();
            
            if (_connection == null || String.IsNullOrEmpty(tableName))
                return null;

            var query = "PRAGMA table_info(" + DecorateNameForSqlQuery(tableName) + ")";
            return GetData(query); // Columns: cid,name,type,notnull,dflt_value,pk
        }

        /// <summary>
        /// Returns every table or view name in name order. The type literal in the query is chosen
        /// from the flag and never built from caller text.
        /// </summary>
        public List<string> GetTableOrViewNames(bool tables)
        {
            EnsureConnection();
            
            if (_connection == null) return null;

            string tableOrView = tables ? "table" : "view";
            string query = "SELECT name FROM sqlite_master WHERE type='" + tableOrView + "' ORDER BY name;";

            var dt = GetData(query);
            var result = new List<string>();

            // row[0] is the only column the query selects, the name.
            foreach (DataRow row in dt.Rows)
                result.Add((string)row[0]);

            return result;
        }

        /// <summary>
        /// Drops specified table if it exists
        /// </summary>
        public void DropTableIfExists(string tableName)
        {
            // Runs at once on the shared connection, outside any transaction, unlike the methods
            // that build command lists. An empty name does nothing.
            EnsureConnection();
            
            if (String.IsNullOrEmpty(tableName)) return;
            
            var dropCommand = GetSqlDropStatement(tableName);

            var command = new SQLiteCommand
            {
                Connection = _connection,
                CommandText = dropCommand
            };

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts provided data into existing table
        /// </summary>
        public void InsertTable(DataTable dt, string insertStatement, List<string> parameters)
        {
            // The parameter names must follow the column order of dt. Each row becomes one
            // command, and because the list runs in one transaction, either all rows are inserted
            // or none.
            ExecuteNonQueryTransaction(InsertTableCommands(dt, insertStatement, parameters));
        }

        /// <summary>
        /// The drop, create and insert commands are all built first and then run together, so a
        /// failure during an insert also undoes the drop and the create.
        /// </summary>
        public void CreateAndInsertTable(DataTable dt, bool overwriteExisting)
        {
            ExecuteNonQueryTransaction(CreateAndInsertTableCommands(dt, overwriteExisting));
        }

        public void AddColumnToTable(DataTable dt, DataColumn column)
        {
            // Throws if the column already exists. Otherwise one ALTER TABLE ADD COLUMN runs in
            // its own transaction.
            ExecuteNonQueryTransaction(AddColumnToTableCommands(dt, column));
        }

        /// <summary>
        /// Drops a column. SQLite before 3.35 has no DROP COLUMN, so the table is rebuilt without
        /// it: copied into a new table, the old one dropped and the new one renamed, in one
        /// transaction. A column that does not exist leaves the table untouched.
        /// </summary>
        public void DeleteColumnFromTable(DataTable dt, DataColumn column)
        {
            // Only dt's name and column count are checked. The schema itself is read from the
            // database below.
            if (String.IsNullOrEmpty(dt.TableName))
                throw new Exception("Table has no name.");

            if (dt.Columns.Count == 0)
                throw new Exception("Table is empty.");

            // Reads the stored schema instead of using dt, so the rebuilt table keeps the declared
            // types that are already stored. An unknown table gives no rows and the method returns
            // without changes.
            var info = GetTableInfo(dt.TableName);
            if (info == null || info.Rows.Count == 0)
                return;

            var definitions = new List<string>();
            var names = new List<string>();
            bool found = false;
            foreach (DataRow row in info.Rows)
            {
                string name = (string)row["name"];
                if (name == column.ColumnName)
                {
                    found = true;
                    continue;
                }

                string definition = DecorateNameForSqlQuery(name) + " " + row["type"];
                // notnull is 1 for NOT NULL columns and 0 otherwise. Convert.ToInt64 accepts it
                // whatever integer type the reader produced.
                if (Convert.ToInt64(row["notnull"]) != 0)
                    definition += " NOT NULL";
                definitions.Add(definition);
                names.Add(DecorateNameForSqlQuery(name));
            }

            // If no column name matches exactly (case-sensitive), the table is left as it is.
            if (!found)
                return;

            var tableName = DecorateNameForSqlQuery(dt.TableName);
            // The temporary name appends a GUID formatted as 32 hex digits without hyphens to the
            // table name, so it does not collide with an existing table in practice.
            var newTableName = DecorateNameForSqlQuery(dt.TableName + "_" + Guid.NewGuid().ToString("N"));
            var columnList = string.Join(", ", names);
            // The order matters: create the copy, copy the kept columns into it, drop the
            // original, then rename the copy to the original name. All four run in one
            // transaction, so a failure partway through leaves the original table intact.
            ExecuteNonQueryTransaction(new List<DbCommand>
            {
                new SQLiteCommand("CREATE TABLE " + newTableName + " (" + string.Join(", ", definitions) + ");"),
                new SQLiteCommand("INSERT INTO " + newTableName + " (" + columnList + ") SELECT " + columnList + " FROM " + tableName + ";"),
                new SQLiteCommand(GetSqlDropStatement(dt.TableName)),
                new SQLiteCommand("ALTER TABLE " + newTableName + " RENAME TO " + tableName + ";")
            });
        }

        /// <summary>
        /// Runs one statement in its own transaction. A missing connection or an empty statement
        /// does nothing.
        /// </summary>
        public void ExecuteSql(string sqgStatement)
        {
            EnsureConnection();
            
            var commands = new List<DbCommand>();
            if (_connection == null || String.IsNullOrEmpty(sqgStatement))
                return;

            var insertCommand = new SQLiteCommand
            {
                CommandText = sqgStatement
            };

            commands.Add(insertCommand);

            ExecuteNonQueryTransaction(commands);
        }

        public void ExecuteSql(DataTable dt, string sqlStatement, List<string> parameters)
        {
            // No progress callback is passed here, and all row commands run as one transaction.
            ExecuteNonQueryTransaction(ExecuteSqlCommands(dt, sqlStatement, parameters, null));
        }

        /// <summary>
        /// Builds one SQLite command per DataTable row.
        /// </summary>
        public List<DbCommand> ExecuteSqlCommands(DataTable dt, string sqlStatement, List<string> parameters, Action<int> rowProgress = null)
        {
            // Only builds the commands and does not run them. Values are bound by column index, so
            // parameters[k] names the value of column k. The list needs at least one entry per
            // column, in the order that BuildInsertStatement produces.
            EnsureConnection();
            
            var commands = new List<DbCommand>();
            int rowsInBatch = 0;

            foreach (DataRow fromTableRow in dt.Rows)
            {
                SQLiteCommand newCommand = new SQLiteCommand
                {
                    Connection = _connection,
                    CommandText = sqlStatement,
                };

                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    // Char values become their integer code, for example 'A' becomes 65, to match
                    // the INT_ declared type of char columns. All other values are bound as they
                    // are.
                    object data;

                    // Sqlite doesn't support some data types (ex. char is treated as integer)
                    if (dt.Columns[k].DataType == typeof(char))
                        data = SqliteAffinityHandler.PrepareDataForSqlite(fromTableRow[k]);
                    else
                        data = fromTableRow[k];

                    newCommand.Parameters.AddWithValue(parameters[k], data);
                }

                commands.Add(newCommand);

                // The callback reports rows in chunks of 1000 and then the remainder. For 2500
                // rows it receives 1000, 1000 and 500. The counter only advances when a callback
                // was given.
                if (rowProgress != null && ++rowsInBatch >= 1000)
                {
                    rowProgress(rowsInBatch);
                    rowsInBatch = 0;
                }
            }

            if (rowProgress != null && rowsInBatch > 0)
                rowProgress(rowsInBatch);

            return commands;
        }

        /// <summary>
        /// Passes straight through to ExecuteSqlCommands for INSERT statements.
        /// </summary>
        public List<DbCommand> InsertTableCommands(DataTable dt, string insertStatement, List<string> parameters, Action<int> rowProgress = null)
        {
            return ExecuteSqlCommands(dt, insertStatement, parameters, rowProgress);
        }

        /// <summary>
        /// Builds the commands but does not run them. The existence check runs now, so the list
        /// matches the schema at build time. Throws when the table exists and overwriteExisting is
        /// false.
        /// </summary>
        public List<DbCommand> CreateAndInsertTableCommands(DataTable dt, bool overwriteExisting, Action<int> rowProgress = null)
        {
            if (String.IsNullOrEmpty(dt.TableName))
                throw new Exception("Table has no name.");
            
            if (dt.Columns.Count == 0)
                throw new Exception("Table is empty.");

            bool tableExists = TableOrViewExists(dt.TableName, true);
            
            if (tableExists && !overwriteExisting)
                throw new Exception("Table " + dt.TableName + " already exists in the database.");

            var commands = new List<DbCommand>();

            // The list holds DROP (only if the table existed), then CREATE, then one INSERT per
            // row, and ExecuteNonQueryTransaction runs them in that order.
            if (tableExists) // Drop table if exists
            {
                var dropCommand = GetSqlDropStatement(dt.TableName);
                commands.Add(new SQLiteCommand(dropCommand));
            }

            // Create command
            var createStatement = GetSqlCreateStatement(dt);
            commands.Add(new SQLiteCommand(createStatement));

            // Insert commands
            var insertStatement = BuildInsertStatement(dt, out var parameters);
            // The names @p0 to @pN-1 from BuildInsertStatement are passed on so that every row
            // command binds the same names.
            var insertCommands = InsertTableCommands(dt, insertStatement, parameters, rowProgress);
            commands.AddRange(insertCommands);

            return commands;
        }

        /// <summary>
        /// Appends rows to an existing table after first adding any new columns. A missing table is
        /// handed to CreateAndInsertTableCommands without overwrite.
        /// </summary>
        public List<DbCommand> AppendTableCommands(DataTable dt, Action<int> rowProgress = null)
        {
            if (String.IsNullOrEmpty(dt.TableName))
                throw new Exception("Table has no name.");

            if (dt.Columns.Count == 0)
                throw new Exception("Table is empty.");

            // If the table doesn't exist at all, just create it fresh
            if (!TableOrViewExists(dt.TableName, true))
                return CreateAndInsertTableCommands(dt, false, rowProgress);

            var commands = new List<DbCommand>();

            // Detect columns absent in the existing table and add them via ALTER TABLE
            var existingColumnNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // LIMIT 0 returns the stored column set without reading any rows. The set compares
            // names ignoring case, as SQLite does for column names.
            var pragmaRows = GetData("SELECT * FROM " + DecorateNameForSqlQuery(dt.TableName) + " LIMIT 0");
            if (pragmaRows != null)
                foreach (DataColumn c in pragmaRows.Columns)
                    existingColumnNames.Add(c.ColumnName);

            var tableName = DecorateNameForSqlQuery(dt.TableName);
            foreach (DataColumn col in dt.Columns)
            {
                // Columns that exist in the database but not in dt are left alone and receive NULL
                // in the appended rows.
                if (!existingColumnNames.Contains(col.ColumnName))
                    commands.Add(new SQLiteCommand("ALTER TABLE " + tableName + " ADD COLUMN " + GenerateDbColumnDefinition(col)));
            }

            var insertStatement = BuildInsertStatement(dt, out var parameters);
            commands.AddRange(InsertTableCommands(dt, insertStatement, parameters, rowProgress));

            return commands;
        }

        /// <summary>
        /// Atomically appends revision data: INSERT rows into the Record table and create/extend
        /// each snapshot table, all within a single SQLite transaction so readers never see a state
        /// where the Record exists but its snapshots are missing.
        /// </summary>
        public void AppendRevisionTransaction(List<DbCommand> recordCommands, IList<DataTable> snapshotTables, Action<int> rowProgress = null)
        {
            // Record commands come first, followed by each snapshot table's ALTER and INSERT
            // commands; null tables and tables without columns are skipped. The schema checks in
            // AppendTableCommands run while the list is built, before anything executes.
            var commands = new List<DbCommand>();

            if (recordCommands != null)
                commands.AddRange(recordCommands);

            if (snapshotTables != null)
                foreach (var dt in snapshotTables)
                {
                    if (dt != null && dt.Columns.Count > 0)
                        commands.AddRange(AppendTableCommands(dt, rowProgress));
                }

            // Single transaction: both INSERT and snapshot CREATE/INSERT commit or roll back together
            ExecuteNonQueryTransaction(commands);
        }

        private string BuildInsertStatement(DataTable dt, out List<string> parameters)
        {
            var sb = new StringBuilder();
            parameters = new List<string>();

            sb.Append("INSERT INTO " + DecorateNameForSqlQuery(dt.TableName) + " (");

            int total = dt.Columns.Count;
            for (int i = 0; i < total; i++)
            {
                string name = DecorateNameForSqlQuery(dt.Columns[i].ColumnName);

                if (i != total - 1)
                    sb.Append(name + ", ");
                else
                    sb.Append(name + ") VALUES (");

                parameters.Add(String.Format("@p{0}", i));
            }

            for (int i = 0; i < total; i++)
            {
                if (i != total - 1)
                    sb.Append(parameters[i] + ", ");
                else
                    sb.Append(parameters[i] + ");");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Checks that the column is new, then builds a single ALTER TABLE ADD COLUMN command. dt
        /// supplies only the table name here.
        /// </summary>
        public List<DbCommand> AddColumnToTableCommands(DataTable dt, DataColumn column)
        {
            if (String.IsNullOrEmpty(dt.TableName))
                throw new Exception("Table has no name.");
            
            if (dt.Columns.Count == 0)
                throw new Exception("Table is empty.");

            if (ColumnExists(dt.TableName, column.ColumnName))
                throw new Exception("Column " + column.ColumnName + " already exists in table " + dt.TableName + ".");

            // SQLite supports very limited "ALTER TABLE" command
            // Only adding columns and renaming table is possible
            // See: https://www.sqlite.org/lang_altertable.html

            var commands = new List<DbCommand>();
            var tableName = DecorateNameForSqlQuery(dt.TableName);

            var commandText = new StringBuilder();
            commandText.Append("ALTER TABLE " + tableName + " ADD COLUMN " + GenerateDbColumnDefinition(column));
            var addCommand = commandText.ToString();

            var newCommand = new SQLiteCommand
            {
                Connection = _connection,
                CommandText = addCommand
            };

            commands.Add(newCommand);

            return commands;
        }

        /// <summary>
        /// Gets the data from particular table from database and returns them as DataTable.
        /// </summary>
        /// <param name="tableName">The name of the table that should be retrieved from the database.</param>
        /// <returns><c>DataTable</c> containing the data from the database, or <c>null</c> if such table doesn't exist.</returns>
        public DataTable GetTableFromDatabase(string tableName)
        {
            // Only tables are accepted; a view name returns null. The rows pass through
            // CorrectDataTableTypes so that declared types such as INT_Boolean come back as bool
            // instead of Int64.
            if (!TableOrViewExists(tableName, true))
                return null;

            string query = "SELECT * FROM " + DecorateNameForSqlQuery(tableName);
            var dt = GetData(query);

            return CorrectDataTableTypes(dt, tableName);
        }

        public DataTable CorrectDataTableTypes(DataTable dt, string sourceTableName)
        {
            if (dt == null)
                return null;
            var infoData = GetTableInfo(sourceTableName);
            if (infoData == null)
                return dt;

            var typeOverrides = new Dictionary<string, Type>(StringComparer.Ordinal);

            foreach (DataRow column in infoData.Rows)
            {
                string columnName = column["name"] as string;
                if (String.IsNullOrEmpty(columnName)) continue;
                if (!dt.Columns.Contains(columnName)) continue;

                Type actualType = SqliteAffinityHandler.GetBuiltInDataType(column["type"] as string);
                Type returnedType = dt.Columns[columnName].DataType;

                if (returnedType == actualType || !SqliteAffinityHandler.CanRestoreDataFromSqlite(returnedType, actualType))
                    continue;

                // Sqlite does not support bool, byte, char, decimal, short, int, sbyte, TimeSpan, ushort, uint and ulong 
                // We should restore these types manually
                typeOverrides[columnName] = actualType;
            }

            // When nothing needs converting, the same instance is returned; otherwise the method
            // returns a new table.
            if (typeOverrides.Count == 0)
                return dt;

            // Rebuild the table with corrected types as a fresh detached table and transfer the rows.
            var converted = new DataTable(dt.TableName) { Locale = dt.Locale };
            // A new table is built because a DataColumn's DataType cannot be changed once the
            // column holds data. Only names, captions and types are copied, and every column
            // allows nulls.
            foreach (DataColumn column in dt.Columns)
            {
                Type newType = typeOverrides.TryGetValue(column.ColumnName, out var overridden) ? overridden : column.DataType;
                converted.Columns.Add(new DataColumn(column.ColumnName, newType)
                {
                    Caption = column.Caption,
                    AllowDBNull = true
                });
            }

            int columnCount = dt.Columns.Count;
            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are added. EndLoadData sits in finally so it runs even if a conversion throws.
            converted.BeginLoadData();
            try
            {
                foreach (DataRow source in dt.Rows)
                {
                    var values = new object[columnCount];
                    for (int i = 0; i < columnCount; i++)
                    {
                        object raw = source[i];
                        // Converts value by value. For example, a TimeSpan column stored as the
                        // text "01:30:00" is parsed back, while null and DBNull pass through
                        // unchanged.
                        values[i] = typeOverrides.TryGetValue(dt.Columns[i].ColumnName, out var t)
                            ? SqliteAffinityHandler.RestoreDataFromSqlite(raw, t)
                            : raw;
                    }
                    converted.Rows.Add(values);
                }
            }
            finally
            {
                converted.EndLoadData();
            }

            return converted;
        }

        /// <summary>
        /// Runs all commands in order inside one transaction. Either everything commits, or the
        /// first exception rolls everything back, is logged with the SQL text that failed and is
        /// rethrown. A null or empty list does nothing and opens no transaction.
        /// </summary>
        public void ExecuteNonQueryTransaction(List<DbCommand> commands)
        {
            if (commands == null || commands.Count == 0)
                return;

            EnsureConnection();
            
            var transaction = _connection.BeginTransaction();
            string executedCommand = null;
            
            try
            {
                // Reuse the previously prepared SQLiteCommand when the SQL text and parameter
                // layout are the same — only update .Value on the existing parameters.
                SQLiteCommand prevPrepared = null;

                // Each element is cast to SQLiteCommand. A run of consecutive commands with the
                // same text and parameter count executes through the first command of the run,
                // whose parameter values are overwritten by index. Example: with DROP, CREATE and
                // three row INSERTs, the first INSERT is prepared and run, and the next two only
                // supply their values to it. Commands without parameters are always prepared and
                // run on their own.
                foreach (SQLiteCommand c in commands)
                {
                    executedCommand = c.CommandText;
                    if (prevPrepared != null
                        && c.Parameters.Count > 0
                        && c.Parameters.Count == prevPrepared.Parameters.Count
                        && string.Equals(c.CommandText, prevPrepared.CommandText, StringComparison.Ordinal))
                    {
                        for (int i = 0; i < prevPrepared.Parameters.Count; i++)
                            prevPrepared.Parameters[i].Value = c.Parameters[i].Value;
                        prevPrepared.ExecuteNonQuery();
                    }
                    else
                    {
                        // The commands are built without a connection or transaction, so both are
                        // attached here before Prepare.
                        c.Transaction = transaction;
                        c.Connection = _connection;
                        c.Prepare();
                        c.ExecuteNonQuery();
                        prevPrepared = c;
                    }
                }
                // Reached only after every command has succeeded.
                transaction.Commit();
            }
            catch (Exception exc)
            {
                transaction.Rollback();
                Log.Error(exc.Message + ": <" + executedCommand + ">",exc);
                throw;
            }
        }

        /// <summary>
        /// Closes and disposes the connection, then clears the field. Any later method that calls
        /// EnsureConnection reopens it from _dbPath, and a second call to this method returns at
        /// once.
        /// </summary>
        public void CloseConnection()
        {
            if (_connection == null) return;
            
            try
            {
                _connection.Close();
            }
            finally
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        #endregion // Public methods
    }
}
