/*
 * Stores and reads a project's configuration data in a SQLite database, answering schema questions
 * and applying changes for the shared DataHandler base. Reads of table names, column names, column
 * metadata and row values each open a short-lived connection. Column lookups are cached per table
 * in dictionaries that are dropped whenever UpdateClass or UpdateView changes the schema. Writes
 * take two routes: UpdateClass, UpdateView and EnsureIndex run their SQL at once, while row
 * inserts, updates, deletes and table or view drops are queued through StoreQuery and only reach
 * the database when Commit runs them in one transaction. Most failures are reported through an
 * error dialog, usually also logged, and the method then returns null, false or a partial result
 * instead of throwing.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using DataColumnCollection = System.Data.DataColumnCollection;

namespace FenroNor.PlantProjectConfig.DataHandler
{
    public class DataHandlerSQLite : DataHandler
        {
            /// <summary>
            /// Per-table column names in reader order, filled by GetTableColumnNames after a
            /// successful read; null until first use and set back to null after a schema change, so
            /// the next call rereads the database.
            /// </summary>
            private Dictionary<string, List<string>> _columnNames;
            /// <summary>
            /// Same names as _columnNames but sorted with the default string comparer; both
            /// dictionaries are always written together for a table, so a hit in one means the
            /// table was read.
            /// </summary>
            private Dictionary<string, List<string>> _columnNamesSorted;
            /// <summary>
            /// Column metadata tables built by GetTableColumns, keyed by table name; like the name
            /// caches it is reset only by UpdateClass and UpdateView, not by drops run through
            /// Commit.
            /// </summary>
            private Dictionary<string, DataTable> _columnDataTable;
            /// <summary>
            /// When true, GetTableColumns and GetTableColumnNames return null on a database error
            /// instead of showing a dialog and logging; UpdateView sets it only around its own
            /// column check, where a failed lookup simply counts as a column mismatch.
            /// </summary>
            private bool _ignoreError = false;
            /// <summary>
            /// Static, so the SQLite library version is logged once per process, however many
            /// handler instances run statements.
            /// </summary>
            private static bool _getSqLiteVersionProcessed;

            //Mandatory implements ---------------------------------------

            private static log4net.ILog Log => LogHelper.Log();
            public DataHandlerSQLite(string path) : base(path)
            {
            }

            /// <summary>
            /// Builds the connection string with DatabasePath as data source, after each pair of
            /// consecutive backslashes in the path is widened to three (a path starting with two
            /// backslashes gets a third); any exception, including one from a null DatabasePath,
            /// yields null, which TryConnect treats as failure.
            /// </summary>
            public override string GetConnectionString()
            {
                string returnVal = null;

                try
                {
                    var connectionStringBuilder = new SQLiteConnectionStringBuilder { DataSource = DatabasePath.Replace("\\\\", "\\\\\\") };
                    returnVal = connectionStringBuilder.ToString();
                }
                catch (Exception)
                {
                    returnVal = null;
                }

                return returnVal;
            }

            /// <summary>
            /// Reports whether the database can be opened: a connection is opened and disposed at
            /// once, giving true; a missing connection string, or an SQLiteException or
            /// InvalidOperationException on open, gives false, while any other exception type
            /// reaches the caller.
            /// </summary>
            public override bool TryConnect()
            {
                string connectionString = GetConnectionString();

                if (string.IsNullOrEmpty(connectionString))
                    return false;

                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                    {
                        conn.Open();
                    }
                    
                    return true;
                }
                catch (SQLiteException)
                {
                    return false;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            /// <summary>
            /// Returns one row of metadata per column of tableName (name, display name, uniqueness,
            /// nullability, .NET type, size, precision, scale), read from the schema table of a
            /// reader over the table and cached per table. GetTableColumnNames is called first and
            /// doubles as the existence check: a table missing from GetTableNames or without
            /// columns yields null, and nothing is cached.
            /// </summary>
            public override DataTable GetTableColumns(string tableName)
            {
                DataTable returnVal = null;

                // The cache is created lazily; right after creation it is empty, so the lookup is
                // skipped.
                if (_columnDataTable == null)
                    _columnDataTable = new Dictionary<string, DataTable>();
                else if (_columnDataTable.ContainsKey(tableName))
                    returnVal = _columnDataTable[tableName];

                if (returnVal == null)
                {
                    List<string> columnNames = GetTableColumnNames(tableName);

                    if (columnNames != null)
                    {
                        using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
                        {
                            try
                            {
                                connection.Open();

                                using (SQLiteCommand cmd = new SQLiteCommand(QueryProcessor.CreateSelectQuery(connection, tableName, []), connection))
                                {
                                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                                    {
                                        if (rdr != null)
                                        {
                                            // The row layout comes from GetNewColumnsTemplate; the
                                            // values below are added by position, so their order
                                            // must stay in step with that template's columns.
                                            returnVal = GetNewColumnsTemplate();

                                            using (DataTable schemaTable = rdr.GetSchemaTable())
                                            {
                                                foreach (DataRow row in schemaTable.Rows)
                                                {
                                                    string columnName = row.Field<string>(DTCOLUMNNAME);
                                                    Type columnType = row.Field<Type>(DTDDATATYPE);

                                                    // Field<T> throws InvalidCastException when the
                                                    // schema cell holds DBNull and T is a value type, so
                                                    // each optional attribute falls back: -1 for size,
                                                    // precision and scale, false for uniqueness and true
                                                    // for nullability.
                                                    int columnSize;
                                                    try
                                                    {
                                                        columnSize = row.Field<int>(DTCOLUMNSIZE);    
                                                    }
                                                    catch (InvalidCastException)
                                                    {
                                                        columnSize = -1;
                                                    }

                                                    short numericPrecision;
                                                    try
                                                    {
                                                        numericPrecision = row.Field<short>(DTNUMERICPRECISION);    
                                                    }
                                                    catch (InvalidCastException)
                                                    {
                                                        numericPrecision = -1;
                                                    }

                                                    short numericScale;
                                                    try
                                                    {
                                                        numericScale = row.Field<short>(DTNUMERICSCALE);    
                                                    }
                                                    catch (InvalidCastException)
                                                    {
                                                        numericScale = -1;
                                                    }

                                                    bool isUnique;
                                                    try
                                                    {
                                                        isUnique = row.Field<bool>(DTISUNIQUE);    
                                                    }
                                                    catch (InvalidCastException)
                                                    {
                                                        isUnique = false;
                                                    }

                                                    bool allowDbNull;
                                                    try
                                                    {
                                                        allowDbNull = row.Field<bool>(DTALLOWDBNULL);    
                                                    }
                                                    catch (InvalidCastException)
                                                    {
                                                        allowDbNull = true;
                                                    }

                                                    // A column with no registered bolt-property display
                                                    // name, where the lookup returns null or empty,
                                                    // shows its raw column name instead.
                                                    string displayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(columnName);

                                                    List<object> records = [
                                                        columnName,
                                                        string.IsNullOrEmpty(displayName) ? columnName : displayName,
                                                        isUnique,
                                                        allowDbNull,
                                                        columnType,
                                                        columnSize,
                                                        numericPrecision,
                                                        numericScale
                                                    ];

                                                    returnVal.NewRow();
                                                    returnVal.Rows.Add(records.ToArray());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // With _ignoreError set the method returns null without caching;
                                // otherwise the error is reported and execution falls through to
                                // the cache write, so whatever returnVal holds at that point, null
                                // or the rows gathered so far, is stored for the table.
                                if (!_ignoreError)
                                {
                                    GenericDialog.ShowError(243, $"{nameof(DataHandlerSQLite)}.{nameof(GetTableColumnNames)} ", e.Message, e);
                                    Log.Error(string.Join($"{nameof(DataHandlerSQLite)}.{nameof(GetTableColumnNames)} ", e.Message), e);
                                }
                                else
                                {
                                    return null;
                                }
                            }
                        }

                        _columnDataTable[tableName] = returnVal;
                    }
                }

                return returnVal;
            }
            
            /// <summary>
            /// Returns the column names of tableName as reported by a reader over the table: sorted
            /// by default, or in table order when sort is false. The table must appear in
            /// GetTableNames, which opens its own connection on every call, cache hit or not. An
            /// unknown table, a failed open or query, or a table reporting no columns returns null;
            /// the failure is also reported unless _ignoreError is set.
            /// </summary>
            public override List<string> GetTableColumnNames(string tableName, bool sort = true)
            {
                List<string> returnVal = null;

                List<string> tablenames =  GetTableNames();
                if (tablenames == null || !tablenames.Contains(tableName))
                    return returnVal;

                if (_columnNames == null)
                    _columnNames = new Dictionary<string, List<string>>();
                if (_columnNamesSorted == null)
                    _columnNamesSorted = new Dictionary<string, List<string>>();

                // The two caches are consulted separately, but since they are filled together a
                // miss in one means a miss in both.
                if (sort)
                {
                    if (_columnNamesSorted.ContainsKey(tableName))
                        returnVal = _columnNamesSorted[tableName];
                }
                else
                {
                    if (_columnNames.ContainsKey(tableName))
                        returnVal = _columnNames[tableName];
                }

                if (returnVal == null)
                {
                    returnVal = [];

                    using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
                    {
                        try
                        {
                            connection.Open();

                            using (SQLiteCommand cmd = new SQLiteCommand(QueryProcessor.CreateSelectQuery(connection, tableName, []), connection))
                            {
                                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                                {
                                    if (rdr != null)
                                    {
                                        for (int i = 0; i < rdr.FieldCount; i++)
                                        {
                                            returnVal.Add(rdr.GetName(i));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            if (!_ignoreError)
                            {
                                GenericDialog.ShowError(244, $"{nameof(DataHandlerSQLite)}.{nameof(GetTableColumnNames)} ", e.Message, e);
                                Log.Error(string.Join($"{nameof(DataHandlerSQLite)}.{nameof(GetTableColumnNames)} ", e.Message), e);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }

                    // Empty results are not cached, so a table with no readable columns is queried
                    // again on each call.
                    if (returnVal.Count == 0)
                        returnVal = null;
                    else
                    {
                        // Each cache gets its own copy, so after a fresh read the caller holds a
                        // list that neither cache shares; a later cache hit returns the cached
                        // list itself. Example: reader order Name, Age, Guid caches [Name, Age,
                        // Guid] and [Age, Guid, Name].
                        _columnNames[tableName] = new List<string>(returnVal);
                        var returnValSortCopy = new List<string>(returnVal);
                        returnValSortCopy.Sort();
                        _columnNamesSorted[tableName] = new List<string>(returnValSortCopy);

                        if (sort)
                            returnVal = returnValSortCopy;
                    }
                        
                }

                return returnVal;
            }
            /// <summary>
            /// An external database has no class hierarchy, so no class can be derived in it.
            /// </summary>
            public override void CreateClass(string parentClassName, string newClassName, string newClassDisplayName)
            {
                throw new NotSupportedException($"Cannot derive class <{newClassName}> from <{parentClassName}> in an external database.");
            }


            /// <summary>
            /// Queues a DROP TABLE IF EXISTS for the class's table instead of running it; with
            /// commitNow, the parameterless Commit() runs every pending query for every table in
            /// one transaction, not only this drop.
            /// </summary>
            public override void DeleteClass(string className, bool commitNow = true)
            {
                var queryDropTable = $"DROP TABLE IF EXISTS {DecorateNameForSqlQuery(className)};";
                StoreQuery(className, queryDropTable);

                if (commitNow)
                    Commit();
            }

            /// <summary>
            /// Turns a DataColumn into one column clause for CREATE TABLE or ADD COLUMN, prefixed
            /// with a comma unless it is the first clause. The .NET type name picks the SQL type
            /// word; any type not listed, String included, becomes VARCHAR, and Decimal and Double
            /// share DOUBLE.
            /// </summary>
            public string AlterColumnDefinition(DataColumn column, bool isFirstColumn)
            {
                string returnVal = $"{(isFirstColumn ? string.Empty : ", ")}{DecorateNameForSqlQuery(column.ColumnName)}";
                string columnType = column.DataType.ToString();

                // Set only by the Char and string cases, making the DEFAULT clause below wrap the
                // value in double quotes; other types write the value's ToString text unquoted.
                bool addQuotesForDefaultValue = false;
                switch (columnType)
                {
                    case "System.Guid":
                        returnVal += " GUID";
                        break;
                    case "System.Int32":
                        returnVal+= " INT";
                        break;
                    case "System.Int64":
                        returnVal+= " BIGINT";
                        break;
                    case "System.Int16":
                        returnVal+= " SMALLINT";
                        break;
                    case "System.Byte":
                        returnVal+= " TINYINT";
                        break;
                    case "System.Decimal":
                    case "System.Double":
                        returnVal+= " DOUBLE";
                        break;
                    case "System.DateTime":
                        returnVal+= " DateTime";
                        break;
                    case "System.Boolean":
                        returnVal+= " BOOL";
                        break;
                    case "System.Char":
                        returnVal+= " CHAR";
                        // DataColumn.MaxLength is -1 unless set, so a length suffix is written
                        // only for an explicit positive limit, for example MaxLength 50 giving
                        // CHAR(50) here or VARCHAR(50) below.
                        if (column.MaxLength > 0)
                            returnVal+= $"({column.MaxLength})";

                        addQuotesForDefaultValue = true;
                        break;
                    default: // string
                        returnVal+= " VARCHAR";
                        if (column.MaxLength > 0)
                            returnVal+= $"({column.MaxLength})";

                        addQuotesForDefaultValue = true;
                        break;
                }

                if (column.Unique)
                    returnVal+= $" UNIQUE";
                // SQLite numbers a column only as its INTEGER PRIMARY KEY (from 1, by 1)
                if (column.AutoIncrement)
                    returnVal = $"{(isFirstColumn ? string.Empty : ", ")}{DecorateNameForSqlQuery(column.ColumnName)} INTEGER PRIMARY KEY AUTOINCREMENT";
                // The auto-increment branch above rebuilds the clause from scratch, dropping the
                // type word, length and UNIQUE, while NOT NULL and DEFAULT are still appended
                // after it. Example: a non-first auto-increment Id that disallows nulls gives a
                // comma, the decorated Id, then INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL.
                if (!column.AllowDBNull)
                    returnVal+= $" NOT NULL";
                // An unset DataColumn.DefaultValue is DBNull.Value, whose text is empty, so no
                // DEFAULT clause is written; a string default abc becomes DEFAULT "abc" and an
                // Int32 default 5 becomes DEFAULT 5.
                if (column.DefaultValue != null && !string.IsNullOrEmpty(column.DefaultValue.ToString()))
                {
                    if (addQuotesForDefaultValue)
                        returnVal+= $" DEFAULT \"{column.DefaultValue}\"";
                    else
                        returnVal+= $" DEFAULT {column.DefaultValue}";
                }
                    
                return returnVal;
            }

            /// <summary>
            /// Brings the table for className in line with the columns of columnsDefTable and runs
            /// the statements immediately, each on its own connection through ExecuteSqlCmd and
            /// outside any transaction. A name that IsValidTableName rejects gets a CREATE TABLE;
            /// with removeColumns the table is rebuilt to the new layout; otherwise only columns
            /// missing from the table are added, leaving existing columns and their types as they
            /// are.
            /// </summary>
            public override void UpdateClass(string className, DataTable columnsDefTable, bool removeColumns = false)
            {
                var isFirstColumn = true;
                bool hasChanges = false;

                if (!string.IsNullOrEmpty(className) && columnsDefTable != null && columnsDefTable.Columns.Count > 0)
                {
                    var colDefinition = string.Empty;
                    isFirstColumn = true;
                    // The full clause list is built up front because the CREATE TABLE statements
                    // in both the create and rebuild branches need it.
                    foreach (DataColumn column in columnsDefTable.Columns)
                    {
                        colDefinition += AlterColumnDefinition(column, isFirstColumn);
                        isFirstColumn = false;
                    }

                    List<string> queries = new List<string>();
                    if (!IsValidTableName(className)) // class doesn't exist
                    {
                        queries.Add($"CREATE TABLE {DecorateNameForSqlQuery(className)} ( {colDefinition} )");
                    }
                    else if (removeColumns) // remove missing columns
                    {
                        // Rebuild sequence: rename the table to the name plus _copy, create the
                        // table afresh, copy the shared columns over, drop the copy. The
                        // statements are only queued here and run later in list order, so the
                        // IsValidTableName check below sees the database before the rename.
                        string tableTemplate = className + "_copy";

                        queries.Add("ALTER TABLE " + DecorateNameForSqlQuery(className) + " RENAME TO " + DecorateNameForSqlQuery(tableTemplate));

                        if (!IsValidTableName(tableTemplate))
                        {
                            queries.Add($"CREATE TABLE {DecorateNameForSqlQuery(className)} ( {colDefinition} )");

                            // Read before any statement runs, so this returns the columns of the
                            // current table, not the new layout.
                            var existingColumnNames = GetTableColumnNames(className);

                            isFirstColumn = true;
                            string commonCols = string.Empty;
                            // Only columns present in both layouts are copied. Example: existing
                            // A, B, C and new A, C, D give commonCols A, C; B's data is dropped
                            // and D starts at its default or null.
                            foreach (DataColumn column in columnsDefTable.Columns)
                            {
                                if (existingColumnNames.Contains(column.ColumnName))
                                {
                                    commonCols+= (isFirstColumn ? string.Empty : ", ") + DecorateNameForSqlQuery(column.ColumnName);
                                    isFirstColumn = false;
                                }
                            }

                            queries.Add($"INSERT INTO {DecorateNameForSqlQuery(className)} ( {commonCols} ) SELECT {commonCols} FROM {DecorateNameForSqlQuery(tableTemplate)}");

                            queries.Add("DROP TABLE " + DecorateNameForSqlQuery(tableTemplate));
                        }
                    }
                    else // add missing columns
                    {
                        var existingColumnNames = GetTableColumnNames(className);
                        foreach (DataColumn column in columnsDefTable.Columns)
                        {
                            if (!existingColumnNames.Contains(column.ColumnName))
                            {
                                // Passing true as isFirstColumn keeps the leading comma off, since
                                // each ADD COLUMN statement holds a single clause.
                                queries.Add("ALTER TABLE " + DecorateNameForSqlQuery(className) + " ADD COLUMN " + AlterColumnDefinition(column, true));
                            }
                        }
                    }

                    if ((queries?.Count ?? 0) > 0)
                    {
                        // A failing statement is reported by ExecuteSqlCmd and the loop moves on
                        // to the next one; hasChanges is set whatever ExecuteSqlCmd returns.
                        foreach (string q in queries)
                        {
                            ExecuteSqlCmd(q, $"{nameof(DataHandlerSQLite)}.{nameof(UpdateClass)}.Create");
                            hasChanges = true;
                        }
                    }
                }

                // reset cached columns names if there were a change
                if (hasChanges)
                {
                    // Every per-table cache is dropped, not just this table's, and each is rebuilt
                    // lazily on the next lookup.
                    _columnNames = null;
                    _columnNamesSorted = null;
                    _columnDataTable = null;
                }
            }

            /// <summary>
            /// Creates viewName from viewBody when both are given and IsValidTableName rejects the
            /// name; otherwise, when checkColumns are supplied, compares the view's current columns
            /// with them and drops and recreates the view on any difference. Order is ignored:
            /// current columns B, A against checkColumns A, B keep the view, while A, C or an extra
            /// column force a rebuild.
            /// </summary>
            public override void UpdateView(string viewName, string viewBody, List<string> checkColumns = null)
            {
                if (!string.IsNullOrEmpty(viewName) && !IsValidTableName(viewName) && !string.IsNullOrEmpty(viewBody))
                {
                    string queryCreateView = $"CREATE VIEW {DecorateNameForSqlQuery(viewName)} AS {viewBody};";

                    ExecuteSqlCmd(queryCreateView, $"{nameof(DataHandlerSQLite)}.{nameof(UpdateView)}.CreateView");
                }
                else
                {
                    if (checkColumns!=null && checkColumns.Count > 0)
                    {
                        bool doRecreate = false;

                        // Errors from the lookup are suppressed, so a view that cannot be read
                        // returns null and counts as a mismatch; the flag is restored right after
                        // the comparison.
                        _ignoreError = true;
                        List<string> existingColumnNames = GetTableColumnNames(viewName);
                        // Equal counts plus the two containment loops below amount to a set
                        // comparison of the column names.
                        if (existingColumnNames == null || existingColumnNames.Count == 0 || existingColumnNames.Count != checkColumns.Count)
                        {
                            doRecreate = true;
                        }
                        else
                        {
                            foreach (string columnName in existingColumnNames)
                            {
                                if (!checkColumns.Contains(columnName))
                                {
                                    doRecreate = true;
                                    break;
                                }
                            }

                            if (!doRecreate)
                            {
                                foreach (string columnName in checkColumns)
                                {
                                    if (!existingColumnNames.Contains(columnName))
                                    {
                                        doRecreate = true;
                                        break;
                                    }
                                }
                            }
                        }
                        _ignoreError = false;

                        if (doRecreate)
                        {

                            // Both statements are sent as one command text through ExecuteSqlCmd,
                            // and the column caches are cleared afterwards whatever the outcome.
                            string query = $"DROP VIEW {DecorateNameForSqlQuery(viewName)};";
                            query += $"CREATE VIEW {DecorateNameForSqlQuery(viewName)} AS {viewBody};";

                            ExecuteSqlCmd(query, $"{nameof(DataHandlerSQLite)}.{nameof(UpdateView)}.UpdateView");

                            _columnNames = null;
                            _columnNamesSorted = null;
                            _columnDataTable = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Queued like DeleteClass: the DROP VIEW IF EXISTS is stored under the view name and
            /// runs at Commit, where commitNow commits all pending queries.
            /// </summary>
            public override void DeleteView(string viewName, bool commitNow = true)
            {

                var query = $"DROP VIEW IF EXISTS {DecorateNameForSqlQuery(viewName)};";
                StoreQuery(viewName, query);

                if (commitNow)
                    Commit();
            }

            /// <summary>
            /// Lists the names of tables, views or both, depending on tableType, from the
            /// connection's Tables and Views schema collections, sorted with the default comparer.
            /// The result is never null: on an error the dialog is shown and the names gathered up
            /// to that point are returned unsorted, which is an empty list if the open failed.
            /// </summary>
            public override List<string> GetTableNames(DataSourceEntityType tableType = DataSourceEntityType.All)
            {
                var returnVal = new List<string>();
                using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
                {
                    try
                    {
                        conn.Open();
                        DataTable r;

                        if (tableType == DataSourceEntityType.All || tableType == DataSourceEntityType.Table)
                        {
                            // The fourth restriction value filters by table type, so only entries
                            // of type Table are listed here.
                            r = conn.GetSchema("Tables", [null, null, null, "Table"]);

                            foreach (DataRow row in r.Rows)
                            {
                                returnVal.Add(row.Field<string>("TABLE_NAME"));
                            }
                        }
                        
                        if (tableType == DataSourceEntityType.All || tableType == DataSourceEntityType.View)
                        {
                            r = conn.GetSchema("Views");

                            foreach (DataRow row in r.Rows)
                            {
                                returnVal.Add(row.Field<string>("TABLE_NAME"));
                            }
                        }

                        returnVal.Sort();
                    }
                    catch (Exception e)
                    {
                        GenericDialog.ShowError(245, $"{nameof(DataHandlerSQLite)}.{nameof(GetTableNames)}", e.Message, e);
                        Log.Error(string.Join($"{nameof(DataHandlerSQLite)}.{nameof(GetTableNames)}", e.Message), e);
                    }
                }

                return returnVal;
            }
                
            //Auxiliary methods ------------------------------------

            protected override DataTable GetValuesDirectFromDb(string tableName, List<string> columns = null, string where = null, bool distinct = false)
            {
                // Reads rows of tableName straight from the database: the given columns, or all
                // columns when the list is null or empty, with optional DISTINCT and the where
                // text appended as raw SQL after WHERE. Example: columns A, B, distinct true and
                // where X = 1 give SELECT DISTINCT with decorated A, B from the decorated table,
                // followed by WHERE X = 1. Returns null after reporting any error.
                var dataTable = new DataTable();

                using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
                {
                    try
                    {
                        conn.Open();

                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            var s = string.Empty;
                            if (columns != null && columns.Count > 0)
                            {
                                var first = true;
                                foreach (var column in columns)
                                {
                                    s += $"{(first ? string.Empty : ", ")}{DecorateNameForSqlQuery(column)}";
                                    first = false;
                                }
                            }

                            if (string.IsNullOrEmpty(s))
                                s = "*";

                            command.CommandText = $"SELECT {(distinct ? "DISTINCT " : string.Empty)}{s} FROM {DecorateNameForSqlQuery(tableName)}";

                            if (!string.IsNullOrEmpty(where))
                                command.CommandText += $" WHERE {where}";

                            using (var da = new SQLiteDataAdapter(command))
                            {
                                da.Fill(dataTable);

                                dataTable.TableName = tableName;
                            }
                        }


                        conn.Close();

                        return dataTable;
                    }
                    catch (Exception e)
                    {
                        GenericDialog.ShowError(246, $"{nameof(DataHandlerSQLite)}.GetValues ", e.Message, e);
                        Log.Error(string.Join($"{nameof(DataHandlerSQLite)}.GetValues ", e.Message), e);
                    }
                }

                return null;
            }

            /// <summary>
            /// Builds the same query as GetValuesDirectFromDb, without DISTINCT, plus LIMIT 1; the
            /// adapter still creates every selected column when no row matches, so the result
            /// carries the column layout with at most one row. Returns null after reporting an
            /// error.
            /// </summary>
            public override DataTable GetStructure(string tableName, List<string> columns = null, string where = null)
            {
                var dataTable = new DataTable();

                using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
                {
                    try
                    {
                        conn.Open();

                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            var s = string.Empty;
                            if (columns != null && columns.Count > 0)
                            {
                                var first = true;
                                foreach (var column in columns)
                                {
                                    s += $"{(first ? string.Empty : ", ")}{DecorateNameForSqlQuery(column)}";
                                    first = false;
                                }
                            }

                            if (string.IsNullOrEmpty(s))
                                s = "*";

                            command.CommandText = $"SELECT {s} FROM {DecorateNameForSqlQuery(tableName)}";

                            if (!string.IsNullOrEmpty(where))
                                command.CommandText += $" WHERE {where}";

                            // LIMIT follows WHERE, so the condition filters first and one matching
                            // row at most is returned.
                            command.CommandText += " LIMIT 1";

                            using (var da = new SQLiteDataAdapter(command))
                            {
                                da.Fill(dataTable);

                                dataTable.TableName = tableName;
                            }
                        }

                        conn.Close();

                        return dataTable;
                    }
                    catch (Exception e)
                    {
                        GenericDialog.ShowError(247, $"{nameof(DataHandlerSQLite)}.{nameof(GetStructure)} ", e.Message, e);
                        Log.Error(string.Join($"{nameof(DataHandlerSQLite)}.{nameof(GetStructure)} ", e.Message), e);
                    }
                }

                return null;
            }

            //returns true if query success
            private bool ExecuteSqlCmd(string query, string callerName)
            {
                // Runs one statement immediately on a fresh connection outside any transaction and
                // returns true on success; on failure it shows the dialog, logs the message with
                // the query text and callerName, and returns false. The SQLite version is logged
                // on the first call in the process.
                var returnVal = false;

                try
                {
                    GetSqLiteVersion();

                    using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
                    {
                        conn.Open();

                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            command.CommandText = query;
                            command.ExecuteReader();
                        }

                        conn.Close();
                    }

                    returnVal = true;

                    return returnVal;
                }
                catch (Exception e)
                {
                    GenericDialog.ShowError(248, callerName, e.Message, e);
                    Log.Error($"{e.Message}{Environment.NewLine}query: <{query}>{Environment.NewLine}callerName: {callerName}", e);
                }

                return returnVal;
            }

            //Queries methods with storing --------------------------
            public override bool InsertData(string tableName, DataRow row, string queryKey = "Guid")
            {
                // Insert, delete and update only queue their statement with StoreQuery under the
                // table name; nothing reaches the database until Commit. Column lists and SQL
                // literals come from QueryColumnNames, QueryColumnValues and the related helpers.
                var query = $"INSERT INTO {DecorateNameForSqlQuery(tableName)} ({QueryColumnNames(row)}) VALUES ({QueryColumnValues(row)});";

                return StoreQuery(tableName, query);
            }

            public override bool DeleteData(string tableName, DataRow row, string queryKey = "Guid")
            {
                // Rows are matched on the queryKey column, Guid by default, against this row's
                // value as rendered by SqlValueToString; every row sharing that value is deleted.
                var query = $"DELETE FROM {DecorateNameForSqlQuery(tableName)} WHERE {DecorateNameForSqlQuery(queryKey)} = {SqlValueToString(row, queryKey)};";

                return StoreQuery(tableName, query);
            }

            public override bool UpdateData(string tableName, DataRow row, string queryKey = "Guid")
            {
                // Sets the columns produced by QueryColumnNameAndValues on every row whose
                // queryKey column equals this row's value for it.
                var query = $"UPDATE {DecorateNameForSqlQuery(tableName)} SET {QueryColumnNameAndValues(row)} WHERE {DecorateNameForSqlQuery(queryKey)} = {SqlValueToString(row, queryKey)};";

                return StoreQuery(tableName, query);
            }

            /// <summary>
            /// Runs queued statements in one transaction: for every table in QueryTables, or only
            /// tableName when given, each query in that table's QueriesOrder sequence, skipping
            /// keys whose GetQuery text is empty. On success the committed tables' queues are
            /// cleared; on failure the transaction is rolled back, the queues stay as they were so
            /// a later Commit runs them again, and false is returned.
            /// </summary>
            public override bool Commit(string tableName = null)
            {
                //0. Initializations
                // db connection is handled in 3 states: before, inside and after the try block
                SQLiteTransaction trans = null;
                SQLiteConnection conn = null;

                // no tables (no pending queries)? nothing to be done here
                if(QueryTables == null || QueryTables.Count == 0)
                    return true;

                try
                {
                    // trying to save a copy of file before committing
                    // any error stops 
                    MakeSaveCopy();

                    // db connection is handled in 3 states: before, inside (right next) and after the try block
                    conn = new SQLiteConnection(GetConnectionString());
                    conn.Open();

                    // Statements from all selected tables share this one transaction, so they are
                    // written together or not at all.
                    trans = conn.BeginTransaction();

                    //2. Commit queries based oldest order
                    var tableNames = QueryTables;
                    // A named table is committed alone even if other tables have pending queries;
                    // those stay queued.
                    if (tableName != null)
                        tableNames = [tableName];

                    foreach (string tName in tableNames)
                    {
                        foreach (Guid queryKey in QueriesOrder[tName])
                        {
                            string query = GetQuery(queryKey);

                            if (!string.IsNullOrEmpty(query))
                            {
                                using SQLiteCommand cmd = new SQLiteCommand(query, conn, trans);
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }

                    // Clearing trans after a successful commit keeps the catch block from calling
                    // Rollback on it if CleanQueries then throws.
                    trans.Commit();
                    trans = null;

                    CleanQueries(tableNames);

                    return true;
                }
                catch (Exception e)
                {
                    if (trans != null)
                        trans.Rollback();

                    GenericDialog.ShowError(1490, $"{nameof(DataHandlerSQLite)}.{nameof(Commit)} ", e.Message, e);
                    return false;
                }
                finally
                {
                    // The connection is created inside the try block, so it is still null here
                    // when MakeSaveCopy failed.
                    conn?.Dispose();
                }
            }

            /// <summary>
            /// Logs the version of the loaded SQLite library once, by querying an in-memory
            /// database, then sets the static flag; later calls return null at once. The value
            /// serves only that log line, and ExecuteSqlCmd ignores it.
            /// </summary>
            private static string GetSqLiteVersion()
            {
                string returnVal = null;

                if (_getSqLiteVersionProcessed) return returnVal;
                
                using (var conn = new SQLiteConnection("Data Source=:memory:"))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand("SELECT SQLITE_VERSION()", conn))
                    {
                        returnVal = cmd.ExecuteScalar().ToString();
                        Log.Info("SQLite version: " + returnVal);
                    }
                }
                _getSqLiteVersionProcessed = true;

                return returnVal;
            }

            /// <summary>
            /// Creates a single-column index named ix_ plus table and column, running it
            /// immediately outside the Commit queue, after checking that the table or view exists
            /// and has that column; for table Bolt and column Guid the name is ix_Bolt_Guid. IF NOT
            /// EXISTS lets repeat calls succeed without change. Errors here only log a warning and
            /// return false, with no dialog from this method itself.
            /// </summary>
            public override bool EnsureIndex(string tableName, string columnName)
            {
                if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(columnName))
                    return false;

                try
                {
                    var tables = GetTableNames(DataSourceEntityType.All);
                    if (tables == null || !tables.Contains(tableName))
                        return false;

                    // Table order is enough because only membership is checked; a first read also
                    // fills both name caches.
                    var cols = GetTableColumnNames(tableName, false);
                    if (cols == null || !cols.Contains(columnName))
                        return false;

                    var indexName = "ix_" + tableName + "_" + columnName;
                    var query = $"CREATE INDEX IF NOT EXISTS {DecorateNameForSqlQuery(indexName)} "
                                + $"ON {DecorateNameForSqlQuery(tableName)} ({DecorateNameForSqlQuery(columnName)});";

                    using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
                    {
                        conn.Open();
                        using (SQLiteCommand command = conn.CreateCommand())
                        {
                            command.CommandText = query;
                            command.ExecuteNonQuery();
                        }
                        conn.Close();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    Log.Warn($"{nameof(DataHandlerSQLite)}.{nameof(EnsureIndex)} skipped for <{tableName}.{columnName}>: {e.Message}", e);
                    return false;
                }
            }
        }
}
