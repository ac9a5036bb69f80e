/*
 * Reads and changes the tables, views and rows of a database reached through an OleDb connection
 * string built from the UDL file at DatabasePath. Each operation opens its own short-lived
 * connection, and each call to GetConnectionString test-opens one more. Column names (in reader
 * order and sorted) and column description tables are cached per table name, and UpdateClass drops
 * all three caches together when it changes columns. Table and view creation or alteration runs at
 * once through ExecuteSqlCmd, while row changes and the two delete methods go through StoreQuery
 * and run later in a single transaction in Commit. UpdateView alone sets _ignoreError, which makes
 * the column readers return null instead of showing an error dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using DataAdapter = System.Data.OleDb.OleDbDataAdapter;

namespace FenroNor.PlantProjectConfig.DataHandler
{
    /// <summary>
    /// (De-)serialization and caching of project specific settings from an OleDb
    /// database.
    /// </summary>
    public class DataHandlerOleDB : DataHandler
    {
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Column names per table in the order the reader reports them; created lazily by
        /// GetTableColumnNames and set back to null by UpdateClass after a column change.
        /// </summary>
        private Dictionary<string, List<string>> _columnNames;
        /// <summary>
        /// The same names per table after List.Sort; it is always filled together with
        /// _columnNames, so both hold the same tables.
        /// </summary>
        private Dictionary<string, List<string>> _columnNamesSorted;
        /// <summary>
        /// Column description tables per table name built by GetTableColumns; a cached null entry
        /// is treated as a miss and rebuilt.
        /// </summary>
        private Dictionary<string, DataTable> _columnDataTable;

        /// <summary>
        /// In case of a invalid table/view name, it is likely the operation
        /// will throw an error. With this flag the error can be ignored.
        /// </summary>
        private bool _ignoreError = false;
        #region Constructors

        /// <summary>
        /// Creates a new handler for data located inside an OleDb database.
        /// </summary>
        /// <param name="path">Path to the udl source</param>
        public DataHandlerOleDB(string path)
        : base(path)
        {
        }

        #endregion

        /// <summary>
        /// Parses the UDL file with the path variables substituted, then opens and disposes a test
        /// connection. Any exception from parsing or opening gives null, so callers get either a
        /// string that opened once or null. Every database method in this class calls this first,
        /// so each operation opens the database one extra time.
        /// </summary>
        public override string GetConnectionString()
        {
            string retVal = null;

            try
            {
                retVal = UdlHelper.ParseFile(
                              this.DatabasePath,
                              PathVariablesUtilities.PathVariables);

                using (OleDbConnection conn = new OleDbConnection(retVal))
                {
                    conn.Open();
                }
            }
            catch (Exception)
            {
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// A null or empty string already means the test open in GetConnectionString failed, so
        /// false is returned without a second attempt. Only InvalidOperationException is caught
        /// here; other exceptions from the second open reach the caller.
        /// </summary>
        public override bool TryConnect()
        {
            string connStr = this.GetConnectionString();
            if (string.IsNullOrEmpty(connStr))
            {
                return false;
            }

            try
            {
                using (OleDbConnection conn = new OleDbConnection(connStr))
                {
                    conn.Open();
                }

                return true;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns one row per column of tableName holding name, display name, .NET type, size,
        /// precision and scale. The first call only creates the cache dictionary, so it can never
        /// be a hit. GetTableColumnNames serves as a gate: it returns null for a name that is not
        /// among the tables and views, or for a table with no columns. In that case nothing is
        /// queried or cached and null is returned.
        /// </summary>
        public override DataTable GetTableColumns(string tableName)
        {
            DataTable retVal = null;

            if (_columnDataTable == null)
            {
                _columnDataTable = new Dictionary<string, DataTable>();
            }
            else if (_columnDataTable.ContainsKey(tableName))
            {
                retVal = _columnDataTable[tableName];
            }

            // GetTableColumnNames can show its own error dialog before this method tries the same
            // select.
            if ((retVal == null) && (this.GetTableColumnNames(tableName) != null))
            {
                using (OleDbConnection conn = new OleDbConnection(this.GetConnectionString()))
                {
                    try
                    {
                        conn.Open();

                        // The metadata comes from the reader's schema table for the select built
                        // by QueryProcessor, not from the OleDb schema collections.
                        using (OleDbCommand command = new OleDbCommand(QueryProcessor.CreateSelectQuery(conn, tableName), conn))
                        {
                            using (OleDbDataReader reader = command.ExecuteReader())
                            {
                                if (reader != null)
                                {
                                    // The six values in row2Add are added by position, so their
                                    // order must match the columns of the template returned by
                                    // GetNewColumnsTemplate.
                                    retVal = this.GetNewColumnsTemplate();

                                    using (DataTable schemaTable = reader.GetSchemaTable())
                                    {
                                        foreach (DataRow row in schemaTable.Rows)
                                        {
                                            string columnName = row.Field<string>(DataHandler.DTCOLUMNNAME);
                                            Type datatype = row.Field<Type>(DataHandler.DTDDATATYPE);

                                            int columnsize;
                                            short precision;
                                            short scale;

                                            // Field<T> throws InvalidCastException when the schema
                                            // cell is DBNull or holds a different boxed type. Each
                                            // of the three values then becomes -1, for example
                                            // precision -1 for a column whose schema row reports
                                            // none.
                                            try { columnsize = row.Field<int>(DataHandler.DTCOLUMNSIZE); } catch (InvalidCastException) { columnsize = (-1); }
                                            try { precision = row.Field<short>(DataHandler.DTNUMERICPRECISION); } catch (InvalidCastException) { precision = (-1); }
                                            try { scale = row.Field<short>(DataHandler.DTNUMERICSCALE); } catch (InvalidCastException) { scale = (-1); }

                                            // A null or empty display name from the bolt
                                            // calculation settings falls back to the raw column
                                            // name in the second cell.
                                            var columnDisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(columnName);

                                            List<object> row2Add = new List<object>()
                                        { columnName,
                                          string.IsNullOrEmpty(columnDisplayName) ? columnName : columnDisplayName,
                                          datatype,
                                          columnsize,
                                          precision,
                                          scale };

                                            retVal.NewRow();
                                            retVal.Rows.Add(row2Add.ToArray());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // With _ignoreError false the failure is shown and logged, and execution
                        // continues to the cache store below. The cache then holds whatever retVal
                        // had reached: null if the failure came before the template existed,
                        // otherwise the rows added so far. With _ignoreError true the method
                        // returns null and caches nothing.
                        if (!_ignoreError)
                        {
                            GenericDialog.ShowError(237, "DataHandlerOleDB.GetTableColumnNames ", ex.Message, ex);
                            Log.Error(string.Concat("DataHandlerOleDB.GetTableColumnNames ", ex.Message), ex);
                        }
                        else
                        {
                            return null;
                        }
                    }

                }
                _columnDataTable[tableName] = retVal;
            }

            return retVal;
        }
        /// <summary>
        /// Checks the name against a fresh GetTableNames list on every call, cache hits included.
        /// The lookup costs one schema query, and an unknown name returns null before any select
        /// runs. On a miss it reads the field names of the select. For reader columns B, A the
        /// caches get [B, A] and [A, B], and the caller receives the list that matches the sort
        /// argument. On a hit the cached list itself is returned, so a caller that changes it also
        /// changes later results. On a miss the caller gets a separate list.
        /// </summary>
        public override List<string> GetTableColumnNames(string tableName, bool sort = true)
        {
            List<string> uniqueValues = null;
            List<string> tableNames = this.GetTableNames();

            /* First check whether we have a valid table name which prevents the
             * OleDbConnection from throwing an exception */
            if ((tableNames == null) || (!tableNames.Contains(tableName)))
            {
                return uniqueValues;
            }

            if (_columnNames == null)
            {
                _columnNames = new Dictionary<string, List<string>>();
            }
            if (_columnNamesSorted == null)
            {
                _columnNamesSorted = new Dictionary<string, List<string>>();
            }

            if (sort)
            {
                if (_columnNamesSorted.ContainsKey(tableName))
                {
                    uniqueValues = _columnNamesSorted[tableName];
                }
            }
            else if (_columnNames.ContainsKey(tableName))
            {
                uniqueValues = _columnNames[tableName];
            }

            if (uniqueValues == null)
            {
                uniqueValues = new List<string>();

                using (OleDbConnection conn = new OleDbConnection(this.GetConnectionString()))
                {
                    try
                    {
                        conn.Open();

                        using (OleDbCommand command = new OleDbCommand(QueryProcessor.CreateSelectQuery(conn, tableName), conn))
                        {
                            using (OleDbDataReader reader = command.ExecuteReader())
                            {
                                if (reader != null)
                                {
                                    for (int i = 0; i < reader.FieldCount; i++)
                                    {
                                        uniqueValues.Add(reader.GetName(i));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After the dialog and log, the empty list falls through and becomes null
                        // below, so nothing is cached. With _ignoreError set, null is returned at
                        // once.
                        if (!_ignoreError)
                        {
                            GenericDialog.ShowError(238, "DataHandlerOleDB.GetTableColumnNames ", ex.Message, ex);
                            Log.Error(string.Concat("DataHandlerOleDB.GetTableColumnNames ", ex.Message), ex);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                // Zero field names are reported as null rather than an empty list and are not
                // cached, so the next call queries again.
                if (uniqueValues.Count == 0)
                {
                    uniqueValues = null;
                }
                else
                {
                    // Both caches get their own copies, so the list handed back on this miss does
                    // not share storage with either cache.
                    _columnNames[tableName] = new List<string>(uniqueValues);

                    List<string> sortedValues = new List<string>(uniqueValues);
                    sortedValues.Sort();
                    _columnNamesSorted[tableName] = new List<string>(sortedValues);

                    if (sort)
                    {
                        uniqueValues = sortedValues;
                    }
                }
            }

            return uniqueValues;
        }
        /// <summary>
        /// An external database has no class hierarchy, so no class can be derived in it.
        /// </summary>
        public override void CreateClass(string parentClassName, string newClassName, string newClassDisplayName)
        {
            throw new NotSupportedException($"Cannot derive class <{newClassName}> from <{parentClassName}> in an external database.");
        }


        /// <summary>
        /// Queues DROP TABLE IF EXISTS under className. With commitNow it runs right away through
        /// Commit; otherwise it waits for a later Commit. The column caches are not touched here.
        /// </summary>
        public override void DeleteClass(string className, bool commitNow = true)
        {
            string query = string.Format(
                  "DROP TABLE IF EXISTS {0};",
                  DataHandler.DecorateNameForSqlQuery(className));

            this.StoreQuery(className, query);

            if (commitNow)
            {
                this.Commit();
            }
        }

        /// <summary>
        /// Builds one column clause: the decorated name, a type, then optional UNIQUE,
        /// IDENTITY(seed,step), NOT NULL and DEFAULT parts. A leading ", " is added unless
        /// isFirstColumn is set. Example: a string column with MaxLength 50, AllowDBNull false,
        /// default "x" and isFirstColumn false gives ", &lt;decorated name&gt; VARCHAR(50) NOT NULL
        /// DEFAULT \"x\"".
        /// </summary>
        public string AlterColumnDefinition(DataColumn column, bool isFirstColumn)
        {
            string retVal = string.Format(
                    "{0}{1}",
                    isFirstColumn ? string.Empty : ", ",
                    DataHandler.DecorateNameForSqlQuery(column.ColumnName));

            // The switch matches the full .NET type name. Decimal and Double both map to DOUBLE.
            // String and every unlisted type fall to VARCHAR.
            string dt = column.DataType.ToString();
            bool hasMaxLength = false;

            switch (dt)
            {
                case "System.Guid": retVal += " GUID"; break;
                case "System.Int32": retVal += " INT"; break;
                case "System.Int64": retVal += " BIGINT"; break;
                case "System.Int16": retVal += " SMALLINT"; break;
                case "System.Byte": retVal += " TINYINT"; break;
                case "System.Decimal": retVal += " DOUBLE"; break;
                case "System.Double": retVal += " DOUBLE"; break;
                case "System.DateTime": retVal += " DateTime"; break;
                case "System.Boolean": retVal += " BOOL"; break;
                case "System.Char":
                    {
                        retVal += " CHAR";
                        // DataColumn.MaxLength defaults to -1, so an unset length gives a bare
                        // CHAR or VARCHAR.
                        if (column.MaxLength > 0)
                        {
                            retVal += string.Format("({0})", column.MaxLength);
                        }
                        // hasMaxLength marks the text types, whose default value must be quoted
                        // below.
                        hasMaxLength = true;
                        break;
                    }
                default:
                    {
                        retVal += " VARCHAR";
                        if (column.MaxLength > 0)
                        {
                            retVal += string.Format("({0})", column.MaxLength);
                        }
                        hasMaxLength = true;
                        break;
                    }
            }

            if (column.Unique)
            {
                retVal += " UNIQUE";
            }

            if (column.AutoIncrement)
            {
                retVal += string.Format(" IDENTITY({0},{1})", column.AutoIncrementSeed, column.AutoIncrementStep);
            }

            if (!column.AllowDBNull)
            {
                retVal += " NOT NULL";
            }

            // DataColumn.DefaultValue defaults to DBNull.Value, whose ToString is empty, so a
            // column without a default gets no DEFAULT clause.
            if ((column.DefaultValue != null) && (!string.IsNullOrEmpty(column.DefaultValue.ToString())))
            {
                // Text defaults are wrapped in double quotes. Other defaults are written with
                // ToString as is, so a Boolean true default becomes "DEFAULT True".
                if (hasMaxLength)
                {
                    retVal += string.Format(" DEFAULT \"{0}\"", column.DefaultValue);
                }
                else
                {
                    retVal += string.Format(" DEFAULT {0}", column.DefaultValue);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Nothing happens unless className is non-empty and the definition has at least one
        /// column. A missing table is created from the full definition. An existing table without
        /// removeColumns only gains the columns it lacks. With removeColumns, an existing table is
        /// rebuilt through a className_copy table, so columns absent from the definition disappear.
        /// All caches are cleared only if a statement was issued.
        /// </summary>
        public override void UpdateClass(string className, DataTable columnsDefTable, bool removeColumns = false)
        {
            string createCommand = null;
            bool firstIteration = true;
            bool columnsChanged = false;

            if (!string.IsNullOrEmpty(className) &&
                (columnsDefTable != null) &&
                (columnsDefTable.Columns.Count > 0))
            {
                // When className fails IsValidTableName, the copy-and-rename path is switched off
                // and the table is created under className itself.
                if (!this.IsValidTableName(className))
                {
                    removeColumns = false;
                }

                // If a table named className_copy already passes IsValidTableName, the else branch
                // below adds missing columns to that copy rather than rebuilding.
                string newClassName = (removeColumns == false) ? className :
                                            className + "_copy";

                if (!this.IsValidTableName(newClassName))
                {
                    createCommand = string.Format(
                              "CREATE TABLE {0} ( ",
                              DataHandler.DecorateNameForSqlQuery(newClassName));

                    firstIteration = true;
                    foreach (DataColumn column in columnsDefTable.Columns)
                    {
                        createCommand += this.AlterColumnDefinition(column, firstIteration);
                        firstIteration = false;
                    }

                    createCommand += " )";
                    // ExecuteSqlCmd reports its own failures through a dialog; its result is not
                    // used, so the caches are invalidated either way.
                    this.ExecuteSqlCmd(createCommand, "DataHandlerOleDB.UpdateClass.Create");

                    columnsChanged = true;

                    if (removeColumns)
                    {
                        // The copy names only columns present both in the old table and in the
                        // definition. For an old table (Guid, A, B) and a definition (Guid, A, C),
                        // Guid and A are copied, C takes its default, and B is lost with the old
                        // table.
                        List<string> colNames = this.GetTableColumnNames(className);
                        firstIteration = true;
                        string copyColumns = string.Empty;
                        foreach (DataColumn column in columnsDefTable.Columns)
                        {
                            if (colNames.Contains(column.ColumnName))
                            {
                                copyColumns += string.Format(
                                        "{0}{1}",
                                        firstIteration ? string.Empty : ", ",
                                        DataHandler.DecorateNameForSqlQuery(column.ColumnName));
                                firstIteration = false;
                            }
                        }

                        // The three statements form one command text and run in one ExecuteSqlCmd
                        // call. The data is copied before the source is dropped, and the source is
                        // dropped before the copy takes its name.
                        createCommand = string.Format(
                                "INSERT INTO {0} ( {2} ) SELECT {2} FROM {1};",
                                DataHandler.DecorateNameForSqlQuery(newClassName),
                                DataHandler.DecorateNameForSqlQuery(className),
                                copyColumns);

                        createCommand += string.Format(
                              "DROP TABLE {0};",
                              DataHandler.DecorateNameForSqlQuery(className));

                        createCommand += string.Format(
                                "ALTER TABLE {0} RENAME TO {1};",
                                DataHandler.DecorateNameForSqlQuery(newClassName),
                                DataHandler.DecorateNameForSqlQuery(className));

                        this.ExecuteSqlCmd(createCommand, "DataHandlerOleDB.UpdateClass.RemoveColumns");
                    }
                }
                else
                {
                    // Each missing column gets its own ALTER TABLE, with isFirstColumn true so no
                    // leading comma appears. Columns that already exist are neither changed nor
                    // removed. The ALTER calls run one by one without a transaction, so a failure
                    // leaves the earlier ones applied.
                    List<string> colNames = this.GetTableColumnNames(newClassName);
                    foreach (DataColumn column in columnsDefTable.Columns)
                    {
                        if (!colNames.Contains(column.ColumnName))
                        {
                            createCommand = string.Format(
                                "ALTER TABLE {0} ADD COLUMN ",
                                DataHandler.DecorateNameForSqlQuery(newClassName));

                            createCommand += this.AlterColumnDefinition(column, true);
                            this.ExecuteSqlCmd(createCommand, "DataHandlerOleDB.UpdateClass.AddColumn");
                            columnsChanged = true;
                        }
                    }
                }
            }

            // All three caches are dropped for every table, not only this one, so the next read
            // goes back to the database.
            if (columnsChanged)
            {
                _columnNames = null;
                _columnNamesSorted = null;
                _columnDataTable = null;
            }
        }

        /// <summary>
        /// Creates the view when viewName is non-empty, fails IsValidTableName and viewBody is
        /// non-empty. Otherwise, if checkColumns is given, the view's current columns are compared
        /// with it as sets. Any difference drops the view and recreates it from viewBody. Without
        /// checkColumns an existing view is left as it is.
        /// </summary>
        public override void UpdateView(string viewName, string viewBody, List<string> checkColumns = null)
        {
            if (!string.IsNullOrEmpty(viewName) &&
                (!this.IsValidTableName(viewName)) && (!string.IsNullOrEmpty(viewBody)))
            {
                // Create a new view

                string createCommand = string.Format(
                          "CREATE VIEW {0} AS {1};",
                          DataHandler.DecorateNameForSqlQuery(viewName),
                          viewBody);

                this.ExecuteSqlCmd(createCommand, "DataHandlerOleDB.UpdateView.CreateView");
            }
            else if (checkColumns != null &&
                     checkColumns.Count > 0)
            {

                bool changeView = false;
                // With the flag set, a view whose select fails reports null columns instead of an
                // error dialog, and null forces the rebuild below. The flag is reset right after
                // the comparison.
                this._ignoreError = true;
                List<string> colNames = this.GetTableColumnNames(viewName);

                // For example, view columns (A, B) against checkColumns (B, A) leave the view
                // unchanged. Against (A, C), B is not found and the view is rebuilt. Against (A),
                // the counts differ and it is rebuilt.
                if ((colNames == null) || (colNames.Count != checkColumns.Count))
                {
                    changeView = true;
                }
                else
                {
                    foreach (string col in colNames)
                    {
                        if (!checkColumns.Contains(col))
                        {
                            changeView = true;
                            break;
                        }
                    }

                    /* This check might be redundant since we are comparing unique
                     * strings, count is equal and each item in A is in B, not each item
                     * in B could be in A. */
                    if (!changeView)
                    {
                        foreach (string col in checkColumns)
                        {
                            if (!colNames.Contains(col))
                            {
                                changeView = true;
                                break;
                            }
                        }
                    }
                }

                this._ignoreError = false;

                // The drop and the create are separate ExecuteSqlCmd calls without a transaction,
                // so a failing create leaves the view dropped.
                if (changeView)
                {
                    string dropCommand = string.Format(
                                "DROP VIEW {0};",
                                DataHandler.DecorateNameForSqlQuery(viewName));
                    this.ExecuteSqlCmd(dropCommand, "DataHandlerOleDB.UpdateView.DropView");

                    string createCommand = string.Format(
                                "CREATE VIEW {0} AS {1};",
                                DataHandler.DecorateNameForSqlQuery(viewName),
                                viewBody);

                    this.ExecuteSqlCmd(createCommand, "DataHandlerOleDB.UpdateView.UpdateView");
                }
            }
        }

        /// <summary>
        /// Queued like DeleteClass under viewName and run through Commit, immediately only when
        /// commitNow is true.
        /// </summary>
        public override void DeleteView(string viewName, bool commitNow = true)
        {
            string query = string.Format(
                  "DROP VIEW IF EXISTS {0};",
                  DataHandler.DecorateNameForSqlQuery(viewName));

            this.StoreQuery(viewName, query);

            if (commitNow)
            {
                this.Commit();
            }

        }

        /// <summary>
        /// Merges the OleDb "Tables" schema collection, restricted on its fourth restriction value
        /// (the table type), with the "Views" collection, then sorts the names. The list is never
        /// null. On failure the dialog is shown and the names gathered so far are returned
        /// unsorted, possibly empty. GetTableColumnNames calls this on every lookup.
        /// </summary>
        public override List<string> GetTableNames(DataSourceEntityType tableType = DataSourceEntityType.All)
        {
            List<string> uniqueValues = new List<string>();

            using (OleDbConnection conn = new OleDbConnection(this.GetConnectionString()))
            {
                try
                {
                    conn.Open();

                    if ((tableType == DataSourceEntityType.All) ||
                        (tableType == DataSourceEntityType.Table))
                    {
                        DataTable tables =
                          conn.GetSchema("Tables", new string[] { null, null, null, "Table" });

                        foreach (DataRow row in tables.Rows)
                        {
                            uniqueValues.Add(row.Field<string>("TABLE_NAME"));
                        }
                    }

                    if ((tableType == DataSourceEntityType.All) ||
                        (tableType == DataSourceEntityType.View))
                    {
                        DataTable views = conn.GetSchema("Views");

                        foreach (DataRow row in views.Rows)
                        {
                            uniqueValues.Add(row.Field<string>("TABLE_NAME"));
                        }
                    }

                    uniqueValues.Sort();
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(239, "DataHandlerOleDB.GetTableNames ", ex.Message, ex);
                    Log.Error(string.Concat("DataHandlerOleDB.GetTableNames ", ex.Message), ex);
                }
            }

            return uniqueValues;
        }

        /// <summary>
        /// Builds SELECT [DISTINCT] columns FROM table [WHERE where]; a null or empty column list
        /// selects *. The where text is appended exactly as given. The filled table is named after
        /// tableName. Any failure shows a dialog, is logged and returns null. Example: columns [A,
        /// B], distinct true, where "X = 1" gives "SELECT DISTINCT &lt;A&gt;, &lt;B&gt; FROM
        /// &lt;table&gt; WHERE X = 1".
        /// </summary>
        protected override DataTable GetValuesDirectFromDb(string tableName, List<string> columns = null, string where = null, bool distinct = false)
        {
            DataTable retData = new DataTable();

            using (OleDbConnection conn = new OleDbConnection(this.GetConnectionString()))
            {
                try
                {
                    conn.Open();

                    using (OleDbCommand command = conn.CreateCommand())
                    {
                        string columnSelect = string.Empty;

                        if ((columns != null) && (columns.Count > 0))
                        {
                            bool first = true;
                            foreach (string column in columns)
                            {
                                columnSelect += string.Format(
                                  "{0}{1}",
                                  first ? string.Empty : ", ",
                                  DataHandler.DecorateNameForSqlQuery(column));
                                first = false;
                            }
                        }

                        if (string.IsNullOrEmpty(columnSelect))
                        {
                            columnSelect = "*";
                        }

                        // Argument {2} is the DISTINCT prefix and is placed before the column list
                        // {1}.
                        command.CommandText = string.Format(
                              "SELECT {2}{1} FROM {0}",
                              DataHandler.DecorateNameForSqlQuery(tableName), columnSelect, distinct ? "DISTINCT " : string.Empty);

                        if (!string.IsNullOrEmpty(where))
                        {
                            command.CommandText += string.Format(" WHERE {0}", where);
                        }

                        using (DataAdapter adapter = new DataAdapter(command))
                        {
                            adapter.Fill(retData);
                            retData.TableName = tableName;
                        }
                    }

                    conn.Close();
                    return retData;
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(240, "DataHandlerOleDB.GetValues ", ex.Message, ex);
                    Log.Error(string.Concat("DataHandlerOleDB.GetValues ", ex.Message), ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Same query building as GetValuesDirectFromDb, but without DISTINCT and with LIMIT 1
        /// appended after any WHERE. The result therefore carries the query's columns and types
        /// with at most one row. Failures show a dialog, are logged and return null.
        /// </summary>
        public override DataTable GetStructure(string tableName, List<string> columns = null, string where = null)
        {
            DataTable retData = new DataTable();

            using (OleDbConnection conn = new OleDbConnection(this.GetConnectionString()))
            {
                try
                {
                    conn.Open();

                    using (OleDbCommand command = conn.CreateCommand())
                    {
                        string columnSelect = string.Empty;

                        if ((columns != null) && (columns.Count > 0))
                        {
                            bool first = true;
                            foreach (string column in columns)
                            {
                                columnSelect += string.Format(
                                  "{0}{1}",
                                  first ? string.Empty : ", ",
                                  DataHandler.DecorateNameForSqlQuery(column));
                                first = false;
                            }
                        }

                        if (string.IsNullOrEmpty(columnSelect))
                        {
                            columnSelect = "*";
                        }

                        command.CommandText = string.Format(
                              "SELECT {1} FROM {0}",
                              DataHandler.DecorateNameForSqlQuery(tableName), columnSelect);

                        if (!string.IsNullOrEmpty(where))
                        {
                            command.CommandText += string.Format(" WHERE {0}", where);
                        }

                        command.CommandText += " LIMIT 1";

                        using (DataAdapter adapter = new DataAdapter(command))
                        {
                            adapter.Fill(retData);
                            retData.TableName = tableName;
                        }
                    }

                    conn.Close();
                    return retData;
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(241, "DataHandlerOleDB.GetValues ", ex.Message, ex);
                    Log.Error(string.Concat("DataHandlerOleDB.GetValues ", ex.Message), ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the whole query text on a fresh connection, outside any transaction. It returns
        /// true on success and false for an empty query or any failure, which is shown and logged
        /// under callerName. UpdateClass relies on this to run several statements in one text.
        /// </summary>
        private bool ExecuteSqlCmd(string query, string callerName)
        {
            if (!string.IsNullOrEmpty(query))
            {
                try
                {
                    using (OleDbConnection conn = new OleDbConnection(this.GetConnectionString()))
                    {
                        conn.Open();

                        /* Execute the command */
                        using (OleDbCommand command = conn.CreateCommand())
                        {
                            command.CommandText = query;
                            command.ExecuteReader();
                        }

                        conn.Close();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(242, callerName, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
            }

            return false;
        }

        #region Manipulation

        /// <summary>
        /// Builds an INSERT over all columns of the row and only queues it under tableName; nothing
        /// reaches the database until Commit. The result is whatever StoreQuery returns.
        /// </summary>
        public override bool InsertData(string tableName, DataRow row, string queryKey = "Guid")
        {
            string query = string.Format(@"INSERT INTO {0} ({1}) VALUES ({2});",
                DataHandler.DecorateNameForSqlQuery(tableName),
                DataHandler.QueryColumnNames(row),
                DataHandler.QueryColumnValues(row));

            return this.StoreQuery(tableName, query);
        }

        /// <summary>
        /// The row is matched on the queryKey column ("Guid" by default), using the row's own value
        /// for that column; the DELETE is only queued.
        /// </summary>
        public override bool DeleteData(string tableName, DataRow row, string queryKey = "Guid")
        {
            string query = string.Format(@"DELETE FROM {0} WHERE {1} = {2};",
                DataHandler.DecorateNameForSqlQuery(tableName),
                DataHandler.DecorateNameForSqlQuery(queryKey),
                DataHandler.SqlValueToString(row, queryKey));

            return this.StoreQuery(tableName, query);
        }

        /// <summary>
        /// SET lists all of the row's columns with their values, and the WHERE matches on the
        /// queryKey column. Like the other row methods it is only queued.
        /// </summary>
        public override bool UpdateData(string tableName, DataRow row, string queryKey = "Guid")
        {
            string query = string.Format(@"UPDATE {0} SET {1} WHERE {2} = {3};",
                DataHandler.DecorateNameForSqlQuery(tableName),
                DataHandler.QueryColumnNameAndValues(row),
                DataHandler.DecorateNameForSqlQuery(queryKey),
                DataHandler.SqlValueToString(row, queryKey));

            return this.StoreQuery(tableName, query);
        }

        /// <summary>
        /// Runs the queued statements in one transaction, table by table and in queue order within
        /// each table, after MakeSaveCopy. Passing tableName runs and clears only that table's
        /// queue. Any failure rolls everything back, is shown and returns false, keeping the queues.
        /// </summary>
        public override bool Commit(string tableName = null)
        {
            OleDbTransaction transaction = null;
            OleDbConnection conn = null;

            // With nothing queued, true is returned without making the save copy or opening a
            // connection.
            if ((QueryTables == null) || (QueryTables.Count == 0))
            {
                return true;
            }

            try
            {
                // MakeSaveCopy runs before the connection opens. If it throws, no statement has
                // run and the transaction is still null, so the catch only shows the error.
                this.MakeSaveCopy();

                conn = new OleDbConnection(this.GetConnectionString());
                conn.Open();

                // Start a local transaction
                transaction = conn.BeginTransaction();

                var tables = QueryTables;
                if (tableName != null)
                {
                    tables = new List<string> { tableName };
                }
                foreach (string table in tables)
                {

                    // Within one table, statements run in the order recorded in QueriesOrder, all
                    // on the one shared transaction.
                    foreach (Guid queryKey in QueriesOrder[table])
                    {
                        string query = this.GetQuery(queryKey);

                        if (!string.IsNullOrEmpty(query))
                        {
                            OleDbCommand command = new OleDbCommand(
                                    query, conn, transaction);

                            // Execute the commands
                            command.ExecuteNonQuery();
                        }
                    }
                }

                // Commit the transaction
                transaction.Commit();
                // Clearing the reference keeps the catch from rolling back an already committed
                // transaction if CleanQueries throws.
                transaction = null;
                this.CleanQueries(tables);

                return true;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                {
                    // In case of any error -> rollback
                    transaction.Rollback();
                }
                GenericDialog.ShowError(1491, "DataHandlerOleDB.Commit ", ex.Message, ex);
                return false;
            }
            finally
            {
                // The connection is disposed on every path through the try, success and failure
                // alike.
                conn?.Dispose();
            }
        }
        #endregion
    }
}
