/*
 * Manages one SQL Server connection for storing revision data: it builds a connection string from
 * a DataLink file, makes sure the target database exists, and creates, alters, fills and reads
 * tables in it. The constructor opens the shared connection without the link's Initial Catalog, so
 * IsDBExists or CreateDataBase must run before table work for commands to reach the target
 * database. Most schema and data changes are first built as lists of DbCommand by the *Commands
 * methods, then run by ExecuteNonQueryTransaction, which commits or rolls back the whole list.
 * AppendRevisionTransaction instead prepares DDL first, then runs record commands, DDL and
 * SqlBulkCopy in one transaction. Reads go through GetData on the same connection, outside any
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SQLite;
using FenroNor.PlantToolLogger;
using log4net;
using System.Data.SqlClient;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class MsSqlHelper : IDataHelper
    {
        /// <summary>
        /// Shared connection opened by the constructor; every command built here runs on it, and
        /// methods that check it for null return false, null or nothing instead of querying.
        /// </summary>
        SqlConnection connection;
        private readonly string _user;
        private readonly string _password;
        private readonly string _dbName;
        /// <summary>
        /// Parsed connection file; ToConnectionString reads it again each time a connection string
        /// is needed.
        /// </summary>
        private readonly DataLink _link;
        /// <summary>
        /// This flag and the next stay false when the file lacks the parameter, holds an empty
        /// value, or holds a value Convert.ToBoolean rejects.
        /// </summary>
        private readonly bool _grantPublicRole;
        private readonly bool _integratedSecurity;

        /// <summary>
        /// Resolved through LogHelper on every access; used here to record failed transactions.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        public MsSqlHelper(string connectionFile, string user, string password)
        {
            DataLink link = null;
            try
            {
                // Any failure reading the file or its Initial Catalog is swallowed, which leaves
                // link or _dbName null for the code below.
                link = DataLink.FromXmlFile(connectionFile);
                this._dbName = link.GetParameter("Initial Catalog").ToString();
                try
                {
                    // Each optional parameter has its own try block, so a bad value for one
                    // doesn't stop the other from being read.
                    object parameter = link.GetParameter("GrantPublicRole");
                    if (parameter != null && !string.IsNullOrEmpty(parameter.ToString()))
                    {
                        this._grantPublicRole = System.Convert.ToBoolean(parameter.ToString());
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    object parameter2 = link.GetParameter("Integrated Security");
                    if (parameter2 != null && !string.IsNullOrEmpty(parameter2.ToString()))
                    {
                        this._integratedSecurity = System.Convert.ToBoolean(parameter2.ToString());
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }

            // User and password must be set before ToConnectionString runs, because it appends
            // them to the string.
            this._user = user;
            this._password = password;
            this._link = link;
            this.connection = new SqlConnection();
            this.connection.ConnectionString = this.ToConnectionString(this._link);
            _ = this._integratedSecurity;
            // Initial Catalog is removed so that Open succeeds even when the target database
            // doesn't exist yet; the connection stays in the login's default database until
            // IsDBExists or CreateDataBase calls ChangeDatabase.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(this.connection.ConnectionString);
            builder.Remove("Initial Catalog");
            this.connection.ConnectionString = builder.ConnectionString;
            this.connection.Open();
        }

        /// <summary>
        /// Joins every link parameter except DatabaseEngine and GrantPublicRole as name=value;
        /// pairs, adds User ID and Password only when they are non-empty, and always ends with
        /// Encrypt=False;. Example: Data Source=srv and Initial Catalog=Rev with user u and
        /// password p give "Data Source=srv;Initial Catalog=Rev;User ID = u; Password =
        /// p;Encrypt=False;".
        /// </summary>
        public string ToConnectionString(DataLink link)
        {
            string link2 = string.Empty;
            foreach (DatabaseLinkParameter parameter in link)
            {
                if (parameter == null || parameter.name.Equals("DatabaseEngine") || parameter.name.Equals("GrantPublicRole"))
                {
                    continue;
                }
                // A null parameter value adds an empty value, as in "Name=;".
                link2 = link2 + parameter.name + "=" + parameter.value?.ToString() + ";";
            }

            if (!string.IsNullOrEmpty(this._user))
            {
                link2 = link2 + "User ID = " + this._user + ";";
            }

            if (!string.IsNullOrEmpty(this._password))
            {
                link2 = link2 + " Password = " + this._password + ";";
            }

            link2 += "Encrypt=False;";
            return link2;
        }

        /// <summary>
        /// Builds one column definition from the bracketed name and the type name
        /// MsSqlAffinityHandler returns for the column's .NET type. A positive MaxLength replaces a
        /// trailing "(max)" with that length: if the type name is nvarchar(max) and MaxLength is
        /// 50, the result is "[Name] nvarchar (50)". A MaxLength of 0 or the DataColumn default of
        /// -1 leaves the type unchanged, and AllowDBNull false appends NOT NULL.
        /// </summary>
        private string GenerateDbColumnDefinition(DataColumn column)
        {
            string?             columnName = DecorateNameForSqlQuery(column.ColumnName);
            string?             columnTypeName = MsSqlAffinityHandler.GetSqliteTypeName(column.DataType);
            string              columnDefinition = columnName + " " + columnTypeName;

            int maxLength = column.MaxLength;
            if (maxLength > 0)
            {
                if (columnDefinition.EndsWith("(max)", StringComparison.OrdinalIgnoreCase))
                {
                    columnDefinition = columnDefinition.Substring(0, columnDefinition.Length - 5);
                }

                columnDefinition += $" ({maxLength})";
            }

            if (!column.AllowDBNull)
            {
                columnDefinition += " NOT NULL";
            }

            return columnDefinition;
        }

        /// <summary>
        /// Returns null for a null table or a table without columns. Otherwise it returns one
        /// statement under the dbo schema, e.g. columns A and B give "CREATE TABLE [dbo].[T] ([A]
        /// ..., [B] ...);", where the last definition closes the parenthesis.
        /// </summary>
        private string GetSqlCreateStatement(DataTable dt)
        {
            if (dt == null || dt.Columns.Count == 0)
            {
                return null;
            }

            StringBuilder createStatement = new StringBuilder();
            createStatement.Append($"CREATE TABLE {DecorateTableNameForSqlQuery(dt.TableName)} (");

            int n = dt.Columns.Count;
            for (int i = 0; i < n; i++)
            {
                var column = dt.Columns[i];
                string definition = GenerateDbColumnDefinition(column);

                if (i < n - 1)
                {
                    createStatement.Append($"{definition}, ");
                }
                else
                {
                    createStatement.Append($"{definition});");
                }
            }

            return createStatement.ToString();
        }

        /// <summary>
        /// Builds a conditional drop. OBJECT_ID with type 'U' returns NULL for anything but a user
        /// table, and then the statement does nothing. The bracketed name goes into the string
        /// literal with single quotes doubled, so O'Hara becomes '[dbo].[O''Hara]', and goes into
        /// DROP TABLE as it is.
        /// </summary>
        private string GetSqlDropStatement(string tableName)
        {
            string decoratedName = DecorateTableNameForSqlQuery(tableName);
            return string.Format("IF OBJECT_ID('{0}', 'U') IS NOT NULL DROP TABLE {1}", decoratedName?.Replace("'", "''"), decoratedName);
        }

        /// <summary>
        /// Changes a column's type in place while keeping its name and position: values are
        /// converted into a new column, the old column is removed, and the new one takes the old
        /// name and ordinal. A null table, empty name, null type, or a name not in the table leaves
        /// the table unchanged.
        /// </summary>
        private static void ReplaceColumnDataType(DataTable dt, string columnName, Type actualType)
        {
            if (dt == null || string.IsNullOrEmpty(columnName) || actualType == null)
            {
                return;
            }

            int ordinal = dt.Columns.IndexOf(columnName);
            if (ordinal < 0)
            {
                return;
            }

            // The temporary column is named with a random number, drawn again until it matches no
            // existing column.
            var random = new Random(DateTime.Now.Millisecond);
            string newColumnName = random.Next().ToString();
            while (dt.Columns.Contains(newColumnName))
            {
                newColumnName = random.Next().ToString();
            }

            var newColumn = new DataColumn(newColumnName, actualType);
            dt.Columns.Add(newColumn);

            foreach (DataRow row in dt.Rows)
            {
                row[newColumnName] = SqliteAffinityHandler.RestoreDataFromSqlite(row[columnName], actualType);
            }

            // The old column has to be removed before the rename, or the rename would collide with
            // its name.
            dt.Columns.RemoveAt(ordinal);

            newColumn.ColumnName = columnName;
            newColumn.SetOrdinal(ordinal);
        }

        /// <summary>
        /// Opens a second, independent connection from the link, including its Initial Catalog; the
        /// caller owns it and must close it, and the shared connection is left as it is.
        /// </summary>
        public SqlConnection OpenSqliteConnection(string databasePath)
        {
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = ToConnectionString(this._link);
            connection.Open();
            return connection;
        }
        /// <summary>
        /// Looks up _dbName in sys.databases over a short-lived connection that has Initial Catalog
        /// removed, so the query works whether or not the database exists. On a match it also
        /// switches the shared connection into that database, so a true result leaves later
        /// commands pointed at it.
        /// </summary>
        public bool IsDBExists()
        {

            string query = "select * from sys.Databases where Name=@name";
            var linkIn = this.ToConnectionString(this._link);
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(linkIn);
            builder.Remove("Initial Catalog");
            var linkMaster = builder.ConnectionString;
            DataTable dt = new DataTable();
            using (var sqlconn = new SqlConnection(linkMaster))
            {
                SqlCommand cmd = new SqlCommand(query, sqlconn);
                // A null _dbName is sent as DBNull; Name=NULL matches no row, so the result is
                // false.
                cmd.Parameters.AddWithValue("@name", (object)this._dbName ?? DBNull.Value);
                sqlconn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                dt.Load(reader);

            }
;
            if (dt?.Rows.Count > 0)
            {
                this.connection.ChangeDatabase(this._dbName);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Does nothing if the database already exists, because IsDBExists has already switched the
        /// connection to it. A new database is created, the connection switches to it, and "grant
        /// control to public" is run there only when GrantPublicRole is true.
        /// </summary>
        public void CreateDataBase()
        {
            bool dbExists = this.IsDBExists();
            if (dbExists)
            {
                return;
            }
            // The name is bracketed, with any ] doubled, before it is put into the statement.
            string createDbS = "CREATE DATABASE " + this.DecorateNameForSqlQuery(this._dbName);
            var cmd = new SqlCommand()
            {
                Connection = this.connection,
                CommandText = createDbS
            };
            cmd.ExecuteNonQuery();
            this.connection.ChangeDatabase(this._dbName);
            if (this._grantPublicRole)
            {
                var cmdGrantPublic = new SqlCommand()
                {
                    Connection = this.connection,
                    CommandText = "grant control to public"
                };
                cmdGrantPublic.ExecuteNonQuery();
            }
            

        }

        /// <summary>
        /// Brackets an identifier for T-SQL and doubles any ] inside, so a]b becomes [a]]b]. Null
        /// or empty input returns null, which callers concatenate as an empty string.
        /// </summary>
        public string DecorateNameForSqlQuery(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Same escaping, but always under the dbo schema: Orders becomes [dbo].[Orders].
        /// </summary>
        public string DecorateTableNameForSqlQuery(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return "[dbo].[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Matches against the names from GetTableOrViewNames with List.Contains, so the comparison
        /// is ordinal and case-sensitive whatever the server collation.
        /// </summary>
        public bool TableOrViewExists(string tableName, bool isTable)
        {
            if (this.connection == null)
            {
                return false;
            }

            var names = GetTableOrViewNames(isTable);

            if (names == null)
            {
                return false;
            }

            return names.Contains(tableName);
        }

        /// <summary>
        /// Loads the whole table, with its rows and type correction, through GetTableFromDatabase
        /// and then checks its column names. Returns false when there is no connection or no such
        /// table.
        /// </summary>
        public bool ColumnExists(string tableName, string columnName, bool isTable = true)
        {
            if (this.connection == null)
            {
                return false;
            }

            if (!TableOrViewExists(tableName, isTable))
            {
                return false;
            }

            DataTable table = GetTableFromDatabase(tableName);

            return table.Columns.Contains(columnName);
        }

        /// <summary>
        /// Runs any statement on the shared connection and loads all rows into a new unnamed
        /// DataTable. The command has no transaction, so with SqlClient it fails while a
        /// transaction is pending on this connection. A null connection or empty statement returns
        /// null.
        /// </summary>
        public DataTable GetData(string selectStatement)
        {
            if (this.connection == null || string.IsNullOrEmpty(selectStatement))
            {
                return null;
            }
            using (var command = this.connection.CreateCommand())
            {
                command.CommandText = selectStatement;
                command.Connection = this.connection;
                using (var reader = command.ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    reader.Close();
                    return dt;
                }
            }
        }

        /// <summary>
        /// Lists the columns of a dbo table from sys.columns and sys.types as cid, name, type,
        /// notnull, dflt_value and pk. The index joins are outer joins, so a column appears once
        /// per index it belongs to, or once with a null pk when it is in no index.
        /// </summary>
        public DataTable GetTableInfo(string tableName)
        {
            if (this.connection == null || string.IsNullOrEmpty(tableName))
            {
                return null;
            }

            string statement =
@"SELECT 
c.[column_id] as cid, c.[name] as [name], t.[name] as [type], c.[is_nullable] as notnull, object_definition(c.default_object_id) as dflt_value, i.[is_primary_key] as pk
FROM
    sys.columns c
INNER JOIN
    sys.types t ON c.user_type_id = t.user_type_id
LEFT OUTER JOIN
    sys.index_columns ic ON ic.object_id = c.object_id AND ic.column_id = c.column_id
LEFT OUTER JOIN
    sys.indexes i ON ic.object_id = i.object_id AND ic.index_id = i.index_id
WHERE
    c.object_id = OBJECT_ID('" + DecorateTableNameForSqlQuery(tableName).Replace("'", "''") + "')";

            return GetData(statement);
        }

        /// <summary>
        /// Reads names from sysobjects, using xtype U for user tables and V for views, sorted by
        /// name; the first column of each row is the name. Returns null only when there is no
        /// connection.
        /// </summary>
        public List<string> GetTableOrViewNames(bool tables)
        {
            if (this.connection == null)
            {
                return null;
            }

            string xType = tables ? "U" : "V";

            string query = "SELECT * FROM sysobjects WHERE [xtype]='" + xType + "' ORDER BY name;";
            var dt = GetData(query);

            List<string> names = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                names.Add((string)row[0]);
            }

            return names;
        }

        /// <summary>
        /// Runs the drop at once on the shared connection, outside any transaction; a null or empty
        /// name does nothing.
        /// </summary>
        public void DropTableIfExists(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                return;
            }
            string sqlstatement = GetSqlDropStatement(tableName);

            var cmd = new SqlCommand()
            {
                Connection = this.connection,
                CommandText = sqlstatement
            };
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This wrapper and the three below build their commands first and then run them as one
        /// transaction, so a failing command undoes the whole set.
        /// </summary>
        public void InsertTable(DataTable dt, string insertStatement, List<string> parameters)
        {
            var commands = InsertTableCommands(dt, insertStatement, parameters);
            ExecuteNonQueryTransaction(commands);
        }

        public void CreateAndInsertTable(DataTable dt, bool overwriteExisting)
        {
            var commands = this.CreateAndInsertTableCommands(dt, overwriteExisting);
            ExecuteNonQueryTransaction(commands);
        }

        public void AddColumnToTable(DataTable dt, DataColumn column)
        {
            var commands = this.AddColumnToTableCommands(dt, column);
            ExecuteNonQueryTransaction(commands);
        }

        public void DeleteColumnFromTable(DataTable dt, DataColumn column)
        {
            var commands = this.DeleteColumnFromTableCommands(dt, column);
            ExecuteNonQueryTransaction(commands);
        }

        /// <summary>
        /// Wraps a single statement in a transaction; ExecuteNonQueryTransaction assigns the
        /// connection.
        /// </summary>
        public void ExecuteSql(string sqlStatement)
        {
            List<DbCommand> commands = new List<DbCommand>();
            if (this.connection == null || string.IsNullOrEmpty(sqlStatement))
            {
                return;
            }

            var cmd = new SqlCommand()
            {
                CommandText = sqlStatement
            };

            commands.Add(cmd);
            this.ExecuteNonQueryTransaction(commands);
        }

        public void ExecuteSql(DataTable dt, string sqlStatement, List<string> parameters)
        {
            var commands = ExecuteSqlCommands(dt, sqlStatement, parameters);
            ExecuteNonQueryTransaction(commands);
        }

        /// <summary>
        /// Create the list of commands for executing the specified SQL-String;
        /// You need to DataTable and the List of parameters for the statement to not receive an error while converting the cell's types.
        /// </summary>
        public List<DbCommand> ExecuteSqlCommands(DataTable dt, string sqlStatement, List<string> parameters, Action<int> rowProgress = null)
        {
            // Builds one command per row without running it. Column j is bound to parameters[j],
            // so the list must be in column order and at least as long as the column list.
            List<DbCommand> commands = new List<DbCommand>();
            int pending = 0;
            foreach (DataRow row in dt.Rows)
            {
                var cmd = new SqlCommand()
                {
                    CommandText = sqlStatement
                };

                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    object data;
                    // Only char columns are converted through PrepareDataForSqlite; every other
                    // value, DBNull included, is bound as it is.
                    if (dt.Columns[j].DataType == typeof(char))
                    {
                        data = SqliteAffinityHandler.PrepareDataForSqlite(row[j]);
                    }
                    else
                    {
                        data = row[j];
                    }
                    cmd.Parameters.AddWithValue(parameters[j], data);
                }

                cmd.Connection = this.connection;
                commands.Add(cmd);

                // Progress is reported every 1000 rows and once for the remainder: 2500 rows give
                // 1000, 1000 and 500.
                if (rowProgress != null && ++pending >= 1000)
                {
                    rowProgress(pending);
                    pending = 0;
                }
            }

            if (rowProgress != null && pending > 0)
            {
                rowProgress(pending);
            }

            return commands;
        }

        public List<DbCommand> InsertTableCommands(DataTable dt, string insertStatement, List<string> parameters, Action<int> rowProgress = null)
        {
            return ExecuteSqlCommands(dt, insertStatement, parameters, rowProgress);
        }

        /// <summary>
        /// Checks the name and columns, then checks existence on the server right away, although
        /// the returned commands run later. Command order is: a drop when the table exists and
        /// overwriting is allowed, the create, then one insert per row.
        /// </summary>
        public List<DbCommand> CreateAndInsertTableCommands(DataTable dt, bool overwriteExisting, Action<int> rowProgress = null)
        {
            if (string.IsNullOrEmpty(dt.TableName))
            {
                throw new Exception("/*NOXLOC*/Table has no name.");
            }

            if (dt.Columns.Count == 0)
            {
                throw new Exception("Table is empty.");
            }

            bool alreadyExists = this.TableOrViewExists(dt.TableName, true);
            if (alreadyExists && !overwriteExisting)
            {
                throw new Exception("Table " + dt.TableName + " already exists in the database.");
            }

            List<DbCommand> commands = new List<DbCommand>();

            if (alreadyExists)
            {
                string dropStatement = GetSqlDropStatement(dt.TableName);
                // These commands have no connection yet; ExecuteNonQueryTransaction sets it when
                // they run.
                commands.Add(new SqlCommand(dropStatement));
            }

            string createStatement = this.GetSqlCreateStatement(dt);
            commands.Add(new SqlCommand(createStatement));

            // Parameters are named @p0, @p1, ... in column order, matching how ExecuteSqlCommands
            // binds them by position.
            string parameterizedInsertStatement = BuildInsertStatement(dt, out List<string> parameters);

            commands.AddRange(this.InsertTableCommands(dt, parameterizedInsertStatement, parameters, rowProgress));

            return commands;
        }

        /// <summary>
        /// Appends the given snapshot batch to the existing table. Missing columns are added first.
        /// </summary>
        /// <param name="dt">Snapshot batch to append</param>
        /// <param name="rowProgress">Optional callback invoked with the row count of each insert batch</param>
        public List<DbCommand> AppendTableCommands(DataTable dt, Action<int> rowProgress = null)
        {
            if (string.IsNullOrEmpty(dt.TableName))
            {
                throw new Exception("Table has no name.");
            }

            if (dt.Columns.Count == 0)
            {
                throw new Exception("Table is empty.");
            }

            // A table that doesn't exist yet falls back to create-and-insert without overwrite.
            if (!this.TableOrViewExists(dt.TableName, true))
            {
                return this.CreateAndInsertTableCommands(dt, false, rowProgress);
            }

            List<DbCommand> commands = new List<DbCommand>();

            // Names compare case-insensitively, so a column that differs from an existing one only
            // by letter case isn't added again.
            HashSet<string> existingColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // TOP 0 returns the column schema with no rows, which is all that is read here.
            DataTable existingColumnList = this.GetData("SELECT TOP 0 * FROM " + this.DecorateTableNameForSqlQuery(dt.TableName));
            if (existingColumnList != null)
            {
                foreach (DataColumn existingColumn in existingColumnList.Columns)
                {
                    existingColumns.Add(existingColumn.ColumnName);
                }
            }

            string tableName = this.DecorateTableNameForSqlQuery(dt.TableName);
            foreach (DataColumn column in dt.Columns)
            {
                if (!existingColumns.Contains(column.ColumnName))
                {
                    // Added columns go at the end of the table; the inserts name their columns, so
                    // position doesn't matter.
                    commands.Add(new SqlCommand("ALTER TABLE " + tableName + " ADD " + this.GenerateDbColumnDefinition(column)));
                }
            }

            string parameterizedInsertStatement = this.BuildInsertStatement(dt, out List<string> parameters);
            commands.AddRange(this.InsertTableCommands(dt, parameterizedInsertStatement, parameters, rowProgress));

            return commands;
        }

        /// <summary>
        /// Gets the DDL prefix for a snapshot batch: creates the table if it doesn't exist yet, or adds only the missing columns.
        /// </summary>
        private List<DbCommand> AppendTableDdlCommands(DataTable dt)
        {
            List<DbCommand> commands = new List<DbCommand>();

            // A new table gets only its CREATE. An existing table gets one ALTER per missing
            // column, and a table already up to date yields an empty list.
            if (!this.TableOrViewExists(dt.TableName, true))
            {
                commands.Add(new SqlCommand(this.GetSqlCreateStatement(dt)));
                return commands;
            }

            HashSet<string> existingColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataTable existingColumnList = this.GetData("SELECT TOP 0 * FROM " + this.DecorateTableNameForSqlQuery(dt.TableName));
            if (existingColumnList != null)
            {
                foreach (DataColumn existingColumn in existingColumnList.Columns)
                {
                    existingColumns.Add(existingColumn.ColumnName);
                }
            }

            string tableName = this.DecorateTableNameForSqlQuery(dt.TableName);
            foreach (DataColumn column in dt.Columns)
            {
                if (!existingColumns.Contains(column.ColumnName))
                {
                    commands.Add(new SqlCommand("ALTER TABLE " + tableName + " ADD " + this.GenerateDbColumnDefinition(column)));
                }
            }

            return commands;
        }

        /// <summary>
        /// Appends a saved-revision batch to the database: the record commands are executed first, then each snapshot
        /// table is appended to its data table (created on first save, grown with new columns, filled by bulk copy).
        /// Everything commits as one transaction.
        /// The snapshot tables must hold cell values exactly as they should be stored in SQL Server
        /// (characters already passed through <see cref="SqliteAffinityHandler.PrepareDataForSqlite"/>).
        /// </summary>
        public void AppendRevisionTransaction(List<DbCommand> recordCommands, IList<DataTable> snapshotTables, Action<int> rowProgress = null)
        {
            List<DataTable> tables = new List<DataTable>();
            //The DDL is prepared before the transaction begins.
            List<List<DbCommand>> ddl = new List<List<DbCommand>>();
            // Building the DDL reads the schema through GetData, which sets no transaction on its
            // command, so this has to finish before BeginTransaction. tables[i] and ddl[i] stay
            // paired by index.
            if (snapshotTables != null)
            {
                foreach (DataTable dt in snapshotTables)
                {
                    // Null tables and tables without columns are skipped, with no DDL and no copy.
                    if (dt == null || dt.Columns.Count == 0)
                    {
                        continue;
                    }

                    tables.Add(dt);
                    ddl.Add(this.AppendTableDdlCommands(dt));
                }
            }

            SqlTransaction transaction = this.connection.BeginTransaction();
            string latest = null;

            try
            {
                // Record commands run before any table DDL or bulk copy.
                if (recordCommands != null)
                {
                    foreach (DbCommand cmd in recordCommands)
                    {
                        latest = cmd.CommandText;
                        cmd.Transaction = transaction;
                        cmd.Connection = this.connection;
                        cmd.ExecuteNonQuery();
                    }
                }

                for (int i = 0; i < tables.Count; i++)
                {
                    DataTable dt = tables[i];

                    foreach (DbCommand cmd in ddl[i])
                    {
                        latest = cmd.CommandText;
                        cmd.Transaction = transaction;
                        cmd.Connection = this.connection;
                        cmd.ExecuteNonQuery();
                    }

                    // A table without rows still gets its DDL, so it is created or extended, but
                    // no bulk copy runs.
                    if (dt.Rows.Count == 0)
                    {
                        continue;
                    }

                    // latest names the current step, so the failure log shows which command or
                    // table failed.
                    latest = "SqlBulkCopy " + dt.TableName;
                    long reported = 0;
                    // KeepNulls writes DBNull as NULL instead of the column default. The copy
                    // joins the open transaction, has no timeout, and sends 10000 rows per batch.
                    using (var bulkCopy = new SqlBulkCopy(this.connection, SqlBulkCopyOptions.KeepNulls, transaction))
                    {
                        bulkCopy.DestinationTableName = this.DecorateTableNameForSqlQuery(dt.TableName);
                        bulkCopy.BulkCopyTimeout = 0;
                        bulkCopy.BatchSize = 10000;
                        // Columns are mapped by name, so the server table's column order may
                        // differ from the DataTable's, as it does after ALTER ... ADD.
                        foreach (DataColumn column in dt.Columns)
                        {
                            bulkCopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                        }

                        if (rowProgress != null)
                        {
                            bulkCopy.NotifyAfter = 2000;
                            // RowsCopied is cumulative, so only the increase since the last event
                            // is reported: 4500 rows raise events at 2000 and 4000 with deltas of
                            // 2000 and 2000, and the remaining 500 are reported after the write.
                            bulkCopy.SqlRowsCopied += (s, e) => {
                                int delta = (int)(e.RowsCopied - reported);
                                reported = e.RowsCopied;
                                if (delta > 0)
                                {
                                    rowProgress(delta);
                                }
                            };
                        }

                        bulkCopy.WriteToServer(dt);
                    }

                    // Reports the rows that the events didn't cover.
                    if (rowProgress != null && dt.Rows.Count > reported)
                    {
                        rowProgress((int)(dt.Rows.Count - reported));
                    }
                }

                transaction.Commit();
            }
            catch (Exception ex)
            {
                // Any failure undoes the record commands, DDL and copied rows together, logs the
                // message with the last step, and rethrows.
                transaction.Rollback();
                Log.Error(ex.Message + ": <" + latest + ">", ex);
                throw;
            }
        }

        private string BuildInsertStatement(DataTable dt, out List<string> parameters)
        {
            StringBuilder insertStatement = new StringBuilder();
            parameters = new List<string>();

            insertStatement.Append($"INSERT INTO {DecorateTableNameForSqlQuery(dt.TableName)} (");

            int n = dt.Columns.Count;
            for (int i = 0; i < n; i++)
            {
                string columnName = DecorateNameForSqlQuery(dt.Columns[i].ColumnName);

                if (i != n - 1)
                {
                    insertStatement.Append($"{columnName}, ");
                }
                else
                {
                    insertStatement.Append($"{columnName}) VALUES (");
                }

                parameters.Add($"@p{i}");
            }

            for (int i = 0; i < n; i++)
            {
                if (i != n - 1)
                {
                    insertStatement.Append($"{parameters[i]}, ");
                }
                else
                {
                    insertStatement.Append($"{parameters[i]});");
                }
            }

            return insertStatement.ToString();
        }

        /// <summary>
        /// Throws when the column already exists; the check loads the table through ColumnExists.
        /// The table argument supplies only the name and the non-empty check.
        /// </summary>
        public List<DbCommand> AddColumnToTableCommands(DataTable dt, DataColumn column)
        {
            if (string.IsNullOrEmpty(dt.TableName))
            {
                throw new Exception("Table has no name.");
            }

            if (dt.Columns.Count == 0)
            {
                throw new Exception("Table is empty.");
            }

            bool columnAlreadyExists = this.ColumnExists(dt.TableName, column.ColumnName, true);
            if (columnAlreadyExists)
            {
                throw new Exception($"Column {column.ColumnName} already exists in table {dt.TableName}.");
            }

            List<DbCommand> commands = new List<DbCommand>();
            string tableName = this.DecorateTableNameForSqlQuery(dt.TableName);

            string alterStatement = new StringBuilder().Append($"ALTER TABLE {tableName} ADD {GenerateDbColumnDefinition(column)}").ToString();

            SqlCommand cmd = new SqlCommand()
            {
                Connection = this.connection,
                CommandText = alterStatement
            };

            commands.Add(cmd);
            return commands;
        }

        /// <summary>
        /// Returns null instead of a list when the column doesn't exist, and
        /// ExecuteNonQueryTransaction treats null as nothing to do. Here the table name is
        /// bracketed without the dbo prefix.
        /// </summary>
        public List<DbCommand> DeleteColumnFromTableCommands(DataTable dt, DataColumn column)
        {
            if (string.IsNullOrEmpty(dt.TableName))
            {
                throw new Exception("Table has no name.");
            }

            if (dt.Columns.Count == 0)
            {
                throw new Exception("Table is empty.");
            }

            bool columnAlreadyExists = this.ColumnExists(dt.TableName, column.ColumnName, true);
            List<DbCommand> commands = null;
            if (columnAlreadyExists)
            {
                commands = new List<DbCommand>();
                string tableName = this.DecorateNameForSqlQuery(dt.TableName);

                string alterStatement =
                    new StringBuilder().Append($"ALTER TABLE {tableName} DROP {this.DecorateNameForSqlQuery(column.ColumnName)}")
                        .ToString();

                SqlCommand cmd = new SqlCommand()
                {
                    Connection = this.connection,
                    CommandText = alterStatement
                };
                commands.Add(cmd);
            }

            return commands;
        }

        /// <summary>
        /// Returns null unless the name is a user table. GetData's result has no name, so the name
        /// is set before the column types are corrected.
        /// </summary>
        public DataTable GetTableFromDatabase(string tableName)
        {
            if (!this.TableOrViewExists(tableName, true))
            {
                return null;
            }

            string sqlStatement = "SELECT * FROM " + DecorateTableNameForSqlQuery(tableName);
            DataTable dt = GetData(sqlStatement);
            dt.TableName = tableName;
            return CorrectDataTableTypes(dt, tableName);
        }

        /// <summary>
        /// For each row of GetTableInfo, maps the SQL type name to a .NET type and replaces the
        /// column only when the types differ and SqliteAffinityHandler can convert between them.
        /// After a replacement, a repeated info row for the same column finds the types equal and
        /// does nothing.
        /// </summary>
        public DataTable CorrectDataTableTypes(DataTable dt, string sourceTableName)
        {
            var infoTable = this.GetTableInfo(sourceTableName);
            foreach (DataRow row in infoTable.Rows)
            {
                var declaredType = SqliteAffinityHandler.GetBuiltInDataType(row["type"] as string);
                string columnName = row["name"] as string;
                Type currentType = dt.Columns[columnName].DataType;

                if (currentType != declaredType &&
                    SqliteAffinityHandler.CanRestoreDataFromSqlite(currentType, declaredType))
                {
                    ReplaceColumnDataType(dt, columnName, declaredType);
                }
            }
            return dt;
        }

        /// <summary>
        /// Executes the commands in one transaction
        /// </summary>
        /// <param name="commands">List of DbCommand</param>
        
        public void ExecuteNonQueryTransaction(List<DbCommand> commands)
        {
            // A null or empty list returns at once, without starting a transaction.
            if (commands == null || commands.Count == 0)
            {
                return;
            }

            SqlTransaction transaction = this.connection.BeginTransaction();

            string latest = null;
            try
            {
                // Each command is attached to the shared connection and this transaction, whatever
                // it held before.
                foreach (var cmd in commands)
                {
                    latest = cmd.CommandText;
                    cmd.Transaction = transaction;
                    cmd.Connection = this.connection;
                    cmd.ExecuteNonQuery();
                }

                transaction.Commit();
            }
            catch (Exception ex)
            {
                // Rollback undoes every command in the list; the error is logged with the failing
                // command text and rethrown.
                transaction.Rollback();
                Log.Error(ex.Message + ": <" + latest + ">", ex);
                throw;
            }
        }

        /// <summary>
        /// Closes the shared connection if one was created.
        /// </summary>
        public void CloseConnection()
        {
            this.connection?.Close();
        }
    }
}
