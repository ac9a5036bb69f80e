using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using FenroNor.MigrationTool;

namespace FenroNor.PlantReporter.Revisions {
    /// <summary>
    /// Writes tables, views and rows to a SQL Server database described by a connection file. One
    /// connection is shared by all methods, and at most one transaction is open on it at a time.
    /// </summary>
    public class MsSqlHelper : IDataHelper {
        #region Private Members
        SqlConnection connection = null;
        private readonly string _user;
        private readonly string _password;
        private readonly string _dbName;
        private readonly DataLink _link;
        SqlTransaction transaction = null;
        /// <summary>
        /// Defaults to false. A GrantPublicRole entry in the connection file can turn it on.
        /// </summary>
        private readonly bool _grantPublicRole = false;

        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// Constructor, opens the connection with the database server.
        /// </summary>
        /// <param name="connectionFile">The path to the connection file</param>
        /// <param name="user">The user name</param>
        /// <param name="password">The password</param>
        public MsSqlHelper(string connectionFile, string user, string password)
        {
            // Stays null if the file cannot be read. ToConnectionString then fails on it when the
            // connection is built below.
            DataLink link = null;
            try
            {
                link = DataLink.FromXmlFile(connectionFile);
                _dbName = link.GetParameter("Initial Catalog").ToString();
                try
                {
                    // An optional setting. A missing or unparsable value is swallowed, so the
                    // default is kept.
                    var grantPublicRole = link.GetParameter("GrantPublicRole");
                    if (grantPublicRole != null && !string.IsNullOrEmpty(grantPublicRole.ToString()))
                    {
                        // Convert.ToBoolean accepts only "True" or "False", in any case. Other
                        // text throws and is ignored by the catch below.
                        _grantPublicRole = Convert.ToBoolean(grantPublicRole.ToString());
                    }
                }
                catch (Exception)
                { }
            }
            catch 
            {
            }
            _user = user;
            _password = password;
            _link = link;
            // Credentials are added to the string here, so _user and _password must be assigned
            // before this call.
            this.connection = new SqlConnection { ConnectionString = ToConnectionString(_link) };


            // The catalog is removed so the connection opens on the server default. This lets
            // CreateDatabase work before the target database exists.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connection.ConnectionString);
            builder.Remove("Initial Catalog");
            this.connection.ConnectionString = builder.ConnectionString;
            
            this.connection.Open();
        }

