/*
 * Wraps one SQL Server connection for reading and writing DataTables. The constructor reads a
 * DataLink connection file, builds a connection string from its parameters and the given
 * credentials, and opens a shared connection with Initial Catalog removed. IsDBExists or
 * CreateDataBase then switch that connection to the configured database, so one of them has to run
 * before table work reaches it. Write operations first build lists of drop, create, alter and
 * parameterized insert commands, and ExecuteNonQueryTransaction runs each list in one transaction.
 * AppendRevisionTransaction instead puts record commands, schema changes and SqlBulkCopy loads
 * into a single transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using FenroNor.PlantReporterCommon.Common;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class MsSqlHelper : IDataHelper
    {
        /// <summary>
        /// The one connection every method uses. The constructor opens it with no catalog, and
        /// IsDBExists or CreateDataBase later switch it to _dbName. Commands built by the list
        /// methods are attached to it only when they are executed.
        /// </summary>
        private SqlConnection connection;
        private readonly string _user;
        private readonly string _password;
        private readonly string _dbName;
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
        private readonly DataLink _link;
        /// <summary>
        /// Both flags stay false unless the link file has a non-empty value that Convert.ToBoolean
        /// accepts, such as "True".
        /// </summary>
        private readonly bool _grantPublicRole = false;
        private readonly bool _integratedSecurity = false;
        /// <summary>
        /// Failures while reading the file or its optional parameters are caught. A missing or
        /// non-boolean GrantPublicRole or Integrated Security value therefore just leaves its flag
        /// false.
        /// </summary>
        public MsSqlHelper(string connectionFile, string user, string password)
        {
            DataLink link = null;
            try
            {
                link = DataLink.FromXmlFile(connectionFile);
                _dbName = link.GetParameter("Initial Catalog").ToString();
                try
                {     // try if 'GrantPublicRole' implemented for the connect file
                    object o = link.GetParameter("GrantPublicRole");
                    if (o != null && !String.IsNullOrEmpty(o.ToString()))
                        _grantPublicRole = Convert.ToBoolean(o.ToString());       // get from project link
                }
                catch (Exception ) { }
                try
                {   
                    object o = link.GetParameter("Integrated Security");
                    if (o != null && !String.IsNullOrEmpty(o.ToString()))
                        _integratedSecurity = Convert.ToBoolean(o.ToString());      // get from project link
                }
                catch (Exception ) { }
            }
            catch (Exception ) { }
            // The credentials must be stored before ToConnectionString runs a few lines below,
            // because it appends User ID and Password from these fields.
            _user = user;
            _password = password;
            _link = link;
            connection = new SqlConnection() { ConnectionString = ToConnectionString(_link) };
            // Initial Catalog is removed so that the open succeeds even before the database
            // exists. The switch to _dbName happens later in IsDBExists or CreateDataBase.
            SqlConnectionStringBuilder connStrBuilder = new SqlConnectionStringBuilder(connection.ConnectionString);
            connStrBuilder.Remove("Initial Catalog");
            connection.ConnectionString = connStrBuilder.ConnectionString;
            // The connection is opened inside the constructor, so a server that cannot be reached
            // makes construction throw.
            connection.Open();
        }

        /// <summary>
        /// Concatenates every link parameter as name=value; except DatabaseEngine and
        /// GrantPublicRole, then appends User ID and Password when they are non-empty. For example,
        /// parameters Data Source=S and Initial Catalog=X with user U give "Data Source=S;Initial
        /// Catalog=X;User ID = U;". Integrated Security passes through unchanged.
        /// </summary>
        public string ToConnectionString(DataLink link)
        {
            string connString = String.Empty;
            foreach(DatabaseLinkParameter p in link)
            {
                if (p != null && !p.name.Equals("DatabaseEngine") && !p.name.Equals("GrantPublicRole"))
                    connString += p.name + "=" + p.value + ";";
            }
            if( !String.IsNullOrEmpty(_user) )
                connString += "User ID = " + _user + ";";     
            if(!String.IsNullOrEmpty(_password))
                connString += " Password = " + _password + ";";
            return connString;
        }
        
        /// <summary>
        /// Builds one column clause from a bracketed name, the type name from MsSqlAffinityHandler,
        /// an optional length and NOT NULL. A DataColumn without a limit has MaxLength -1, so it
        /// keeps the mapped type as it is. With MaxLength 50, a type ending in "(max)" loses that
        /// suffix and gets " (50)" instead.
        /// </summary>
        private string GenerateDbColumnDefinition(DataColumn column)
        {
            string columnName = DecorateNameForSqlQuery(column.ColumnName);
            string stringType = MsSqlAffinityHandler.GetSqliteTypeName(column.DataType);
            string typeString = columnName + " " + stringType;
            int length = column.MaxLength;
            if (length > 0)
            {
                if (typeString.EndsWith("(max)", StringComparison.OrdinalIgnoreCase))
                    typeString = typeString.Substring(0, typeString.Length - "(max)".Length);
                typeString += String.Format(" ({0})", length);
            }
            // Nullable columns get no clause, so the server's default nullability applies to them.
            if (!column.AllowDBNull)
                typeString += " NOT NULL";
            return typeString;
        }

        /// <summary>
        /// Returns null for a null or column-less table. Otherwise it joins the column definitions
        /// with commas, so columns A and B give "CREATE TABLE [dbo].[T] ([A] ..., [B] ...);".
        /// </summary>
        private string GetSqlCreateStatement(DataTable dt)
        {
            if (dt == null || dt.Columns.Count == 0)
                return null;
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE " + DecorateTableNameForSqlQuery(dt.TableName) + " (");
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string def = GenerateDbColumnDefinition(dt.Columns[i]);
                if (i < dt.Columns.Count - 1)
                    sb.Append(def + ", ");
                else
                    sb.Append(def + ");");
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// The decorated name is used twice: inside OBJECT_ID as a string literal, where single
        /// quotes must be doubled, and raw in DROP TABLE. For example, O'Brien gives
        /// OBJECT_ID('[dbo].[O''Brien]', 'U'). The 'U' argument limits the check to user tables.
        /// </summary>
        private string GetSqlDropStatement(string tableName)
        {
            string decoratedName = DecorateTableNameForSqlQuery(tableName);
            return string.Format( "IF OBJECT_ID('{0}', 'U') IS NOT NULL DROP TABLE {1}", decoratedName.Replace("'", "''"), decoratedName);
        }

        /// <summary>
        /// Changes a column's type in place. It adds a temporary column under a random numeric name
        /// not already used, fills it per row with RestoreDataFromSqlite, removes the original
        /// column, then renames the new one and moves it to the old ordinal. Name and column order
        /// therefore stay the same. Null or empty arguments, or an unknown column, leave the table
        /// untouched.
        /// </summary>
        private static void ReplaceColumnDataType(DataTable dt, string columnName, Type actualType)
        {
            if (dt == null || string.IsNullOrEmpty(columnName) || actualType == null)
                return;
            int oldIndex = dt.Columns.IndexOf(columnName);
            if (oldIndex < 0)
                return;
            Random random = new Random(DateTime.Now.Millisecond);
            string newColumnName = random.Next().ToString();
            while (dt.Columns.Contains(newColumnName))
                newColumnName = random.Next().ToString();
            DataColumn dc = new DataColumn(newColumnName, actualType);
            dt.Columns.Add(dc);
            foreach (DataRow dr in dt.Rows)
                dr[newColumnName] = SqliteAffinityHandler.RestoreDataFromSqlite(dr[columnName], actualType);
            // RemoveAt(oldIndex) still hits the original column because the new one was appended
            // at the end, after oldIndex.
            dt.Columns.RemoveAt(oldIndex);
            dc.ColumnName = columnName;
            dc.SetOrdinal(oldIndex);
        }
        
        /// <summary>
        /// Returns a new open connection built from the full link string, including Initial
        /// Catalog. It is separate from the shared connection, and the caller must close it.
        /// </summary>
        public SqlConnection OpenSqliteConnection(string databasePath)
        {
            SqlConnection sqliteConnection = new SqlConnection() { ConnectionString = ToConnectionString(_link)};
            sqliteConnection.Open();
            return sqliteConnection;
        }

        /// <summary>
        /// Looks the name up in sys.databases through a short-lived connection without a catalog,
        /// binding the name as a parameter. A null _dbName is sent as DBNull and matches no row. On
        /// a match it also switches the shared connection to the database, which is how that
        /// connection reaches an existing database.
        /// </summary>
        public bool IsDBExists()
        {
            string sqlStatement = "select * from sys.Databases where Name=@dbName";
            SqlConnectionStringBuilder connStrBuilder = new SqlConnectionStringBuilder(ToConnectionString(_link));
            connStrBuilder.Remove("Initial Catalog");
            DataTable data = new DataTable();
            using (SqlConnection conn = new SqlConnection(connStrBuilder.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(sqlStatement, conn);
                cmd.Parameters.AddWithValue("@dbName", (object)_dbName ?? DBNull.Value);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                data.Load(reader);
            }
            if (data?.Rows.Count > 0)
            {
                connection.ChangeDatabase(_dbName);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns early when the database already exists, in which case IsDBExists has already
        /// switched to it. Otherwise it creates the database on the shared connection and switches
        /// to it. The public grant is therefore issued only for a newly created database and runs
        /// inside it.
        /// </summary>
        public void CreateDataBase()
        {
            if (IsDBExists()) 
                return;
            string sqlStatement = "CREATE DATABASE " + DecorateNameForSqlQuery(_dbName);
            SqlCommand createDbCmd = new SqlCommand() { Connection = connection, CommandText = sqlStatement };
            createDbCmd.ExecuteNonQuery();
            connection.ChangeDatabase(_dbName);
            // After creation, control is granted to public on the new database when GrantPublicRole is set.
            if (_grantPublicRole)
            {
                SqlCommand set = new SqlCommand() { Connection = connection, CommandText = "grant control to public" };
                set.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Quotes an identifier in square brackets and doubles every "]" so it cannot close the
        /// quote early; "a]b" becomes "[a]]b]". Null or empty input returns null.
        /// </summary>
        public string DecorateNameForSqlQuery(string name)
        {
            if (String.IsNullOrEmpty(name))
                return null;
            return "[" + name.Replace("]", "]]") + "]";
        }
        
        /// <summary>
        /// Same quoting as DecorateNameForSqlQuery, with the dbo schema in front, so every table
        /// this class creates, drops or reads is addressed in dbo.
        /// </summary>
        public string DecorateTableNameForSqlQuery(string name)
        {
            if (String.IsNullOrEmpty(name))
                return null;
            return "[dbo].[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Uses List.Contains, which is an exact, case-sensitive match against the sysobjects
        /// names. "plants" does not match "Plants" even where the server collation ignores case.
        /// </summary>
        public bool TableOrViewExists(string tableName, bool isTable)
        {
            if (this.connection == null)
                return false;
            List<string> names = GetTableOrViewNames(isTable);
            if (names == null)
                return false;
            return names.Contains(tableName);
        }
        
        /// <summary>
        /// Loads the whole table, rows included, through GetTableFromDatabase only to inspect its
        /// columns. The column name match is made by DataColumnCollection.Contains.
        /// </summary>
        public bool ColumnExists(string tableName, string columnName, bool isTable = true)
        {
            if (connection == null)
                return false;
            if (!TableOrViewExists(tableName, isTable))
                return false;
            DataTable dt = GetTableFromDatabase(tableName);
            return dt.Columns.Contains(columnName);
        }
        
        /// <summary>
        /// Runs any statement on the shared connection and loads the result into a new DataTable.
        /// It returns null for a missing connection or an empty statement. The command carries no
        /// transaction, so it cannot run while a local transaction is pending on the connection.
        /// </summary>
        public DataTable GetData(string selectStatement)
        {
            if (this.connection == null || String.IsNullOrEmpty(selectStatement))
                return null;
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = selectStatement;
                command.Connection = this.connection;
                using (DbDataReader reader = command.ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    reader.Close();
                    return dt;
                }
            }
        }
        
        /// <summary>
        /// Returns one row per column of the table, aliased cid, name, type, notnull, dflt_value
        /// and pk; CorrectDataTableTypes reads name and type. Because of the outer joins to the
        /// index tables, a column that belongs to several indexes appears once per index.
        /// </summary>
        public DataTable GetTableInfo(string tableName)
        {
            if (connection == null || String.IsNullOrEmpty(tableName))
                return null;
            string sqlInfo = @"SELECT 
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
            return GetData(sqlInfo);
        }

        public List<string> GetTableOrViewNames(bool tables)
        {
            if (this.connection == null)
                return null;
            string type = tables ? "U" : "V";
            // xtype U selects user tables and V selects views. The names are unqualified and come
            // from all schemas, while reads and writes elsewhere use dbo.
            string sqlStatement = "SELECT * FROM sysobjects WHERE [xtype]='" + type + "' ORDER BY name;";
            DataTable dt = GetData(sqlStatement);
            List<string> names = new List<string>();
            foreach(DataRow r in dt.Rows)
                names.Add((string) r[0]);
            return names;
        }

        /// <summary>
        /// Runs immediately on the shared connection, outside any transaction, unlike the
        /// list-building methods.
        /// </summary>
        public void DropTableIfExists(string tableName)
        {
            if (String.IsNullOrEmpty(tableName))
                return;
            string sqlStatement = GetSqlDropStatement(tableName);
            SqlCommand dropCommand = new SqlCommand() { Connection = connection, CommandText = sqlStatement };
            dropCommand.ExecuteNonQuery();
        }
        
        /// <summary>
        /// Builds the per-row commands and then runs them all in one transaction, so a failing row
        /// leaves no inserted rows behind.
        /// </summary>
        public void InsertTable(DataTable dt, string insertStatement, List<string> parameters)
        {
            List<DbCommand> cL = InsertTableCommands(dt, insertStatement, parameters);
            ExecuteNonQueryTransaction(cL);
        }

        /// <summary>
        /// The drop, create and all inserts commit or roll back together.
        /// </summary>
        public void CreateAndInsertTable(DataTable dt, bool overwriteExisting)
        {
            List<DbCommand> cL = CreateAndInsertTableCommands(dt, overwriteExisting);
            ExecuteNonQueryTransaction(cL);
        }
        
        public void AddColumnToTable(DataTable dt, DataColumn column)
        {
            List<DbCommand> cL = AddColumnToTableCommands(dt, column);
            ExecuteNonQueryTransaction(cL);
        }
        
        /// <summary>
        /// Wraps the single statement in its own transaction. ExecuteNonQueryTransaction assigns
        /// the connection.
        /// </summary>
        public void ExecuteSql(string sqlStatement)
        {
            List<DbCommand> cL = new List<DbCommand>();
            if (connection == null || String.IsNullOrEmpty(sqlStatement))
                return;
            SqlCommand cmd = new SqlCommand() { CommandText = sqlStatement };
            cL.Add(cmd);
            ExecuteNonQueryTransaction(cL);
        }

        public void ExecuteSql(DataTable dt, string sqlStatement, List<string> parameters)
        {
            ExecuteNonQueryTransaction(ExecuteSqlCommands(dt, sqlStatement, parameters));
        }
        
        /// <summary>
        /// Builds one parameterized command per row, binding column i to parameters[i]. Parameters
        /// must therefore name at least as many parameters as dt has columns, in column order. Char
        /// values are first passed through PrepareDataForSqlite. Nothing is executed here.
        /// rowProgress receives counts in chunks of 1000 plus the remainder, so 2500 rows report
        /// 1000, 1000 and 500.
        /// </summary>
        public List<DbCommand> ExecuteSqlCommands(DataTable dt, string sqlStatement, List<string> parameters, Action<int> rowProgress = null)
        {
            var commands = new List<DbCommand>();
            int pending = 0;
            foreach (DataRow row in dt.Rows)
            {
                SqlCommand command = new SqlCommand() { CommandText = sqlStatement };
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    object value = null;
                    if (dt.Columns[i].DataType == typeof(char))
                        value = SqliteAffinityHandler.PrepareDataForSqlite(row[i]);
                    else
                        value = row[i];
                    command.Parameters.AddWithValue(parameters[i], value);
                }
                command.Connection = connection;
                commands.Add(command);
                if (rowProgress != null && ++pending >= 1000)
                {
                    rowProgress(pending);
                    pending = 0;
                }
            }
            if (rowProgress != null && pending > 0)
                rowProgress(pending);
            return commands;
        }

        public List<DbCommand> InsertTableCommands(DataTable dt, string insertStatement, List<string> parameters, Action<int> rowProgress = null)
        {
            return ExecuteSqlCommands(dt, insertStatement, parameters, rowProgress);
        }

        /// <summary>
        /// Throws for an unnamed or column-less table, and for an existing table unless
        /// overwriteExisting is set. The commands come out in the order drop, create, inserts.
        /// Whether the table exists is decided now, while the list is built, not when it is
        /// executed.
        /// </summary>
        public List<DbCommand> CreateAndInsertTableCommands(DataTable dt, bool overwriteExisting, Action<int> rowProgress = null)
        {
            if (String.IsNullOrEmpty(dt.TableName))
                throw new System.Exception("/*NOXLOC*/Table has no name.");
            if (dt.Columns.Count == 0)
                throw new System.Exception("Table is empty.");
            bool tableExists = TableOrViewExists(dt.TableName, true);
            if (tableExists && !overwriteExisting)
                throw new System.Exception("Table " + dt.TableName + " already exists in the database.");
            List<DbCommand> commands = new List<DbCommand>();
            if (tableExists)
            { // drop exist table
                string dropTblSql = GetSqlDropStatement(dt.TableName);
                commands.Add(new SqlCommand(dropTblSql));
            }
            // create table
            string createTableSql = GetSqlCreateStatement(dt);
            commands.Add(new SqlCommand(createTableSql));
            // insert data
            string insertSql = BuildInsertStatement(dt, out List<string> parameters);
            commands.AddRange(InsertTableCommands(dt, insertSql, parameters, rowProgress));
            return commands;
        }

        /// <summary>
        /// Creates the table when it is missing. Otherwise it adds each DataTable column whose name
        /// is not yet in the server table, compared without regard to case, and then inserts every
        /// row. Existing columns are never altered or dropped, and their types are not compared.
        /// </summary>
        public List<DbCommand> AppendTableCommands(DataTable dt, Action<int> rowProgress = null)
        {
            if (String.IsNullOrEmpty(dt.TableName))
                throw new System.Exception("Table has no name.");
            if (dt.Columns.Count == 0)
                throw new System.Exception("Table is empty.");
            if (!TableOrViewExists(dt.TableName, true))
                return CreateAndInsertTableCommands(dt, false, rowProgress);
            var commands = new List<DbCommand>();
            var existingColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // TOP 0 returns only the schema, so no rows are transferred just to learn the column
            // names.
            DataTable existing = GetData("SELECT TOP 0 * FROM " + DecorateTableNameForSqlQuery(dt.TableName));
            if (existing != null)
                foreach (DataColumn c in existing.Columns)
                    existingColumns.Add(c.ColumnName);
            string insertTable = DecorateTableNameForSqlQuery(dt.TableName);
            foreach (DataColumn column in dt.Columns)
            {
                if (existingColumns.Contains(column.ColumnName))
                    continue;
                commands.Add(new SqlCommand("ALTER TABLE " + insertTable + " ADD " + GenerateDbColumnDefinition(column)));
            }
            string insertSql = BuildInsertStatement(dt, out List<string> parameters);
            commands.AddRange(InsertTableCommands(dt, insertSql, parameters, rowProgress));
            return commands;
        }

        /// <summary>
        /// Performs the same schema step as AppendTableCommands but without inserts, because
        /// AppendRevisionTransaction loads the rows with SqlBulkCopy instead.
        /// </summary>
        private List<DbCommand> AppendTableDdlCommands(DataTable dt)
        {
            var commands = new List<DbCommand>();
            if (!TableOrViewExists(dt.TableName, true))
            {
                commands.Add(new SqlCommand(GetSqlCreateStatement(dt)));
                return commands;
            }
            var existingColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataTable existing = GetData("SELECT TOP 0 * FROM " + DecorateTableNameForSqlQuery(dt.TableName));
            if (existing != null)
                foreach (DataColumn c in existing.Columns)
                    existingColumns.Add(c.ColumnName);
            string insertTable = DecorateTableNameForSqlQuery(dt.TableName);
            foreach (DataColumn column in dt.Columns)
            {
                if (existingColumns.Contains(column.ColumnName))
                    continue;
                commands.Add(new SqlCommand("ALTER TABLE " + insertTable + " ADD " + GenerateDbColumnDefinition(column)));
            }
            return commands;
        }

        /// <summary>
        /// Runs everything in one transaction: first the record commands, then for each snapshot
        /// its create or alter commands followed by a bulk copy of its rows. Any failure rolls back
        /// all of it, logs the last statement or "SqlBulkCopy name", and rethrows. Null or
        /// column-less snapshots are skipped, and empty ones still get their schema commands.
        /// </summary>
        public void AppendRevisionTransaction(List<DbCommand> recordCommands, IList<DataTable> snapshotTables, Action<int> rowProgress = null)
        {
            // The schema commands are built before BeginTransaction because building them queries
            // the database through GetData. Its commands carry no transaction and would be
            // rejected while one is pending.
            var validSnapshots = new List<DataTable>();
            var ddlCommands = new List<List<DbCommand>>();
            if (snapshotTables != null)
                foreach (DataTable dt in snapshotTables)
                {
                    if (dt == null || dt.Columns.Count == 0)
                        continue;
                    validSnapshots.Add(dt);
                    ddlCommands.Add(AppendTableDdlCommands(dt));
                }
            SqlTransaction trans = connection.BeginTransaction();
            // Holds the text of the step in progress so the error log can show which one failed.
            string sql = null;
            try
            {
                if (recordCommands != null)
                    foreach (DbCommand cmd in recordCommands)
                    {
                        sql = cmd.CommandText;
                        cmd.Transaction = trans;
                        cmd.Connection = connection;
                        cmd.ExecuteNonQuery();
                    }
                for (int i = 0; i < validSnapshots.Count; i++)
                {
                    DataTable dt = validSnapshots[i];
                    foreach (DbCommand cmd in ddlCommands[i])
                    {
                        sql = cmd.CommandText;
                        cmd.Transaction = trans;
                        cmd.Connection = connection;
                        cmd.ExecuteNonQuery();
                    }
                    if (dt.Rows.Count == 0)
                        continue;
                    sql = "SqlBulkCopy " + dt.TableName;
                    long reported = 0;
                    // KeepNulls writes DBNull as NULL instead of applying column defaults. A
                    // timeout of 0 removes the time limit. Mapping columns by name means the order
                    // of dt's columns need not match the server table.
                    using (var bulk = new SqlBulkCopy(connection, SqlBulkCopyOptions.KeepNulls, trans))
                    {
                        bulk.DestinationTableName = DecorateTableNameForSqlQuery(dt.TableName);
                        bulk.BulkCopyTimeout = 0;
                        bulk.BatchSize = 10000;
                        foreach (DataColumn c in dt.Columns)
                            bulk.ColumnMappings.Add(c.ColumnName, c.ColumnName);
                        if (rowProgress != null)
                        {
                            // SqlRowsCopied reports a running total, so the delta against reported
                            // turns it into increments. For 5000 rows, events at 2000 and 4000
                            // pass 2000 each, and the check after WriteToServer reports the final
                            // 1000.
                            bulk.NotifyAfter = 2000;
                            bulk.SqlRowsCopied += (s, e) =>
                            {
                                int delta = (int)(e.RowsCopied - reported);
                                reported = e.RowsCopied;
                                if (delta > 0)
                                    rowProgress(delta);
                            };
                        }
                        bulk.WriteToServer(dt);
                    }
                    if (rowProgress != null && dt.Rows.Count > reported)
                        rowProgress((int)(dt.Rows.Count - reported));
                }
                trans.Commit();
            }
            catch (Exception err)
            {
                trans.Rollback();
                Log.Error(err.Message + ": <" + sql + ">", err);
                throw;
            }
        }

        private string BuildInsertStatement(DataTable dt, out List<string> parameters)
        {
            StringBuilder sql = new StringBuilder();
            parameters = new List<string>();
            sql.Append("INSERT INTO " + DecorateTableNameForSqlQuery(dt.TableName) + " (");
            int count = dt.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                string column = dt.Columns[i].ColumnName;
                string decorColumn = DecorateNameForSqlQuery(column);
                if (i != count - 1)
                    sql.Append(decorColumn + ", ");
                else
                    sql.Append(decorColumn + ") VALUES (");
                parameters.Add(String.Format("@p{0}", i));
            }
            for (int i = 0; i < count; i++)
            {
                if (i != count - 1)
                    sql.Append(parameters[i] + ", ");
                else
                    sql.Append(parameters[i] + ");");
            }
            return sql.ToString();
        }
        
        /// <summary>
        /// Throws when dt has no name or no columns, or when the column already exists, which
        /// ColumnExists checks by loading the table. It returns a list holding a single ALTER TABLE
        /// ADD command. Dt supplies only the table name, and column need not belong to it.
        /// </summary>
        public List<DbCommand> AddColumnToTableCommands(DataTable dt, DataColumn column)
        {
            if (String.IsNullOrEmpty(dt.TableName))
                throw new System.Exception("Table has no name.");
            if (dt.Columns.Count == 0)
                throw new System.Exception("Table is empty.");
            if (ColumnExists(dt.TableName, column.ColumnName, true))
                throw new System.Exception("Column " + column.ColumnName + " already exists in table " + dt.TableName + ".");
            List<DbCommand> commands = new List<DbCommand>();
            string insertTable = DecorateTableNameForSqlQuery(dt.TableName);
            // alter table
            StringBuilder sb = new StringBuilder();
            sb.Append("ALTER TABLE " + insertTable + " ADD " + GenerateDbColumnDefinition(column));
            string alterSql = sb.ToString();
            SqlCommand cmd = new SqlCommand() { Connection = connection, CommandText = alterSql };
            commands.Add(cmd);
            return commands;
        }

        /// <summary>
        /// Returns null when no user table of that name is listed. Otherwise it loads every row,
        /// names the DataTable after the table, and retypes its columns from the server metadata.
        /// </summary>
        public DataTable GetTableFromDatabase(string tableName)
        {
            if (!this.TableOrViewExists(tableName, true))
                return null;
            string selectSql = "SELECT * FROM " + DecorateTableNameForSqlQuery(tableName);
            DataTable dt = GetData(selectSql);
            dt.TableName = tableName;
            return CorrectDataTableTypes(dt, tableName);
        }

        /// <summary>
        /// For each column row in the metadata, the server type name is mapped to a .NET type. The
        /// column is replaced only when that type differs from the loaded one and
        /// SqliteAffinityHandler allows the conversion. Dt must contain every column named in the
        /// metadata of sourceTableName.
        /// </summary>
        public DataTable CorrectDataTableTypes(DataTable dt, string sourceTableName)
        {
            DataTable ti = GetTableInfo(sourceTableName);
            foreach (DataRow r in ti.Rows)
            {
                Type desiredVT = SqliteAffinityHandler.GetBuiltInDataType(r["type"] as string);
                string columnName = r["name"] as string;
                Type originalType = dt.Columns[columnName].DataType;
                if (originalType != desiredVT && SqliteAffinityHandler.CanRestoreDataFromSqlite(originalType, desiredVT))
                    ReplaceColumnDataType(dt, columnName, desiredVT);
            }
            return dt;
        }
        
        /// <summary>
        /// Returns without opening a transaction for a null or empty list. Each command is bound to
        /// the shared connection and the new transaction. The first failure rolls back every
        /// command already run, logs the message with that command's text, and rethrows the
        /// original exception.
        /// </summary>
        public void ExecuteNonQueryTransaction(List<DbCommand> commands)
        {
            if (commands == null || commands.Count == 0)
                return;
            SqlTransaction trans = connection.BeginTransaction();
            string sql = null;
            try
            {
                foreach (DbCommand cmd in commands)
                {
                    sql = cmd.CommandText;
                    cmd.Transaction = trans;
                    cmd.Connection = connection;
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception err)
            {
                trans.Rollback();
                Log.Error(err.Message + ": <" + sql + ">", err);
                throw;
            }
        }

        /// <summary>
        /// SqlConnection.Close may be called on an already closed connection, so repeated calls do
        /// nothing more.
        /// </summary>
        public void CloseConnection()
        {
            if (connection != null)
                connection.Close();
        }
    }
}
