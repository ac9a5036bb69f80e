using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.DataHandler
{
    /// <summary>
    /// Base for database access. Subclasses supply the backend queries; this class adds result
    /// caching, a parent-GUID row index, SQL literal formatting and safety copies of the database
    /// file.
    /// </summary>
    public abstract class DataHandler
    {
        #region Define properties

        #region string properties

        /// <summary>
        /// Column names of the template table from GetNewColumnsTemplate, used to describe columns
        /// for CreateClass and UpdateClass.
        /// </summary>
        public const string DTCOLUMNNAME = "ColumnName";
        public const string DTDISPLAYTEXT = "DisplayText";

        // numeric
        public const string DTNUMERICPRECISION = "NumericPrecision";
        public const string DTNUMERICSCALE = "NumericScale";

        //string
        public const string DTCOLUMNSIZE = "ColumnSize";
        public const string DTDDATATYPE = "DataType";
        public const string DTISUNIQUE = "IsUnique";
        public const string DTALLOWDBNULL = "AllowDBNull";
        #endregion

        #endregion


        #region Abstract methods
        #region connection

        public abstract string GetConnectionString();

        public abstract bool TryConnect();

        #endregion

        #region Table
        public abstract DataTable GetTableColumns(string tableName);

        public abstract List<string> GetTableColumnNames(string tableName, bool sort = true);

        public abstract void CreateClass(string parentClassName, string newClassName, string newClassDisplayName);

        public abstract void DeleteClass(string className, bool commitNow = true);

        public abstract void UpdateClass(string newClassName, DataTable columns, bool removeColumns = false);

        public abstract void UpdateView(string viewName, string viewBody, List<string> checkColumns = null);
        public abstract void DeleteView(string viewName, bool commitNow = true);

        #endregion


        #region Get Data 

        public abstract List<string> GetTableNames(DataSourceEntityType tableType = DataSourceEntityType.Table);

        /// <summary>
        /// Uncached read that GetValues and GetValuesByParent build on. A null where or columns
        /// means no filter and all columns.
        /// </summary>
        protected abstract DataTable GetValuesDirectFromDb(string tableName, List<string> columns,
            string where, bool distinct);

        public abstract DataTable GetStructure(string tableName, List<string> columns = null, string where = null);
        #endregion

        #region Commit Data changes

        public abstract bool InsertData(string tableName, DataRow row, string queryKey = "Guid");
        public abstract bool DeleteData(string tableName, DataRow row, string queryKey = "Guid");
        public abstract bool UpdateData(string tableName, DataRow row, string queryKey = "Guid");

        public abstract bool Commit(string tableName = null);

        #endregion

        #endregion

        #region Public Methods

        public string DatabasePath => _databasePath;

        public bool UseCache { get; set; }

        private readonly Dictionary<string, DataTable> _tableCache = new Dictionary<string, DataTable>();
        private readonly Dictionary<string, DataTable> _fullTableCache = new Dictionary<string, DataTable>();

        /// <summary>
        /// Per table name and parent column: normalized parent GUID string mapped to the rows of
        /// _fullTableCache that carry it. It is filled together with _fullTableCache and is only
        /// valid alongside it.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, List<DataRow>>> _parentIndexCache =
            new Dictionary<string, Dictionary<string, List<DataRow>>>();

        public DataHandler(string path)
        {
            _databasePath = path;
        }

        public DataTable GetNewColumnsTemplate()
        {
            var table = new DataTable
            {
                Columns =
                {
                    { DTCOLUMNNAME, typeof(string) },
                    { DTDISPLAYTEXT, typeof(string) },
                    { DTISUNIQUE, typeof(bool) },
                    { DTALLOWDBNULL, typeof(bool) },
                    { DTDDATATYPE, typeof(Type) },
                    { DTCOLUMNSIZE, typeof(int) },
                    { DTNUMERICPRECISION, typeof(short) },
                    { DTNUMERICSCALE, typeof(short) }
                }
            };
            return table;
        }

        public bool IsValidTableName(string tableName)
        {
            // Goes to the backend on every call, because GetTableNames is not cached here.
            return GetTableNames().Contains(tableName);
        }

        public virtual DataTable GetValues(string tableName, List<string> columns = null,
            string where = null, bool distinct = false)
        {
            // With caching off, every call hits the database and no result is stored.
            if (!UseCache)
            {
                return GetValuesDirectFromDb(tableName, columns, where, distinct);
            }

            // The key covers table, column list, filter and distinct, so the same table read with
            // another filter is a separate entry. Column order matters: "A,B" and "B,A" are cached
            // apart.
            string cacheKey = GenerateCacheKey(tableName, columns, where, distinct);

            if (_tableCache.ContainsKey(cacheKey))
            {
                // Callers get a copy so that edits to the returned table cannot change the cached
                // one.
                return _tableCache[cacheKey].Copy();
            }

            var result = GetValuesDirectFromDb(tableName, columns, where, distinct);
            // The cache keeps the original and the caller gets a copy. Entries are never refreshed
            // until ClearCache, so writes through this handler are not seen by later cached reads.
            _tableCache[cacheKey] = result;
            return result.Copy();
        }

        /// <summary>
        /// When true, <see cref="GetValuesByParent"/> reads the whole table once, indexes rows
        /// by their normalized parent GUID, and each subsequent lookup uses that index instead
        /// of a fresh per-parent DB query. Off by default.
        /// </summary>
        public bool UseParentIndexCache { get; set; }

        /// <summary>
        /// Normalizes a GUID-like value into the same canonical key string used by
        /// <see cref="GetValuesByParent"/> (uppercase, B-format "{...}") so lookups and
        /// indexing agree regardless of how the GUID was formatted at the call site.
        /// Returns null for null/DBNull inputs.
        /// </summary>
        private static string NormalizeGuidKey(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            if (value is Guid guidValue)
            {
                // The "B" format plus upper case gives e.g. "{1A2B...}", the same form
                // GetValuesByParent uses as its lookup key.
                return guidValue.ToString("B").ToUpper();
            }

            // Text that parses as a GUID, with or without braces or hyphens, maps to the same key
            // as a Guid value. Other text is only trimmed and upper-cased, so it can never match a
            // GUID lookup.
            string text = value.ToString()?.Trim();
            if (Guid.TryParse(text, out Guid parsed))
            {
                return parsed.ToString("B").ToUpper();
            }

            return text?.ToUpperInvariant();
        }

        public DataTable GetValuesByParent(string tableName, string parentColumn, Guid parentGuid)
        {
            // The "B" format in upper case matches both the SQL literal in SqlValueToString and
            // the keys built by NormalizeGuidKey.
            string parentValue = parentGuid.ToString("B").ToUpper();

            if (!UseParentIndexCache)
            {
                // The parent GUID is written straight into the filter. Results go through
                // GetValues, so they are cached only when UseCache is on.
                string where = $"{DecorateNameForSqlQuery(parentColumn)} = '{parentValue}'";
                return GetValues(tableName, where: where);
            }

            // Load (and index) the full table once per table name and parent column.
            string indexKey = tableName + "|" + parentColumn;
            if (!_fullTableCache.TryGetValue(indexKey, out DataTable fullTable))
            {
                // Reads the whole table once. A null result becomes an empty table, so later
                // lookups return empty rather than failing.
                fullTable = GetValuesDirectFromDb(tableName, null, null, false) ?? new DataTable(tableName);
                // Cached per table name and parent column, so each parent column gets its own
                // index.
                _fullTableCache[indexKey] = fullTable;

                var index = new Dictionary<string, List<DataRow>>();
                if (fullTable.Columns.Contains(parentColumn))
                {
                    foreach (DataRow row in fullTable.Rows)
                    {
                        string key = NormalizeGuidKey(row[parentColumn]);
                        // Rows whose parent is null or DBNull are left out and cannot be found by
                        // any parent GUID.
                        if (key == null)
                        {
                            continue;
                        }

                        if (!index.TryGetValue(key, out List<DataRow> rows))
                        {
                            rows = new List<DataRow>();
                            index[key] = rows;
                        }

                        rows.Add(row);
                    }
                }

                _parentIndexCache[indexKey] = index;
            }

            // Clone copies the schema without rows. ImportRow then copies only the matching rows,
            // so the cached full table stays unchanged.
            var result = fullTable.Clone();
            result.TableName = tableName;

            if (_parentIndexCache.TryGetValue(indexKey, out Dictionary<string, List<DataRow>> tableIndex) &&
                tableIndex.TryGetValue(parentValue, out List<DataRow> matchingRows))
            {
                foreach (DataRow row in matchingRows)
                {
                    result.ImportRow(row);
                }
            }

            return result;
        }

        /// <summary>
        /// Drops cached table data, including the parent-GUID index built by
        /// <see cref="GetValuesByParent"/>, so subsequent reads go back to the database.
        /// </summary>
        public void ClearCache()
        {
            // All three caches must be cleared together, because the parent index holds rows of
            // _fullTableCache.
            _tableCache.Clear();
            _fullTableCache.Clear();
            _parentIndexCache.Clear();
        }

        /// <summary>
        /// Hint for backends that can accelerate repeated column lookups (e.g. SQLite
        /// indexes). The base implementation is a no-op.
        /// </summary>
        public virtual bool EnsureIndex(string tableName, string columnName)
        {
            return false;
        }

        public static string DecorateNameForSqlQuery(string name)
        {
            // A null or empty name gives null, not "[]". The Query* builders would then put an
            // empty name into the SQL.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // Brackets allow names with spaces or reserved words. A name that contains "]" is not
            // escaped.
            return $"[{name}]";
        }

        /// <summary>
        /// Returns the form of the name that exists as a column in the table: first plain, then
        /// bracketed, and otherwise the plain name.
        /// </summary>
        public static string DecorateNameForSqlQueryDataTableGet(string name, DataTable table = null)
        {
            if (table == null)
            {
                return name;
            }

            if (table.Columns.Contains(name))
            {
                return name;
            }

            string decorated = DecorateNameForSqlQuery(name);
            if (table.Columns.Contains(decorated))
            {
                return decorated;
            }

            return name;
        }

        /// <summary>
        /// Formats one cell as an SQL literal based on its column type. For example Guid gives
        /// '{...}', bool gives 1 or 0, and 3.5 gives 3.5 in invariant culture.
        /// </summary>
        public static string SqlValueToString(DataRow row, string key)
        {
            // may be different datatypes
            var dt = row.Table.Columns[key].DataType;
            var val = row[key];

            if (dt == typeof(Guid))
            {
                if (val == DBNull.Value || val == null)
                {
                    return "NULL";
                }

                return $"'{((Guid)val).ToString("B").ToUpper()}'";
            }
            else if (dt == typeof(bool))
            {
                // A null bool is written as 0, not NULL.
                return $"{((val != DBNull.Value && val != null ? Convert.ToBoolean(val) : false) ? 1 : 0)}";
            }
            else if (dt == typeof(string))
            {
                string str = val != DBNull.Value && val != null ? val.ToString() : null;
                // An empty string and a null string both become SQL NULL, so an empty string can
                // never be stored.
                if (string.IsNullOrEmpty(str))
                {
                    return "NULL";
                }

                // Single quotes are doubled so the value stays inside the quoted literal, e.g.
                // O'Neil becomes 'O''Neil'.
                str = str.Replace("'", "''");
                return $"'{str}'";
            }
            else if (dt == typeof(double))
            {
                object obj = val;
                if (val == DBNull.Value || val == null)
                {
                    // A null double is written as 0, not NULL.
                    obj = 0.0;
                }

                // Invariant culture keeps the decimal point as "." whatever the user's locale is.
                return $"{Convert.ToDouble(obj).ToString(CultureInfo.InvariantCulture)}";
            }
            else
            {
                // Any other type is quoted as text, using invariant culture.
                string str = val != DBNull.Value && val != null ? Convert.ToString(val, CultureInfo.InvariantCulture) : null;
                if (string.IsNullOrEmpty(str))
                {
                    return "NULL";
                }

                return $"'{str.Replace("'", "''")}'";
            }
        }

        /// <summary>
        /// Lists the columns as "[A], [B]" in table order. This order matches QueryColumnValues, so
        /// the two can be used together in an INSERT.
        /// </summary>
        public static string QueryColumnNames(DataRow row)
        {
            string result = string.Empty;
            bool first = true;
            foreach (DataColumn c in row.Table.Columns)
            {
                result += $"{(first ? string.Empty : ", ")}{DecorateNameForSqlQuery(c.ColumnName)}";
                first = false;
            }

            return result;
        }

        public static string QueryColumnValues(DataRow row)
        {
            string result = string.Empty;
            bool first = true;
            foreach (DataColumn c in row.Table.Columns)
            {
                result += $"{(first ? string.Empty : ", ")}{SqlValueToString(row, c.ColumnName)}";
                first = false;
            }

            return result;
        }

        /// <summary>
        /// Builds "[A] = 'x', [B] = 1" over all columns, key columns included, e.g. for an UPDATE
        /// SET clause.
        /// </summary>
        public static string QueryColumnNameAndValues(DataRow row)
        {
            string result = string.Empty;
            bool first = true;
            foreach (DataColumn c in row.Table.Columns)
            {
                result += $"{(first ? string.Empty : ", ")}{DecorateNameForSqlQuery(c.ColumnName)} = {SqlValueToString(row, c.ColumnName)}";
                first = false;
            }

            return result;
        }

        protected static string GenerateCacheKey(string tableName, List<string> columns = null, string where = null, bool distinct = false)
        {
            return $"{tableName}_{string.Join(",", (columns ?? new List<string>()))}_{@where}_{distinct}";
        }
        #endregion


        #region Query optimizing
        // optimise queries - but don't make any sense while some classes load data on each other

        internal List<string> QueryTables { get; set; }

        internal Dictionary<string, List<Guid>> QueriesOrder { get; set; }

        internal Dictionary<Guid, string> QueriesHash { get; set; }

        internal Dictionary<Guid, string> QuerieStrings { get; set; }

        /// <summary>
        /// Stores the query under a new GUID, keeps its SHA256 hash, and appends the key to the
        /// table's list in call order. Returns false if anything throws.
        /// </summary>
        internal bool StoreQuery(string tableName, string query)
        {
            try
            {
                // generate guid key
                var key = Guid.NewGuid();

                // create query strings dictionary, if not existing
                if (QuerieStrings == null)
                {
                    QuerieStrings = new Dictionary<Guid, string>();
                }

                // store query string with queryKey
                QuerieStrings[key] = query;

                // create query hashs dictionary, if not existing
                if (QueriesHash == null)
                {
                    QueriesHash = new Dictionary<Guid, string>();
                }

                // store query query string hash with queryKey
                QueriesHash[key] = query.SHA256Hash();

                // create query order dictionary, if not existing
                if (QueriesOrder == null)
                {
                    QueriesOrder = new Dictionary<string, List<Guid>>();
                }

                // create query tables list, if not existing
                if (QueryTables == null)
                {
                    QueryTables = new List<string>();
                }

                // generate query order list, if table is new
                List<Guid> queryOrders;
                if (QueryTables.Contains(tableName))
                {
                    // store queryKey into queryOrder dictionary with table key
                    queryOrders = QueriesOrder[tableName];
                }
                else
                {
                    // store queryKey into queryOrder dictionary with table key
                    queryOrders = QueriesOrder[tableName] = new List<Guid>();

                    // store tableName into query table list
                    QueryTables.Add(tableName);
                }

                // add queryKey to table based order list
                queryOrders.Add(key);

                // return with success
                return true;
            }
            catch (Exception)
            {
                // return with error
                return false;
            }
        }

        /// <summary>
        /// Returns null when the stored text no longer matches the hash taken at store time. An
        /// unknown key throws KeyNotFoundException.
        /// </summary>
        internal string GetQuery(Guid queryKey)
        {
            var query = QuerieStrings[queryKey];
            if (QueriesHash[queryKey] == query.SHA256Hash())
            {
                return query;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Assumes StoreQuery has run at least once. While the dictionaries are null, this method
        /// throws.
        /// </summary>
        internal void CleanQueries(List<string> tables)
        {
            var cleanTables = new List<string>();
            foreach (var table in tables)
            {
                // check if tableName is stored
                if (QueriesOrder.ContainsKey(table) && QueryTables.Contains(table))
                {
                    // removed all stored query strings and hashs from this table
                    foreach (var queryKey in QueriesOrder[table])
                    {
                        // check if key is stored
                        if (QueriesHash.ContainsKey(queryKey) && QuerieStrings.ContainsKey(queryKey))
                        {
                            // remove hashs and query strings
                            QueriesHash.Remove(queryKey);
                            QuerieStrings.Remove(queryKey);
                        }
                    }

                    // add to list of removed tables to clean the order
                    cleanTables.Add(table);
                }
            }
            // clean order here to deal with multiple tables having the same name
            foreach (var cleanTable in cleanTables)
            {
                QueryTables.Remove(cleanTable);
                QueriesOrder.Remove(cleanTable);
            }

            // delete the objects, if empty
            if (QueryTables.Count == 0)
            {
                QueryTables = null;
            }

            // Collections that become empty are set back to null. The next StoreQuery recreates
            // them.
            if (QueriesOrder.Count == 0)
            {
                QueriesOrder = null;
            }

            if (QueriesHash.Count == 0)
            {
                QueriesHash = null;
            }

            if (QuerieStrings.Count == 0)
            {
                QuerieStrings = null;
            }
        }
        #endregion


        #region private methods
        // Databases at or below this size get a save copy on every call.
        private const long
            LargeFileSaveCopyThresholdBytes =
                50L * 1024 * 1024; // 50 MB

        // Large databases: take one save copy per handler instance, then stop.
        private bool _largeFileSaveCopyMade;

        /// <summary>
        /// Databases up to the threshold get a copy on every call. Larger ones get one copy per
        /// handler instance.
        /// </summary>
        internal void MakeSaveCopy()
        {
            try
            {
                var dbFileInfo = new FileInfo(DatabasePath);
                if (dbFileInfo.Exists && dbFileInfo.Length > LargeFileSaveCopyThresholdBytes)
                {
                    if (_largeFileSaveCopyMade)
                    {
                        return;
                    }

                    _largeFileSaveCopyMade = true;
                }
            }
            catch
            {
                // Size probe is best-effort; fall through to the shared save-copy path.
            }

            FileUtils.MakeSaveCopy(DatabasePath);
        }

        private readonly string _databasePath;

        #endregion
    }
}
