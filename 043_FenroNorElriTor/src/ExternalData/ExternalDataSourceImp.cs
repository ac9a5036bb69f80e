using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor.ExternalData;

/// <summary>
/// Implémentation de base d'une source de donnée SQL externe
/// </summary>
public abstract class ExternalDataSourceImp
{
    protected DbConnection _connection;
    protected TableCollection _tables = new TableCollection();
    protected ViewCollection _views = new ViewCollection();
    protected Dictionary<string, ColumnDescriptorCollection> _tableOrViewColumnsDict = new Dictionary<string, ColumnDescriptorCollection>();

    public static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

    #region Properties

    public abstract string DataLinkPath { get; }

    public bool IsConnected
    {
        get
        {
            // Reading this property has a side effect: it tries to open the connection. While the
            // source is suppressed, each read logs the error and returns at once.
            try
            {
                // If the data link can't be opened, swallow the connection error:
                // consumers treat "not connected" as "source unavailable".
                Connect(null, null);
            }
            catch (Exception e)
            {
                Log.Error($"[{nameof(IsConnected)}]", e);
            }

            // This checks that a connection object exists and is open, so a failed open
            // reports false.
            return _connection != null && _connection.State == ConnectionState.Open;
        }
    }

    protected abstract DbConnection Connection { get; }

    protected abstract DbDataAdapter DataAdapter { get; }

    protected abstract DbCommand Command { get; }

    protected abstract DataTable TablesSchema { get; }

    protected abstract DataTable ViewsSchema { get; }

    protected abstract DataTable ColumnsSchema { get; }

    public StringCollection TableNames
    {
        get
        {
            if (!IsConnected)
            {
                Connect();
            }
            // This re-check relies on IsConnected, which is true only when the connection is
            // open. An unreachable source therefore fails in Connect above or at this throw.
            if (!IsConnected)
            {
                throw new Exception("Could not connect to database");
            }
            // The table list is built only once. It is cached until Reload clears it, so tables
            // created later are not seen until then.
            if (_tables.IsNull)
            {
                CacheTables();
            }
            return _tables.Names;
        }
    }

    public StringCollection ViewsNames
    {
        get
        {
            if (!IsConnected)
            {
                Connect();
            }
            if (!IsConnected)
            {
                throw new Exception("Could not connect to database");
            }
            if (_views.IsNull)
            {
                CacheViews();
            }
            return _views.Names;
        }
    }

    protected abstract string DefaultSchemaName { get; }

    public PathVariables PathVariables { get; set; }

    #endregion

    /// <summary>
    /// Crée le paramètre d'une colonne modifiée
    /// </summary>
    protected abstract DbParameter ParameterModified(DataColumn col);

    /// <summary>
    /// Crée le paramètre d'une colonne de jointure
    /// </summary>
    protected abstract DbParameter ParameterLinked(DataColumn col);

    /// <summary>
    /// Method virtuelle pure permettant de changer la chaine de connexion
    /// </summary>
    protected abstract string CreateConnectionString();

    /// <summary>
    /// Method virtuelle pure permettant d'implanter le code de SelectCommand
    /// </summary>
    /// <param name="selectStatement"></param>
    /// <returns></returns>
    protected abstract DbCommand SelectCommand(string selectStatement);

    /// <summary>
    /// Method virtuelle pure permettant d'implanter le code de SelectCommand avec paramètres
    /// </summary>
    /// <param name="selectStatement"></param>
    /// <returns></returns>
    protected abstract DbCommand SelectCommand(string selectStatement, List<System.Collections.Generic.KeyValuePair<string, object>> parameters);

    #region Connexion Methods

    // Cache of connection strings that recently failed to open. Without this,
    // every IsConnected / GetData / TableNames call against an unreachable
    // source re-pays the connection timeout.
    private static readonly TimeSpan _unreachableSuppression = TimeSpan.FromSeconds(60);
    /// <summary>
    /// Keyed by the full connection string, so two sources that build the same string share one
    /// suppression entry. The value is the UTC time until which connecting is skipped. The
    /// dictionary is static and concurrent because every instance reads and writes it.
    /// </summary>
    private static readonly ConcurrentDictionary<string, DateTime> _unreachableConnections = new ConcurrentDictionary<string, DateTime>();

    /// <summary>
    /// Returns true only while the stored deadline is still in the future. An expired entry is
    /// removed on the first lookup after it lapses, so the next connect tries the source again. A
    /// null or empty string is never suppressed.
    /// </summary>
    private static bool IsRecentlyUnreachable(string connectionString)
    {
        if (string.IsNullOrEmpty(connectionString))
        {
            return false;
        }

        if (_unreachableConnections.TryGetValue(connectionString, out DateTime suppressedUntil))
        {
            if (DateTime.UtcNow < suppressedUntil)
            {
                return true;
            }

            _unreachableConnections.TryRemove(connectionString, out _);
        }

        return false;
    }