        /// <summary>
        /// Checks sys.databases on a separate short-lived connection. When the database exists, it
        /// also switches the shared connection to it as a side effect.
        /// </summary>
        public  bool IsDBExists()
        {
            string statement = "select * from sys.Databases where Name=@name";
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ToConnectionString(_link));
            builder.Remove("Initial Catalog");
            DataTable dt = new DataTable();
            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                var command = new SqlCommand(statement, connection);
                command.Parameters.AddWithValue("@name", (object)_dbName ?? DBNull.Value);
                connection.Open();
                var reader = command.ExecuteReader();
                dt.Load(reader);
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                // This uses the shared field, not the local connection closed above, so later
                // commands run in the target database.
                connection.ChangeDatabase(_dbName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Joins every link parameter as name=value, except the two settings this tool reads
        /// itself. Credentials are added only when they are non-empty.
        /// </summary>
        public string ToConnectionString(DataLink link)
        {
            string connectionString = "";
            foreach (DatabaseLinkParameter param in link)
            {
                // DatabaseEngine and GrantPublicRole are not valid SqlClient keywords. Passing
                // them would make the connection string be rejected.
                if (param!= null && !param.name.Equals("DatabaseEngine") && !param.name.Equals("GrantPublicRole"))
                {
                    connectionString = connectionString + param.name + "=" + param.value.ToString() + ";";
                }
            }
            if (!string.IsNullOrEmpty(_user))
            {
                connectionString = connectionString + "User ID = " + _user + ";";
            }
            if (!string.IsNullOrEmpty(_password))
            {
                connectionString = connectionString + " Password = " + _password + ";";
            }
            return connectionString;
        }
        /// <summary>
        /// Generates a create statement for the given DataTable so that
        /// it can be imported into the database.
        /// </summary>
        /// <param name="dt">DataTable to create the sql statement for.</param>
        /// <param name="autoIncrementSeed">Optional argument (may be null). If given, will override
        /// the autoIncrement column seed value.</param>
        /// <param name="clusteredPrimaryKey">If true, the PRIMARY KEY is created as CLUSTERED.</param>
        /// <param name="ignorePrimaryKeys">If true, PRIMARY KEY will not be included in the 
        /// create statement.</param>
        /// <param name="hasIdentityColumns">Set to true if the table has IDENTITY columns.</param>
        /// <returns>The sql create statement that can create the given table.</returns>
        private string GetSqlCreateStatement(DataTable dt,
                    long? autoIncrementSeed, bool clusteredPrimaryKey,
                    bool ignorePrimaryKeys, out bool hasIdentityColumns)
        {
            // Returns null for a missing table or a table with no columns. The caller then adds a
            // command with no text.
            hasIdentityColumns = false;

            if (dt == null || dt.Columns.Count == 0)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("CREATE TABLE {0} (",
                DecorateNameForSqlQuery(dt.TableName)));

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dataColumn = dt.Columns[i];
                string columnName = DecorateNameForSqlQuery(dt.Columns[i].ColumnName);
                string datatypeName = MsSqlAffinityHandler.GetSqliteTypeName(dt.Columns[i].DataType);
                // Only the default string mapping is resized. A MaxLength of 100 gives
                // varchar(100). 8000 or more gives varchar(max), because varchar(n) cannot go
                // above 8000.
                if (datatypeName=="varchar(255)" && dataColumn.MaxLength != -1 && dataColumn.MaxLength != 255)
                {
                    if (dataColumn.MaxLength >= 8000)
                    {
                        datatypeName = "varchar(max)";

                    }else
                    {
                        datatypeName = string.Format("varchar({0})", dataColumn.MaxLength);
                    }
                }
                string nullableString = dt.Columns[i].AllowDBNull ? string.Empty : "NOT NULL";
                string autoIncrement = string.Empty;
                if (dataColumn.AutoIncrement)
                {
                    // A seed of 0 is raised to 1. An explicit autoIncrementSeed argument replaces
                    // either value.
                    long seedValue = dataColumn.AutoIncrementSeed == 0 ? 1 : dataColumn.AutoIncrementSeed;
                    long stepValue = dataColumn.AutoIncrementStep;
                    if (autoIncrementSeed.HasValue)
                    {
                        seedValue = autoIncrementSeed.Value;
                    }
                    autoIncrement = string.Format("IDENTITY ({0},{1})", seedValue, stepValue);
                    hasIdentityColumns = true;
                }
                // Empty parts leave extra spaces, for example "[Id] int  ". SQL Server ignores
                // them.
                string columnDefinition = string.Format("{0} {1} {2} {3}", columnName, datatypeName, nullableString, autoIncrement);

                if (i < dt.Columns.Count - 1)
                {
                    sb.Append(string.Format("{0}, ", columnDefinition));
                }
                else
                {
                    sb.Append(columnDefinition);
                }
            }