    /// <summary>
    /// Tente une connexion avec de nouveaux credentials utilisateur
    /// </summary>
    /// <param name="user">Utilisateur</param>
    /// <param name="password">Mot de passe</param>
    public void Connect(string user, string password)
    {
        // The connection object is created lazily and reused until Disconnect sets it back to
        // null. The open step below runs only when the state is not Open, so calling this on a
        // live connection does nothing.
        if (_connection == null)
        {
            _connection = Connection;
        }

        if (_connection.State != ConnectionState.Open)
        {
            string connectionString = CreateConnectionString();
            _connection.ConnectionString = connectionString;

            // The connection string is assigned before this check, so the connection reflects the
            // current credentials even when the open is skipped. While suppressed, the open is
            // never attempted and callers get an immediate exception instead of waiting through a
            // timeout.
            if (IsRecentlyUnreachable(connectionString))
            {
                throw new Exception($"Skipping data source '{DataLinkPath}': it was unreachable a moment ago.");
            }

            try
            {
                _connection.Open();
                // A successful open clears any earlier failure for this string, so one success
                // ends the suppression at once.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    _unreachableConnections.TryRemove(connectionString, out _);
                }
            }
            catch (Exception)
            {
                // Every failed open sets the deadline to now plus 60 seconds, overwriting any
                // earlier one. For example, a failure at 10:00:00 UTC suppresses attempts until
                // 10:01:00 UTC. The original exception is then rethrown unchanged.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    _unreachableConnections[connectionString] = DateTime.UtcNow.Add(_unreachableSuppression);
                }
                throw;
            }
        }
    }

    /// <summary>
    /// Tente une connexion avec les credentials utilisateurs actuel
    /// </summary>
    public void Connect() => Connect(null, null);

    /// <summary>
    /// Déconnecte l'implementor
    /// </summary>
    public void Disconnect()
    {
        if (_connection != null)
        {
            _connection.Close();
            _connection.Dispose();
            _connection = null;
        }
    }

    #endregion

    #region Methods

    private DataColumn GetDataColumnForDataType(DataTable columnSchemaTable)
    {
        if (columnSchemaTable.Columns.Contains("DataType"))
        {
            return columnSchemaTable.Columns["DataType"];
        }

        return null;
    }

    private DataColumn GetDataColumnForColumnName(DataTable columnSchemaTable)
    {
        if (columnSchemaTable.Columns.Contains("COLUMN_NAME"))
        {
            return columnSchemaTable.Columns["COLUMN_NAME"];
        }

        if (columnSchemaTable.Columns.Contains("ColumnName"))
        {
            return columnSchemaTable.Columns["ColumnName"];
        }

        return null;
    }

    /// <summary>
    /// Retoune la structure d'une table externe
    /// </summary>
    /// <param name="tableName">Nom de la table à requêter</param>
    /// <param name="reConnect">Précise si on doit déconnecter la connexion automatiquement à la fin des opérations</param>
    public ColumnDescriptorCollection GetTableColumns(string tableName, bool reConnect = false)
    {
        // When reConnect is true, the connection is torn down and reopened, and the per-table
        // column cache below is bypassed. The freshly read columns then replace the cached entry.
        if (reConnect && _connection != null)
        {
            Disconnect();
        }

        if (_connection == null)
        {
            Connect();
        }

        if (_connection == null)
        {
            return null;
        }

        // A cached entry is returned only if it is non-null. Failed reads are never cached,
        // because only a non-null result is stored below.
        if (!reConnect && _tableOrViewColumnsDict.ContainsKey(tableName))
        {
            ColumnDescriptorCollection listColumns = _tableOrViewColumnsDict[tableName];
            if (listColumns != null)
            {
                return listColumns;
            }
        }

        ColumnDescriptorCollection columnDescriptors = null;

        // Sql statement
        string cmdText = null;

        try
        {
            cmdText = CreateSelectStatement(tableName);

            using var dbCommand = _connection.CreateCommand();

            dbCommand.CommandText = cmdText;
            dbCommand.Prepare();

            // SchemaOnly reads column metadata without fetching rows, so large tables cost the
            // same as empty ones.
            using var reader = dbCommand.ExecuteReader(CommandBehavior.SchemaOnly);
            using var schemaTable = reader.GetSchemaTable();

            // Providers name the column-name field either "COLUMN_NAME" or "ColumnName". If
            // neither field, or no "DataType" field, is present, the result is null rather than an
            // empty collection.
            DataColumn columnNameDataColumn = GetDataColumnForColumnName(schemaTable);
            if (columnNameDataColumn != null)
            {
                var typeDataColumn = GetDataColumnForDataType(schemaTable);
                if (typeDataColumn != null)
                {
                    foreach (DataRow myRow in schemaTable.Rows)
                    {
                        string columnName = (string)myRow[columnNameDataColumn];
                        Type columnType = (Type)myRow[typeDataColumn];

                        ColumnDescriptor columnDesc = new ColumnDescriptor(columnName, columnType);

                        columnDescriptors ??= new ColumnDescriptorCollection();

                        columnDescriptors.Add(columnDesc);
                    }
                }
            }

            reader.Close();
        }
        catch (Exception e)
        {
            Log.Debug($"[{nameof(GetTableColumns)}] - cmd: " + cmdText);
            Log.Debug($"[{nameof(GetTableColumns)}] - ex", e);
        }

        if (columnDescriptors != null)
        {
            _tableOrViewColumnsDict[tableName] = columnDescriptors;
        }

        return columnDescriptors;
    }

    /// <summary>
    /// Retoune le nom des colonnes d'une table externe
    /// </summary>
    /// <param name="tableName">Nom de la table à requêter</param>
    public List<string> GetTableColumnNames(string tableName)
    {
        if (_connection == null)
        {
            Connect();
        }

        if (_connection == null)
        {
            return null;
        }

        var columnNames = new List<string>();
        string cmdText = CreateSelectStatement(tableName);

        try
        {
            using var dbCommand = _connection.CreateCommand();

            dbCommand.CommandText = cmdText;
            dbCommand.Prepare();

            using var reader = dbCommand.ExecuteReader(CommandBehavior.SchemaOnly);
            using var schemaTable = reader.GetSchemaTable();

            DataColumn columnNameDataColumn = GetDataColumnForColumnName(schemaTable);
            if (columnNameDataColumn != null)
            {
                foreach (var myRow in schemaTable.Rows)
                {
                    var columnName = (string)((DataRow)myRow)[columnNameDataColumn];
                    columnNames.Add(columnName);
                }
            }
        }
        catch (Exception e)
        {
            Log.Error($"[{nameof(GetTableColumnNames)}] - ex", e);
        }

        return columnNames;
    }

    /// <summary>
    /// Retourne les lignes de la table indiquée avec les colonnes indiquées
    /// </summary>
    /// <param name="tableName">Nom de la table</param>
    /// <param name="columns">Nom des colonnes sélectionnées</param>
    /// <returns>Un DataTable avec le nom 'tableName' contenant les colonnes demandées</returns>
    public virtual DataTable GetDataTable(string tableName, StringCollection columns)
    {
        if (_connection == null)
        {
            Connect();
        }

        if (_connection == null)
        {
            return null;
        }

        // With one or more columns, only distinct combinations of those columns come back. Without
        // any, every row and every column is returned.
        string selectCmd = columns is { Count: > 0 }
            ? CreateSelectDistinctStatement(tableName, columns)
            : CreateSelectStatement(tableName);

        using (DbCommand selectCommand = _connection.CreateCommand())
        {
            selectCommand.CommandText = selectCmd;
            selectCommand.Prepare();

            using (DbDataReader rdr = selectCommand.ExecuteReader())
            {
                var dataTable = new DataTable();

                dataTable.Load(rdr);

                rdr.Close();

                dataTable.TableName = tableName;

                return dataTable;
            }
        }
    }

    /// <summary>
    /// Retourne les lignes de la requête select indiquée
    /// </summary>
    /// <param name="sqlSelectQuery">Requête select à exécuter</param>
    public virtual DataTable GetData(string sqlSelectQuery, List<System.Collections.Generic.KeyValuePair<string, object>> parameters)
    {
        if (_connection == null)
        {
            Connect();
        }

        if (_connection == null)
        {
            return null;
        }

        using (DbCommand selectCommand = SelectCommand(sqlSelectQuery, parameters))
        {
            selectCommand.Prepare();

            using (DbDataReader rdr = selectCommand.ExecuteReader())
            {
                var dataTable = new DataTable();
                dataTable.Load(rdr);
                rdr.Close();
                return dataTable;
            }
        }
    }

    /// <summary>
    /// Retourne les lignes de la requête select indiquée
    /// </summary>
    /// <param name="sqlSelectQuery">Requête select à exécuter</param>
    public virtual DataTable GetData(string sqlSelectQuery)
    {
        if (_connection == null)
        {
            Connect();
        }

        if (_connection == null)
        {
            return null;
        }

        using (DbCommand selectCommand = _connection.CreateCommand())
        {
            selectCommand.CommandText = sqlSelectQuery;
            selectCommand.Prepare();

            using (DbDataReader rdr = selectCommand.ExecuteReader())
            {
                var dataTable = new DataTable();

                dataTable.Load(rdr);

                rdr.Close();

                return dataTable;
            }
        }
    }

    /// <summary>
    /// Detecter si la table ou la vue est modifiable par le moteur Oracle.
    /// </summary>
    /// <param name="tableOrViewName">Nom de la table ou de la vue</param>
    public bool IsUpdatable(string tableOrViewName)
    {
        // Any name found in the table list counts as updatable. A view counts as updatable unless
        // its cached IS_UPDATABLE flag is false.
        if (TableNames.Contains(tableOrViewName))
        {
            return true;
        }

        if (ViewsNames.Contains(tableOrViewName))
        {
            if (_views[tableOrViewName] is ViewSchemaCache viewSchema)
            {
                return viewSchema.IsUpdateable;
            }
        }

        return false;
    }

    /// <summary>
    /// Retourne le nom de l'objet décoré (table,view,colonne) suivant le moteur Oracle ou SqlServer.
    /// </summary>
    /// <param name="name">Nom de l'objet</param>
    /// <returns>Le nom de l'objet décoré</returns>
    public string DecorateDbEntityName(string name)
    {
        // This always uses square brackets, even for Oracle. The provider-aware quoting is done by
        // DecorateTableName and DecorateColumnName.
        return $"[{name}]";
    }

    /// <summary>
    /// Enregistre les modications effectuées sur un DataTable.
    /// On utilise une transaction pour garantir la cohérence en cas d'erreur.
    /// </summary>
    /// <param name="table">Données à enregistrer</param>
    /// <param name="changedRows">Lignes modifiées (indique les colonnes modifiées)</param>
    /// <param name="linkColumns">Colonnes de jointure (pour retrouver la ligne à modifier)</param>
    public void CommitDataTableChanges(DataTable table, Dictionary<DataRow, StringCollection> changedRows, StringCollection linkColumns)
    {
        // The table's TableName must match a cached table or view name. It is also used as the
        // target of the generated UPDATE statement.
        string tableOrViewName = table.TableName;

        if (ViewsNames.Contains(tableOrViewName))
        {
            if (_views[tableOrViewName] is ViewSchemaCache viewSchema && viewSchema.IsUpdateable == false)
            {
                throw new Exception($"The changes cannot be saved in the external database '{DataLinkPath}' because the view '{tableOrViewName}' is not updatable.");
            }
        }

        // This method assumes the connection is already open and non-null. It never calls Connect
        // itself.
        using (DbTransaction transactionSave = _connection.BeginTransaction())
        {
            try
            {
                using (DataTable tableForSave = table.Clone())
                {
                    foreach (DataRow row in changedRows.Keys)
                    {
                        // The clone holds exactly one row at a time. It only gives the update
                        // adapter a schema and the column parameters for that row.
                        tableForSave.Rows.Clear();
                        tableForSave.ImportRow(row);

                        using (DbDataAdapter adapter = CreateUpdateAdapter(tableForSave, linkColumns, changedRows[row], transactionSave))
                        {
                            // The adapter updates only the row held by the clone, using a
                            // command built for that row's changed columns. Any exception rolls
                            // back the updates of every row.
                            adapter.Update(tableForSave);
                        }
                    }
                    transactionSave.Commit();
                }
            }
            catch (Exception)
            {
                transactionSave.Rollback();
                throw;
            }
        }
    }

    #endregion

    #region Methods utils

    /// <summary>
    /// Decore le nom des tables entre crochet
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    protected string DecorateTableName(string name)
    {
        // Oracle through OLE DB quotes identifiers with double quotes, and every other provider
        // uses square brackets. Each part of a dotted name is quoted separately, so "SCOTT.EMP"
        // becomes "SCOTT"."EMP" on Oracle and [SCOTT].[EMP] otherwise.
        if (_connection is OleDbConnection && ((OleDbConnection)_connection).Provider.ToUpper().Contains("ORACLE"))
        {
            if (name.Contains("."))
            {
                string newName = null;
                string[] names = name.Split('.');
                for (int i = 0; i < names.Length; i++)
                {
                    string s = names[i];
                    if (i > 0)
                    {
                        newName += ".";
                    }
                    newName += $"\"{s}\"";
                }

                return newName;
            }

            return $"\"{name}\"";
        }

        if (name.Contains("."))
        {
            string newName = null;
            string[] names = name.Split('.');
            for (int i = 0; i < names.Length; i++)
            {
                string s = names[i];
                if (i > 0)
                {
                    newName += ".";
                }
                newName += $"[{s}]";
            }

            return newName;
        }

        return $"[{name}]";
    }

    /// <summary>
    /// Decore le nom des colonnes entre crochet
    /// </summary>
    /// <param name="name"></param>
    protected string DecorateColumnName(string name)
    {
        if (_connection is OleDbConnection)
        {
            if (((OleDbConnection)_connection).Provider.ToUpper().Contains("ORACLE"))
            {
                return $"\"{name}\"";
            }

            return $"[{name}]";
        }

        return $"[{name}]";
    }

    /// <summary>
    /// Retire le décorateur du nom des colonnes
    /// </summary>
    /// <param name="name"></param>
    protected string UnDecorateColumnName(string name)
    {
        // This strips one pair of surrounding brackets or double quotes. For example, "[Name]"
        // becomes "Name". An unquoted name is returned as it is.
        if (name.StartsWith("[") && name.EndsWith("]"))
        {
            return name.Substring(1, name.Length - 2);
        }

        if (name.StartsWith("\"") && name.EndsWith("\""))
        {
            return name.Substring(1, name.Length - 2);
        }

        return name;
    }

    /// <summary>
    /// Crée une instruction Sql select
    /// </summary>
    /// <param name="tableName">table cible</param>
    protected string CreateSelectStatement(string tableName)
    {
        return $"select * from {DecorateTableName(tableName)}";
    }

    /// <summary>
    /// Crée un adaptateur Sql avec Update implanté
    /// </summary>
    /// <param name="dataTable">DataTable à utiliser</param>
    /// <param name="linkColumns">Colonnes de jointures</param>
    /// <param name="modifiedColumns">Colonnes modifiées</param>
    /// <param name="transaction">Transaction pour faire encadré l'adaptateur Sql</param>
    /// <returns>L'adaptateur Sql avec l'instruction "update" prète à être utilisée</returns>
    protected DbDataAdapter CreateUpdateAdapter(DataTable dataTable, StringCollection linkColumns, StringCollection modifiedColumns, DbTransaction transaction)
    {
        DbDataAdapter adapter = DataAdapter;

        adapter.ContinueUpdateOnError = false;

        string queryForUpdate = CreateUpdateStatement(dataTable.TableName, modifiedColumns, linkColumns);

        DbCommand updateCommand = Command;
        updateCommand.Connection = _connection;
        updateCommand.CommandText = queryForUpdate;
        updateCommand.Transaction = transaction;
        updateCommand.CommandType = CommandType.Text;

        // Parameters are positional ("?" placeholders), so they must be added in the same order as
        // CreateUpdateStatement: all set columns first, then all where columns.
        foreach (string name in modifiedColumns)
        {
            DataColumn col = dataTable.Columns[name];
            updateCommand.Parameters.Add(ParameterModified(col));
        }

        foreach (string name in linkColumns)
        {
            DataColumn col = dataTable.Columns[name];
            updateCommand.Parameters.Add(ParameterLinked(col));
        }

        adapter.UpdateCommand = updateCommand;

        return adapter;
    }

    /// <summary>
    /// Crée un adaptateur avec toutes les commandes implantées
    /// </summary>
    /// <param name="dataTable">DataTable à utiliser</param>
    /// <param name="linkColumns">Colonnes de jointures</param>
    /// <param name="transaction">Transaction pour encadrer l'adaptateur Sql</param>
    /// <returns>L'adaptateur Sql avec les instructions "update", insert et delete prètes à être utilisées</returns>
    protected DbDataAdapter CreateAdapter(DataTable dataTable, StringCollection linkColumns, DbTransaction transaction)
    {
        DbDataAdapter adapter = DataAdapter;

        adapter.ContinueUpdateOnError = false;

        var dataColNames = new StringCollection();

        foreach (DataColumn column in dataTable.Columns)
        {
            if (!linkColumns.Contains(column.ColumnName))
            {
                dataColNames.Add(column.ColumnName);
            }
        }

        DbCommand selectCommand = SelectCommand(CreateSelectStatement(dataTable.TableName));
        selectCommand.Transaction = transaction;
        adapter.SelectCommand = selectCommand;

        string queryForUpdate = CreateUpdateStatement(dataTable.TableName, dataColNames,
            linkColumns);

        DbCommand updateCommand = Command;
        updateCommand.Connection = _connection;
        updateCommand.CommandText = queryForUpdate;
        updateCommand.Transaction = transaction;
        updateCommand.CommandType = CommandType.Text;

        for (int j = 0; j < dataTable.Columns.Count; j++)
        {
            DataColumn col = dataTable.Columns[j];
            if (!linkColumns.Contains(col.ColumnName))
            {
                updateCommand.Parameters.Add(ParameterModified(col));
            }
        }

        foreach (string name in linkColumns)
        {
            DataColumn col = dataTable.Columns[name];
            updateCommand.Parameters.Add(ParameterLinked(col));
        }

        adapter.UpdateCommand = updateCommand;

        //insert command
        string queryForInsert = "insert into " + DecorateTableName(dataTable.TableName) + "(";
        for (int j = 0; j < dataTable.Columns.Count; j++)
        {
            DataColumn col = dataTable.Columns[j];
            if (j > 0)
            {
                queryForInsert += ",";
            }

            // Column names in the INSERT and DELETE statements are not decorated, unlike those in
            // the UPDATE statement.
            queryForInsert += col.ColumnName;
        }

        queryForInsert += ") values (";

        for (int j = 0; j < dataTable.Columns.Count; j++)
        {
            if (j > 0)
            {
                queryForInsert += ",";
            }

            queryForInsert += "?";
        }

        queryForInsert += ")";

        DbCommand insertCommand = Command;
        insertCommand.Connection = _connection;
        insertCommand.Transaction = transaction;
        insertCommand.CommandText = queryForInsert;
        insertCommand.CommandType = CommandType.Text;

        for (int j = 0; j < dataTable.Columns.Count; j++)
        {
            DataColumn col = dataTable.Columns[j];
            insertCommand.Parameters.Add(ParameterModified(col));
        }

        adapter.InsertCommand = insertCommand;

        //delete command
        string queryForDelete = "delete from " + DecorateTableName(dataTable.TableName);
        queryForDelete += " where ";

        // With no link columns, the DELETE statement ends in a bare "where".
        var where = false;
        foreach (string name in linkColumns)
        {
            DataColumn col = dataTable.Columns[name];

            if (where)
            {
                queryForDelete += " and ";
            }

            where = true;

            queryForDelete += col.ColumnName;
            queryForDelete += "=?";
        }

        DbCommand deleteCommand = Command;
        deleteCommand.Connection = _connection;
        deleteCommand.Transaction = transaction;
        deleteCommand.CommandText = queryForDelete;
        deleteCommand.CommandType = CommandType.Text;

        foreach (string name in linkColumns)
        {
            DataColumn col = dataTable.Columns[name];
            deleteCommand.Parameters.Add(ParameterLinked(col));
        }

        adapter.DeleteCommand = deleteCommand;

        return adapter;
    }

    /// <summary>
    /// Crée la requete de type 'update' à partir des colonnes Sql 'set' et des colonnes Sql 'where'
    /// </summary>
    /// <param name="tableName">Table Sql</param>
    /// <param name="setColumns">Liste des colonnes 'set'</param>
    /// <param name="whereColumns">Liste des colonnes 'where'</param>
    /// <returns>La requete sous forme String</returns>
    protected string CreateUpdateStatement(string tableName, StringCollection setColumns, StringCollection whereColumns)
    {
        var setClause = new StringBuilder();
        foreach (string column in setColumns)
        {
            if (setClause.Length > 0)
            {
                setClause.Append(',');
            }

            setClause.Append(DecorateColumnName(column));
            setClause.Append("=?");
        }

        var whereClause = new StringBuilder();

        foreach (string column in whereColumns)
        {
            if (whereClause.Length > 0)
            {
                whereClause.Append(" and ");
            }

            whereClause.Append(DecorateColumnName(column));
            whereClause.Append("=?");
        }

        string table = DecorateTableName(tableName);

        // With no where columns, the where clause is left empty.
        return $"update {table} set {setClause} where {whereClause}";
    }

    /// <summary>
    /// Crée la requete de type 'select distinct'
    /// </summary>
    /// <param name="tableName">Table Sql</param>
    /// <param name="columns">Liste des colonnes</param>
    /// <returns>La requete sous forme String</returns>
    protected string CreateSelectDistinctStatement(string tableName, StringCollection columns)
    {
        var selectCmd = new StringBuilder();
        foreach (string column in columns)
        {
            selectCmd.AppendFormat(",{0}", DecorateColumnName(column));
        }

        // This drops the leading comma added before the first column. An empty column list would
        // make it fail, but GetDataTable only calls this when the count is above zero.
        selectCmd = selectCmd.Remove(0, 1);
        selectCmd.AppendFormat(" from {0}", DecorateTableName(tableName));
        selectCmd.Insert(0, "select distinct ");

        return selectCmd.ToString();
    }

    #endregion

    #region Internal methods

    private bool IsOracleDatabase()
    {
        return IsConnected
            && _connection != null
            && _connection is OleDbConnection
            && ((OleDbConnection)_connection).Provider.ToUpper().Contains("ORACLE");
    }

    /// <summary>
    /// On Oracle, the schema can list tables the current user cannot query. Each one is probed, and
    /// any that fail are removed, each as the entry its listed name finds.
    /// </summary>
    private void CheckOracleTables()
    {
        if (_tables.IsNull || _tables.Count == 0)
        {
            return;
        }

        if (IsOracleDatabase())
        {
            // Names is a fresh StringCollection, so removing entries from _tables inside this loop
            // does not break the enumeration.
            foreach (string tableName in _tables.Names)
            {
                if (!TableOrViewExist(tableName))
                {
                    _tables.Remove(_tables[tableName]);
                }
            }
        }
    }

    private void CheckOracleViews()
    {
        if (_views.IsNull || _views.Count == 0)
        {
            return;
        }

        if (IsOracleDatabase())
        {
            foreach (string viewName in _views.Names)
            {
                if (!TableOrViewExist(viewName))
                {
                    _views.Remove(_views[viewName]);
                }
            }
        }
    }

    /// <summary>
    /// A name counts as existing if a SchemaOnly select on it succeeds. Any exception, including a
    /// connection failure, counts as "does not exist".
    /// </summary>
    private bool TableOrViewExist(string tableOrView)
    {
        if (!IsConnected)
        {
            Connect();
        }

        try
        {
            using var dbCommand = _connection.CreateCommand();
            dbCommand.CommandText = CreateSelectStatement(tableOrView);
            dbCommand.Prepare();

            using var reader = dbCommand.ExecuteReader(CommandBehavior.SchemaOnly);
            reader.Close();

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    #region Catching

    protected void CacheTables()
    {
        if (_tables.IsNull)
        {
            _tables.DefaultSchemaName = DefaultSchemaName;
            SchemaCache(TablesSchema, _tables, DataSourceEntityType.Table);
            CheckOracleTables();
        }
    }

    protected void CacheViews()
    {
        if (_views.IsNull)
        {
            _views.DefaultSchemaName = DefaultSchemaName;
            SchemaCache(ViewsSchema, _views, DataSourceEntityType.View);
            CheckOracleViews();
        }
    }

    protected void SchemaCache(DataTable schema, DbEntitySchemaCacheCollection dbEntities, DataSourceEntityType dbEntityType)
    {
        if (!IsConnected)
        {
            Connect();
        }

        DataRowCollection rows = schema.Rows;
        DataColumnCollection columns = schema.Columns;

        foreach (DataRow dataRow in rows)
        {
            DbEntitySchemaCache dbEntity = null;

            switch (dbEntityType)
            {
                case DataSourceEntityType.Table:
                    dbEntity = new TableSchemaCache();
                    break;
                case DataSourceEntityType.View:
                    dbEntity = new ViewSchemaCache();
                    break;
                case DataSourceEntityType.Trigger:
                    break;
                case DataSourceEntityType.StoredProcedure:
                    break;
            }

            if (dbEntity == null)
            {
                continue;
            }

            foreach (DataColumn column in columns)
            {
                // A property is copied only if the row has no errors and the value is not DBNull.
                // An entity left with no properties is not cached at all.
                DataColumn[] dataErrors = dataRow.GetColumnsInError();

                if (dataErrors == null || dataErrors.Length == 0)
                {
                    if (!dataRow.IsNull(column.ColumnName) && !dataRow.HasErrors)
                    {
                        dbEntity.AddProperty(column.ColumnName, dataRow[column.ColumnName]);
                    }
                }
            }

            if (!dbEntity.IsNull)
            {
                dbEntities.Add(dbEntity);
            }
        }
    }

    /// <summary>
    /// Permet de recharger les caches table et vue
    /// </summary>
    protected void Reload()
    {
        _tables.Clear();
        _views.Clear();
    }

    #endregion

    #endregion
}

public abstract class DbEntitySchemaCache
{
    protected Dictionary<string, object> _properties = new Dictionary<string, object>();

    #region Properties

    public bool IsNull => _properties.Count == 0;

    /// <summary>
    /// Nom de l'objet de base de donnée
    /// </summary>
    public abstract string Name { get; }

    /// <summary>
    /// Nom de la base de donnée mère
    /// </summary>
    public abstract string Parent { get; }

    /// <summary>
    /// Catalog de l'objet base de donnée(comme un namespace)
    /// </summary>
    public abstract string Catalog { get; }

    /// <summary>
    /// Shéma de l'objet base de donnée
    /// </summary>
    public abstract string Schema { get; }

    /// <summary>
    /// Défintion de l'objet de base de donnée (primary key, foreign key...)
    /// </summary>
    public abstract string Definition { get; }

    #endregion

    #region Public methods

    /// <summary>
    /// Ajout des informations sur l'objet de base de donnée
    /// </summary>
    /// <param name="propertyName">Nom de la propriété</param>
    /// <param name="propertyValue">Valeur de la propriété</param>
    public void AddProperty(string propertyName, object propertyValue)
    {
        // Adding a property name that already exists throws, since the underlying Dictionary
        // rejects duplicate keys.
        _properties.Add(propertyName, propertyValue);
    }

    public void AddProperties(DbEntitySchemaCache dbEntity)
    {
        foreach (var kvp in dbEntity._properties)
        {
            _properties.Add(kvp.Key, kvp.Value);
        }
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        foreach (KeyValuePair<string, object> kvp in _properties)
        {
            builder.AppendFormat("{0}|{1}\r\n", kvp.Key, kvp.Value);
        }

        return builder.ToString();
    }

    #endregion
}

#region Specific Type

public sealed class TableSchemaCache : DbEntitySchemaCache
{
    public override string Name => (string)_properties["TABLE_NAME"];

    public override string Parent => null;

    public override string Definition => (string)_properties["TABLE_DEFINITION"];

    public override string Catalog => (string)_properties["TABLE_CATALOG"];

    public override string Schema => _properties.ContainsKey("TABLE_SCHEMA") ? (string)_properties["TABLE_SCHEMA"] : null;
}

public sealed class ViewSchemaCache : DbEntitySchemaCache
{
    public override string Name => (string)_properties["TABLE_NAME"];

    public override string Parent => null;

    public override string Definition => (string)_properties["VIEW_DEFINITION"];

    public override string Catalog => (string)_properties["TABLE_CATALOG"];

    public override string Schema => _properties.ContainsKey("TABLE_SCHEMA") ? (string)_properties["TABLE_SCHEMA"] : null;

    /// <summary>
    /// When the schema has no IS_UPDATABLE column, the view is treated as updatable.
    /// </summary>
    public bool IsUpdateable => !_properties.ContainsKey("IS_UPDATABLE") || (bool)_properties["IS_UPDATABLE"];
}
#endregion

#region Collections

public abstract class DbEntitySchemaCacheCollection : System.Collections.ObjectModel.Collection<DbEntitySchemaCache>
{
    #region Properties

    /// <summary>
    /// The lookup uses the schema-qualified name form produced by GenerateDbEntityNameWithSchema,
    /// so it must match the strings in Names exactly. It returns null if nothing matches.
    /// </summary>
    public DbEntitySchemaCache this[string name] => GetDbEntity(name);

    public bool IsNull => Items == null || Count == 0;

    public StringCollection Names
    {
        get
        {
            var names = new StringCollection();
            foreach (DbEntitySchemaCache dbEntity in Items)
            {
                string entityName = GenerateDbEntityNameWithSchema(dbEntity);
                names.Add(entityName);
            }

            return names;
        }
    }

    /// <summary>
    /// Schema utilisé par défault pour charger le context
    /// </summary>
    public string DefaultSchemaName { get; set; }

    #endregion

    #region Public methods

    public override string ToString()
    {
        var builder = new StringBuilder();
        foreach (DbEntitySchemaCache entity in Items)
        {
            builder.AppendFormat("---\r\n{0}", entity);
        }

        return builder.ToString();
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Génère une chaine de caractère pour l'entité passée en paramètre en incluant le nom de son shéma
    /// </summary>
    /// <param name="dbEntity">Entité de base de donnée</param>
    protected string GenerateDbEntityNameWithSchema(DbEntitySchemaCache dbEntity)
    {
        string entityName = dbEntity.Name;

        // The schema prefix is added only when both the entity's schema and the default schema are
        // set and they differ. For example, with default "DBO", EMP in schema HR gives "HR.EMP",
        // while EMP in schema DBO stays "EMP".
        if (!string.IsNullOrEmpty(dbEntity.Schema) && !string.IsNullOrEmpty(DefaultSchemaName) && dbEntity.Schema != DefaultSchemaName)
        {
            entityName = $"{dbEntity.Schema}.{dbEntity.Name}";
        }

        return entityName;
    }

    protected virtual DbEntitySchemaCache GetDbEntity(string name)
    {
        foreach (DbEntitySchemaCache dbEntity in Items)
        {
            if (GenerateDbEntityNameWithSchema(dbEntity) == name)
            {
                return dbEntity;
            }
        }

        return null;
    }

    #endregion
}

public class TableCollection : DbEntitySchemaCacheCollection
{
}

public class ViewCollection : DbEntitySchemaCacheCollection
{
}
#endregion