            if (!ignorePrimaryKeys && dt.PrimaryKey != null && dt.PrimaryKey.Length != 0)
            {
                List<string> primaryKeys = new List<string>();
                foreach (DataColumn dc in dt.PrimaryKey)
                {
                    primaryKeys.Add(DecorateNameForSqlQuery(dc.ColumnName));
                }

                if (clusteredPrimaryKey)
                {
                    sb.Append(string.Format(",PRIMARY KEY CLUSTERED ({0})", string.Join(",", primaryKeys.ToArray())));
                }
                else
                {
                    sb.Append(string.Format(",PRIMARY KEY ({0})", string.Join(",", primaryKeys.ToArray())));
                }
            }
            // An optional List<string> of column names under the key "unique" becomes one
            // table-wide UNIQUE constraint.
            if (dt.ExtendedProperties.ContainsKey("unique"))
            {
                var list = dt.ExtendedProperties["unique"] as List<string>;
                if (list != null && list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // The list is decorated in place. Calling this twice on the same DataTable
                        // would bracket the names twice.
                        list[i] = DecorateNameForSqlQuery(list[i]);
                    }
                    // The table name is used undecorated inside the constraint name.
                    string statement = ",CONSTRAINT " + dt.TableName + "_unique_constaraint UNIQUE(" 
                        + string.Join(",", list.ToArray()) + ")";
                    sb.Append(statement);
                }
            }
            sb.Append(");");
            return sb.ToString();
        }

        private string GetTableSqlDropStatement(string tableName)
        {
            return string.Format("DROP TABLE {0}", DecorateNameForSqlQuery(tableName));
        }

        private string GetViewSqlDropStatement(string tableName)
        {
            return string.Format("DROP VIEW {0}", DecorateNameForSqlQuery(tableName));
        }

        /// <summary>
        /// A column's type cannot change once it holds data. So the converted values are copied
        /// into a new column under a random unused name, which then replaces the old column at the
        /// same position.
        /// </summary>
        private void ReplaceColumnDataType(DataTable dt, string columnName, Type actualType)
        {
            if (dt == null || string.IsNullOrEmpty(columnName) || actualType == null)
            {
                return;
            }
            int columnIndex = dt.Columns.IndexOf(columnName);
            if (columnIndex < 0)
            {
                return;
            }

            Random rd = new Random(DateTime.Now.Millisecond);
            string rdName = rd.Next().ToString();

            while (dt.Columns.Contains(rdName))
            {
                rdName = rd.Next().ToString();
            }

            DataColumn tempDataColumn = new DataColumn(rdName, actualType);
            dt.Columns.Add(tempDataColumn);

            foreach (DataRow row in dt.Rows)
            {
                row[rdName] = SqliteAffinityHandler.RestoreDataFromSqlite(row[columnName], actualType);
            }

            // The new column is renamed only after the old one is removed, because the name would
            // otherwise clash.
            dt.Columns.RemoveAt(columnIndex);
            tempDataColumn.ColumnName = columnName;
            tempDataColumn.SetOrdinal(columnIndex);
        }
        #endregion

        #region Public Methods
        #region Connection Methods
        /// <summary>
        /// When the database exists and deleteDatabaseIfExists is false, it is kept as is and
        /// nothing else runs.
        /// </summary>
        public void CreateDatabase(bool deleteDatabaseIfExists)
        {

            if (IsDBExists())
            {
                if (deleteDatabaseIfExists)
                {
                    // SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions so the DROP is not
                    // blocked. The switch to master moves this connection off the database first.
                    string statement = string.Format("USE master;ALTER DATABASE {0} SET SINGLE_USER WITH ROLLBACK IMMEDIATE;DROP DATABASE {0};", DecorateNameForSqlQuery(_dbName));
                    var command = new SqlCommand { Connection = connection, CommandText = statement };
                    command.ExecuteNonQuery();
                }
                else
                {
                    return;
                }
            }

            string statement2 = "CREATE DATABASE " + DecorateNameForSqlQuery(_dbName);
            var command2 = new SqlCommand { Connection = connection, CommandText = statement2 };
            command2.ExecuteNonQuery();
            // All later commands on the shared connection target the new database.
            connection.ChangeDatabase(_dbName);
            if (_grantPublicRole)
            {
                var command3 = new SqlCommand { Connection = connection, CommandText = "grant control to public" };
                command3.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Opens a separate connection including the catalog. The databasePath argument is not
        /// used.
        /// </summary>
        public SqlConnection OpenSqliteConnection(string databasePath)
        {
            SqlConnection connection = new SqlConnection { ConnectionString = ToConnectionString(_link) };

            connection.Open();
            return connection;
        }
        /// <summary>
        /// Wraps the name in brackets and doubles any ']'. For example a]b becomes [a]]b]. Null or
        /// empty input returns null.
        /// </summary>
        public string DecorateNameForSqlQuery(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return string.Format("[{0}]", name.Replace("]", "]]"));
        }
        public bool TableOrViewExists(string tableName, bool isTable)
        {
            if (connection == null)
            {
                return false;
            }

            List<string> names = GetTableOrViewNames(isTable);
            if (names == null)
            {
                return false;
            }

            // The match is case-sensitive and uses the bare name, not the bracketed one.
            return names.Contains(tableName);
        }
        public DataTable GetData(string selectStatement)
        {
            if (connection == null || string.IsNullOrEmpty(selectStatement))
            {
                return null;
            }
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = selectStatement;
                command.Connection = connection;
                // Reads join the open transaction when there is one. SqlClient rejects commands on
                // a connection with a pending transaction unless they are enlisted in it.
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                using (DbDataReader rs = command.ExecuteReader())
                {
                    DataTable dataTable = new DataTable();
                    dataTable.Load(rs);
                    rs.Close();

                    return dataTable;
                }
            }
        }
        /// <summary>
        /// Returns a DataTable containing 6 columns describing the
        /// columns of the given table. The table has following columns:
        /// cid(int), name(text), type(text), notnull(bool), dflt_value(string), pk(bool).
        /// </summary>
        /// <param name="tableName">name of table</param>
        /// <returns></returns>
        public DataTable GetTableInfo(string tableName)
        {
            if (connection == null || string.IsNullOrEmpty(tableName))
            {
                return null;
            }
            // The decorated name is embedded as a string literal inside OBJECT_ID, so single
            // quotes are doubled. Columns in several indexes can appear more than once.
            string statement = string.Format(@"SELECT 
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
    c.object_id = OBJECT_ID('{0}')", DecorateNameForSqlQuery(tableName).Replace("'", "''"));

            return GetData(statement);
        }
        /// <summary>
        /// Returns a list containing all the table or view names in the current opened database.
        /// </summary>
        /// <returns>The table or view names in the database or null if there is no connection.</returns>
        public List<string> GetTableOrViewNames(bool tables)
        {
            if (connection == null)
            {
                return null;
            }

            string tableType = tables ? "U" : "V";

            // xtype U covers user tables and V covers views. Column 0 of sysobjects is the name.
            string statement = string.Format("SELECT * FROM sysobjects WHERE [xtype]='{0}' ORDER BY name;", tableType);
            DataTable dt = GetData(statement);

            List<string> tableNames = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                tableNames.Add((string)dr[0]);
            }

            return tableNames;
        }
        /// <summary>
        /// Drops a table if it exists in the database.
        /// </summary>
        /// <param name="tableName">The name of the table to drop.</param>
        public void DropTableIfExists(string tableName)
        {
            if (string.IsNullOrEmpty(tableName) || !TableOrViewExists(tableName, isTable: true))
            {
                return;
            }
            string sqlStatement = GetTableSqlDropStatement(tableName);
            // Runs outside any transaction, so this fails if a transaction is currently open.
            var command2 = new SqlCommand { Connection = connection, CommandText = sqlStatement };

            command2.ExecuteNonQuery();
        }
        /// <summary>
        /// Inserts all rows of the given DataTable using the given insert statement.
        /// </summary>
        /// <param name="dt">DataTable to Insert.</param>
        public void InsertTable(DataTable dt, string insertStatement, List<string> parameters)
        {
            ExecuteNonQueryTransaction(InsertTableCommands(dt, insertStatement, parameters));
        }
        /// <summary>
        /// Returns the insert commands needed for adding all the rows in the
        /// given DataTable to the database. 
        /// </summary>
        /// <param name="dt">DataTable.</param>
        /// <returns>A list of DbCommand that need to run in order to add the given
        /// table in the database when executed (using ExecuteNonQueryTransaction(...)).</returns>
        public List<DbCommand> InsertTableCommands(DataTable dt,
            string insertStatement, List<string> parameters)
        {
            List<DbCommand> commands = new List<DbCommand>();
            foreach (DataRow row in dt.Rows)
            {
                SqlCommand command = new SqlCommand { CommandText = insertStatement };
                // Parameters are paired with columns by position. The parameters list needs at
                // least one name per column.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    object value;
                    if (dt.Columns[i].DataType == typeof(char))
                    {
                        // char values are sent as their numeric code. For example 'A' becomes 65.
                        value = SqliteAffinityHandler.PrepareDataForSqlite(row[i]);
                    }
                    else
                    {
                        value = row[i];
                    }
                    command.Parameters.AddWithValue(parameters[i], value);
                }
                command.Connection = connection;
                commands.Add(command);
            }
            return commands;
        }

        /// <summary>
        /// Returns the commands that create a table in the database with the columns of the
        /// given data table and insert its data. If the table already exists, it is dropped first.
        /// </summary>
        /// <param name="dt">DataTable to copy.</param>
        /// <param name="autoIncrementSeed">Optional argument (may be null) that overrides the seed
        /// of the auto increment columns of the table.
        /// </param>
        /// <param name="ignorePrimaryKeys">Argument that will leave out primary key definitions
        /// in the table creation, if it is set to true. </param>
        /// <param name="clusteredPrimaryKey">Argument that will decide if primary key index 
        /// should be clustered in the table creation.</param>
        /// <param name="overwriteExisting">Argument that will, if set to false, abort the operation 
        /// if the table already exists.</param>
        public List<DbCommand> CreateAndInsertTableCommands(DataTable dt,
                    long? autoIncrementSeed, bool clusteredPrimaryKey,
            bool ignorePrimaryKeys, bool overwriteExisting)
        {
            // Checks run in order: no name, then no columns, then a name clash when overwriting is
            // off.
            if (string.IsNullOrEmpty(dt.TableName))
            {
                throw new Exception("Table has no name.");
            }
            if (dt.Columns.Count == 0)
            {
                throw new Exception("Table is empty.");
            }
            bool existed = TableOrViewExists(dt.TableName, isTable: true);
            if (existed && !overwriteExisting)
            {
                throw new Exception(string.Format("Table {0} already exists in the database.", dt.TableName));
            }

            List<DbCommand> commandList = new List<DbCommand>();
            // check if the table exists and drop it.
            if (existed)
            {
                string dropStatement = GetTableSqlDropStatement(dt.TableName);
                commandList.Add(new SqlCommand(dropStatement));
            }

            // create table.
            bool hasIdentityColumns;
            string createStatement = GetSqlCreateStatement(dt, autoIncrementSeed, clusteredPrimaryKey, ignorePrimaryKeys, out hasIdentityColumns);
            commandList.Add(new SqlCommand(createStatement));
            // Without IDENTITY_INSERT ON, inserts giving explicit values for identity columns are
            // rejected. It is turned off again after the rows, since only one table per session
            // may have it on.
            if (hasIdentityColumns)
            {
                string statement = string.Format("SET IDENTITY_INSERT {0} ON", DecorateNameForSqlQuery(dt.TableName));
                commandList.Add(new SqlCommand(statement));
            }
            StringBuilder sqlStatement = new StringBuilder();
            // insert statement
            List<string> paramters = new List<string>();
            sqlStatement.Append(string.Format("INSERT INTO {0} (", DecorateNameForSqlQuery(dt.TableName)));
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string columnName = DecorateNameForSqlQuery(dt.Columns[i].ColumnName);
                if (i != dt.Columns.Count - 1)
                {
                    sqlStatement.Append(string.Format("{0}, ", columnName));
                }
                else
                {
                    sqlStatement.Append(string.Format("{0}) VALUES (", columnName));
                }
                // Parameters are named by column position. Three columns give @p0, @p1 and @p2.
                paramters.Add(string.Format("@p{0}", i));
            }
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (i != dt.Columns.Count - 1)
                {
                    sqlStatement.Append(string.Format("{0}, ", paramters[i]));
                }
                else
                {
                    sqlStatement.Append(string.Format("{0});", paramters[i]));
                }
            }

            string insert = sqlStatement.ToString();
            commandList.AddRange(InsertTableCommands(dt, insert, paramters));
            if (hasIdentityColumns)
            {
                string statement = string.Format("SET IDENTITY_INSERT {0} OFF", DecorateNameForSqlQuery(dt.TableName));
                commandList.Add(new SqlCommand(statement));
            }
            return commandList;
        }

        /// <summary>
        /// Returns a DataTable containing all the data of the given table in the
        /// database.
        /// </summary>
        /// <param name="tableName">The name of the table to get data from.</param>
        /// <returns>A DataTable containing the data of the table.</returns>
        public DataTable GetTableFromDatabase(string tableName)
        {
            if (!TableOrViewExists(tableName, isTable: true))
            {
                return null;
            }
            string statement = string.Format("SELECT * FROM {0}", DecorateNameForSqlQuery(tableName));

            DataTable dt = GetData(statement);

            DataTable schema = GetTableInfo(tableName);
            foreach (DataRow row in schema.Rows)
            {
                // Try to set the column datatypes to the ones specified in the table.
                Type actualType = SqliteAffinityHandler.GetBuiltInDataType(row["type"] as string);
                string columnName = row["name"] as string;
                Type returnedType = dt.Columns[columnName].DataType;
                // Columns are converted only when the read type differs from the stored type name
                // and the pair is supported. Other columns are left as read.
                if (!returnedType.Equals(actualType))
                {
                    if (SqliteAffinityHandler.CanRestoreDataFromSqlite(returnedType, actualType))
                    {
                        ReplaceColumnDataType(dt, columnName, actualType);
                    }                    
                }                
            }

            return dt;
        }
        /// <summary>
        /// Executes multiple database commands as one transaction. This method
        /// does not open neither write or close the database.
        /// </summary>
        /// <param name="commands">The list of commands to execute. The exception is forwarded.</param>
        public void ExecuteNonQueryTransaction(List<DbCommand> commands)
        {

            if (commands == null || commands.Count == 0)
            {
                return;
            }

            // A transaction already open is reused, but it is still committed or rolled back when
            // this call ends.
            BeginTransaction();
            try
            {
                foreach (DbCommand command in commands)
                {
                    command.Transaction = transaction;
                    command.Connection = connection;
                    command.ExecuteNonQuery();
                }
                EndTransaction(true);
            }
            catch (Exception)
            {
                // Rolls back, then rethrows, so the caller sees the original error and no partial
                // changes remain.
                EndTransaction(false);
                throw;
            }
        }
        /// <summary>
        /// Returns the commands that create a view from the given select statement.
        /// </summary>
        /// <param name="name">The name of the view.</param>
        /// <param name="definition">the definition of the view.</param>
        public List<DbCommand> CreateView(string name, string definition)
        {
            List<DbCommand> commands = new List<DbCommand>();
            if (TableOrViewExists(name, isTable: false))
            {
                string dropView = GetViewSqlDropStatement(name);
                commands.Add(new SqlCommand(dropView));
            }
            // The definition is appended verbatim. The returned commands are not run here.
            string createView = "CREATE VIEW " + DecorateNameForSqlQuery(name) + " AS " + definition;
            SqlCommand cmd = new SqlCommand { CommandText = createView, Connection = connection };
            commands.Add(cmd);
            return commands;
        }
        /// <summary>
        /// Closes the database connection. No methods should be called after
        /// calling this method.
        /// </summary>
        public void CloseConnection()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }
        public void BeginTransaction()
        {
            if (transaction == null)
            {
                // A second call while a transaction is open keeps the existing one.
                transaction = connection.BeginTransaction();
            }
        }
        public void EndTransaction(bool isCommit)
        {
            if (transaction == null)
            {
                return;
            }
            if (isCommit)
            {
                transaction.Commit();
            }
            else
            {
                transaction.Rollback();
            }
            transaction.Dispose();
            // Clearing the field lets the next BeginTransaction start a new transaction. Commands
            // then stop enlisting in a finished one.
            transaction = null;
        }
        #endregion        
        #endregion
    }
}
