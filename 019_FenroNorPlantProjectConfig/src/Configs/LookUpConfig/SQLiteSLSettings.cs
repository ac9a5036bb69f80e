/*
 * Holds the serializable settings for a lookup list read from a SQLite database file: the file, a
 * table or view, the value and description columns, and which columns are shown and in what order.
 * Schema queries list the tables or views and their columns, and GetValues reads the chosen
 * columns into a DataTable of strings. The connection string is rebuilt from the file name on
 * every access, and a change in it sets a reset flag that makes the cached table list and view
 * check reload. Query failures are shown in an error dialog and logged, and the method then
 * returns its cached list or null. MakeSaveCopy takes a snapshot that HasChanges and
 * HasBaseDefinitionChanges compare against, and ==, != and Equals all go through Compare.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using log4net;

using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    [Serializable]
    public class SQLiteSLSettings : FenroNor.PlantProjectConfig.Configs.LookUpConfig.FileSLSettings
    {
        DataSourceEntityType _dataSourceType = DataSourceEntityType.Table;
        /// <summary>
        /// Snapshot taken by MakeSaveCopy; the change checks compare the current settings against
        /// it.
        /// </summary>
        SQLiteSLSettings _saveCopy;
        string _valueColumnName;
        string _descriptionColumnName;
        /// <summary>
        /// Order in which columns appear in GetValues output; only names also in the display list,
        /// or the value or description column, are used.
        /// </summary>
        List<string> _columnOrder;
        List<string> _columns;

        string _tableName;
        /// <summary>
        /// Cached names of tables or views, filled by GetTableNames and kept until a reset or until
        /// it is empty.
        /// </summary>
        List<string> _tablesList;
        /// <summary>
        /// Cached column names of one table; not keyed by table name, so GetTableNames clears it
        /// whenever it reloads the table list.
        /// </summary>
        List<string> _tableColumnNames;
        /// <summary>
        /// Result of the last view check, valid only while _hasViewsChecked is true.
        /// </summary>
        bool _hasViews;
        bool _reset;  //for connecstion
        bool _hasViewsChecked;
        /// <summary>
        /// Connection string built on the previous call to GetConnectionString, used to detect that
        /// the file name changed.
        /// </summary>
        string _prevConnectionString;

        readonly bool _hasErrors;

        #region properties

        /// <summary>
        /// Looked up again on every access rather than stored in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }
        public DataSourceEntityType DataSourceType 
        {
            get
            {
                return _dataSourceType;
            }
            set
            {
                _dataSourceType = value;
            }
        }

        public string ValueColumnName
        {
            get
            {
                return _valueColumnName;
            }
            set
            {
                _valueColumnName = value;
            }
        }
        public override string GetValueColumnName()
        {
            return ValueColumnName;
        }

        public string DescriptionColumnName
        {
            get
            {
                return _descriptionColumnName;
            }
            set
            {
                _descriptionColumnName = value;
            }
        }
        public override string GetDescriptionColumnName()
        {
            return DescriptionColumnName;
        }

        /// <summary>
        /// Serialized as a ColumnsForDisplay element holding ColumnName items.
        /// </summary>
        [XmlArray("ColumnsForDisplay")]
        [XmlArrayItem("ColumnName")]
        public List<string> Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }

        public override List<string> GetColumnsForDisplay()
        {
            return Columns;
        }

        public override void SetColumnsForDisplay(List<string> columns)
        {
            Columns = columns;
        }

        [XmlArray("ColumnsOrder")]
        [XmlArrayItem("ColumnName")]
        public List<string> ColumnOrder
        {
            get
            {
                return _columnOrder;
            }
            set
            {
                _columnOrder = value;
            }
        }
        public override List<string> GetColumnsOrder()
        {
            return ColumnOrder;
        }
        public override void SetColumnsOrder(List<string> columnOrder)
        {
            ColumnOrder = columnOrder;
        }

        /// <summary>
        /// Not serialized; computed lazily by opening the database and asking for its view schema.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool HasViews
        {
            get
            {
                // ConnectionStringProcessed is read before _reset so that it first updates the
                // flag; when the file name changed since the last build, the check runs again even
                // if it was done before.
                if (!_hasViewsChecked || (!string.IsNullOrEmpty(ConnectionStringProcessed) && _reset))
                {
                    // This builds the connection string a second time, which clears _reset, and it
                    // lies outside the try, so a missing file throws FileLoadException to the
                    // caller instead of showing the dialog.
                    using var conn = new SQLiteConnection(ConnectionStringProcessed);
                    try
                    {
                        conn.Open();
                        DataTable viewsTable = conn.GetSchema("Views");
                        _hasViews = viewsTable.Rows.Count > 0;
                        _hasViewsChecked = true;
                    }
                    catch (Exception exc)
                    {
                        FenroNor.PlantToolsCommon.GenericDialog.ShowError(249,
                            "UDLSLSettings_HasViews ", exc.Message, exc);
                        Log.Error(string.Join("UDLSLSettings_HasViews ", exc.Message), exc);
                    }
                }
                return _hasViews;
            }
        }

        /// <summary>
        /// Returns the sorted names of tables, or of views when DataSourceType is not Table,
        /// reading them from the database only when reset is passed, the file name changed, or the
        /// cache is empty.
        /// </summary>
        public List<string> GetTableNames(bool reset = false)
        {
            // The file-name check is skipped when reset is true, because the OR short-circuits
            // before ConnectionStringProcessed is read.
            if (reset || 
                (!string.IsNullOrEmpty(ConnectionStringProcessed) && _reset) || 
                (_tablesList == null || _tablesList.Count == 0))
            {
                // Clears the column cache so GetTableColumnNames reloads columns for whichever
                // table is asked for next.
                _tableColumnNames = null;

                using var conn = new SQLiteConnection(ConnectionStringProcessed);
                try
                {
                    conn.Open();
                    // The view check is refreshed here as well, so HasViews needs no extra query
                    // after a table list load.
                    DataTable viewsTable = conn.GetSchema("Views");
                    _hasViews = viewsTable.Rows.Count > 0;
                    _hasViewsChecked = true;
                    _tablesList = [];
                    if (DataSourceType == DataSourceEntityType.Table)
                    {
                        // The fourth schema restriction limits the rows to the "Table" type.
                        foreach (DataRow row in conn.GetSchema("Tables", [null, null, null, "Table"]).Rows)
                        {
                             _tablesList.Add(row.Field<string>("TABLE_NAME"));
                        }
                    }
                    else
                    {
                        foreach (DataRow row in conn.GetSchema("Views").Rows)
                        {
                            _tablesList.Add(row.Field<string>("TABLE_NAME"));
                        }
                    }
                    _tablesList.Sort();
                }
                catch (Exception exc)
                {
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(250, 
                        "SQLiteSLSettings_GetTableNames ", exc.Message, exc);
                    Log.Error(string.Join("SQLiteSLSettings_GetTableNames ", exc.Message), exc);
                }
            }
            // After a failure the list may be empty, may hold the names read before the error, or
            // may be null if it was never filled.
            return _tablesList;
        }

        /// <summary>
        /// Returns the cached sorted column list for any name until reset is passed or the cache is
        /// empty; an unknown name leaves the previous cache, possibly null, in place.
        /// </summary>
        public List<string> GetTableColumnNames(string name, bool reset = false)
        {
            if (reset || _tableColumnNames == null || _tableColumnNames.Count == 0)
            {
                // Each call here can reach the database through GetTableNames when the table list
                // is empty.
                if (IsValidTableName(name))
                {
                    _tableColumnNames = [];
                    using var conn = new SQLiteConnection(ConnectionStringProcessed);
                    try
                    {
                        conn.Open();
                        // Only the reader's field names are used, so the column list comes from
                        // the shape of the select query and no rows are read.
                        using (SQLiteCommand cmd = new(FenroNor.PlantProjectConfig.Utilities.QueryProcessor.CreateSelectQuery(conn, name), conn))
                        {
                            using SQLiteDataReader reader = cmd.ExecuteReader();
                            if (reader != null)
                            {
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    _tableColumnNames.Add(reader.GetName(i));
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        FenroNor.PlantToolsCommon.GenericDialog.ShowError(251, 
                            "SQLiteSLSettings_GetTableColumnNames ", exc.Message, exc);
                        Log.Error(string.Join("SQLiteSLSettings_GetTableColumnNames ", exc.Message), exc);
                    }
                    // Runs after a caught error too, so the list is sorted even when only part of
                    // it was filled.
                    _tableColumnNames.Sort();
                }
            }
            return _tableColumnNames;
        }

        /// <summary>
        /// Returns null when the settings are not valid; otherwise a string-typed table whose
        /// columns follow ColumnOrder.
        /// </summary>
        public override DataTable GetValues()
        {
            DataTable dt = null;
            if (IsValid())
            {
                // Column names that do not exist in the table are dropped below, so stale names in
                // the settings do not break the query.
                var tableCols = GetTableColumnNames(TableName);
                List<string> allCols = [.. Columns];
                List<string> orderedCols = [];
                // The value and description columns are always queried, if the table has them,
                // because empty cells fall back on each other below even when neither is
                // displayed.
                if (!allCols.Contains(ValueColumnName))
                {
                    if(tableCols != null && tableCols != null && tableCols.Contains(ValueColumnName))
                    {
                        allCols.Add(ValueColumnName);
                    }
                }
                if (!allCols.Contains(DescriptionColumnName))
                {
                    if (tableCols != null && tableCols != null && tableCols.Contains(DescriptionColumnName))
                    {
                        allCols.Add(DescriptionColumnName);
                    }
                }
                using var conn = new SQLiteConnection(ConnectionStringProcessed);
                try
                {
                    conn.Open();
                    // Example: display list [Code], value Id, description Text, table columns Id,
                    // Text, Code, Other, and ColumnOrder [Text, Code, Id, Missing]; the query
                    // selects Code, Id, Text and the output columns are Text, Code, Id, with Other
                    // and Missing left out.
                    dt = new DataTable();
                    foreach (var col in ColumnOrder)
                    {
                        if (allCols.Contains(col))
                        {
                            // A value or description column that is not listed in ColumnOrder is
                            // queried but gets no output column.
                            if (tableCols != null && tableCols.Contains(col))
                            {
                                dt.Columns.Add(col, typeof(string));
                                orderedCols.Add(col);
                            }
                        }
                    }
                    using (SQLiteCommand cmd = new(FenroNor.PlantProjectConfig.Utilities.QueryProcessor.CreateSelectQuery(conn, TableName, [.. allCols]), conn))
                    {
                        using SQLiteDataReader reader = cmd.ExecuteReader();
                        if (reader != null)
                        {
                            // The reader is loaded into a plain table first so that cells can be
                            // read by column name.
                            DataTable dataTable = new();
                            dataTable.Load(reader);
                            foreach (DataRow row in dataTable.Rows)
                            {
                                DataRow newRow = dt.NewRow();
                                List<object> valueArray = [];
                                foreach (var col in orderedCols)
                                {
                                    // An empty value cell takes the description, and an empty
                                    // description takes the value; a DBNull cell gives an empty
                                    // string from ToString, so it falls back too.
                                    if(col== ValueColumnName && string.IsNullOrEmpty(row[col].ToString()))
                                    {
                                        valueArray.Add(row[DescriptionColumnName]);

                                    }
                                    else if (col == DescriptionColumnName && string.IsNullOrEmpty(row[col].ToString()))
                                    {
                                        valueArray.Add(row[ValueColumnName]);
                                    }
                                    else
                                    {
                                        valueArray.Add(row[col]);
                                    }
                                }
                                // The values are added in orderedCols order, which matches the
                                // column order of dt.
                                dt.Rows.Add([.. valueArray]);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(252, 
                        "SQLiteSLSettings_GetValues ", exc.Message, exc);
                    Log.Error(string.Join("SQLiteSLSettings_GetValues ", exc.Message), exc);
                }
            }
            // After a caught error this may be an empty or partly filled table rather than null.
            return dt;
        }


        #endregion

        #region state

        public override bool HasChanges()
        {
            // Uses the overloaded operator, so this is a field-by-field Compare; with no snapshot
            // taken, it returns true.
            return this != _saveCopy;
        }

        public override bool HasErrors()
        {
            return _hasErrors;
        }

        public override bool HasBaseDefinitionChanges()
        {
            // CompareBaseDefition returns true while IsFileChanged is set, so a file change alone
            // reports no base definition change here.
            return !CompareBaseDefition(_saveCopy);
        }

        public void MakeSaveCopy()
        {
            // Copy of invalid settings is a blank instance, so a snapshot taken then will differ
            // from the settings once they are filled in.
            _saveCopy = Copy();
        }

        #endregion

        #region check state

        public bool IsValidTableName(string tableName)
        {
            // Calls GetTableNames twice; each call can query the database if the cached list is
            // empty.
            return (!string.IsNullOrEmpty(tableName) && GetTableNames() != null && GetTableNames().Contains(tableName));
        }

        /// <summary>
        /// Checks run in sequence and stop at the first failure, so the table lookup, which opens
        /// the database, runs only after the plain fields, including the file name, are known to be
        /// non-empty.
        /// </summary>
        public override bool IsValid()
        {
            bool isValid = true;
            if (isValid && string.IsNullOrEmpty(ValueColumnName))
            {
                isValid = false;
            }
            if (isValid && string.IsNullOrEmpty(DescriptionColumnName))
            {
                isValid = false;
            }
            if (isValid && string.IsNullOrEmpty(Name))
            {
                isValid = false;
            }
            if (isValid && string.IsNullOrEmpty(FileNameInternal))
            {
                isValid = false;
            }
            if (isValid && !IsValidTableName(TableName))
            {
                isValid = false;
            }
            if (isValid)
            {
                if (Columns == null || Columns.Count <= 0)
                {
                    isValid = false;
                }
            }
            if (isValid)
            {
                if (ColumnOrder == null || ColumnOrder.Count <= 0)
                {
                    isValid = false;
                }
            }
            if (isValid)
            {
                if (UiSettings == null)
                {
                    isValid = false;
                }
            }
            return isValid;
        }


        #endregion

        #region methods

        public SQLiteSLSettings()
            : base(false)
        {
        }

        /// <summary>
        /// Copies the lists into new lists and the UI settings through their own Copy, so the
        /// snapshot does not share these objects with the live settings.
        /// </summary>
        public SQLiteSLSettings Copy()
        {
            if (IsValid())
            {
                return new SQLiteSLSettings()
                {
                    ASLSettingsGuid = ASLSettingsGuid,
                    Name = Name,
                    FileNameInternal = FileNameInternal,
                    TableName = TableName,
                    DataSourceType = DataSourceType,
                    ValueColumnName = ValueColumnName,
                    DescriptionColumnName = DescriptionColumnName,
                    Columns = [.. Columns],
                    ColumnOrder = [.. ColumnOrder],
                    UiSettings = UiSettings.Copy()
                };
            }
            else
            {
                return new SQLiteSLSettings();
            }
        }

        [XmlIgnoreAttribute]
        public string ConnectionStringProcessed
        {
            get { return GetConnectionString(); }
        }

        /// <summary>
        /// Each time the built string differs from the last call, _reset turns true and the file
        /// must exist, or FileLoadException is thrown; a repeated call with the same file sets
        /// _reset back to false.
        /// </summary>
        public string GetConnectionString()
        {
            SQLiteConnectionStringBuilder sb = new() { 
                DataSource = FileNameInternal.Replace("\\\\", "\\\\\\\\")
            };

            string connectionString = sb.ToString();
            _reset = _prevConnectionString != connectionString;
            if (_reset)
            {
                //check the file exists
                if (!File.Exists(FileNameInternal))
                {
                    throw new FileLoadException(string.Format(PlantToolResources.Resources.PlantToolsResources.SQLiteSLSettings_FileNotExist, FileNameInternal));
                }
            }
            _prevConnectionString = connectionString;
            return connectionString;
        }

        /// <summary>
        /// Returns false instead of throwing when the file is missing or SQLite cannot open it;
        /// other exception types still propagate.
        /// </summary>
        public bool TryConnect()
        {
            bool result = true;
            try
            {
                using SQLiteConnection conn = new(ConnectionStringProcessed);
                conn.Open();
            }
            catch (Exception exc) when (exc is InvalidOperationException || exc is FileLoadException || exc is SQLiteException)
            {
                result = false;
            }
            return result;
        }


        #endregion

        #region compare

        /// <summary>
        /// Returns true when the data source definition matches: same file, table, source type,
        /// value and description columns, and the same column lists in the same order; name,
        /// identifier and UI settings are not compared.
        /// </summary>
        public bool CompareBaseDefition(SQLiteSLSettings second)
        {
            if (second == null)
            {
                return false;
            }
            // While IsFileChanged is set, the definitions count as equal whatever the other fields
            // hold.
            if (IsFileChanged)
            {
                return true;
            }
            return FileNameInternal == second.FileNameInternal &&
                TableName == second.TableName &&
                DataSourceType == second.DataSourceType &&
                DescriptionColumnName == second.DescriptionColumnName &&
                ValueColumnName == second.ValueColumnName &&
                Columns.SequenceEqual(second.Columns) &&
                ColumnOrder.SequenceEqual(second.ColumnOrder);
        }

        /// <summary>
        /// Full equality over identifier, name, source definition, UI settings and both column
        /// lists in order; it is used by Equals and by the == and != operators.
        /// </summary>
        public bool Compare(SQLiteSLSettings second)
        {
            if (second == null)
            {
                return false;
            }
            // A change of the data file does not count.
            return ASLSettingsGuid == second.ASLSettingsGuid && 
                Name == second.Name && 
                FileNameInternal == second.FileNameInternal &&
                TableName == second.TableName &&
                DataSourceType == second.DataSourceType &&
                DescriptionColumnName == second.DescriptionColumnName &&
                ValueColumnName == second.ValueColumnName &&
                UiSettings == second.UiSettings &&
                Columns.SequenceEqual(second.Columns) &&
                ColumnOrder.SequenceEqual(second.ColumnOrder);
        }

        /// <summary>
        /// Hides object.Equals; both arguments must be SQLiteSLSettings or the cast throws.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((SQLiteSLSettings)first).Compare(((SQLiteSLSettings)second));
        }
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            else if (second is SQLiteSLSettings)
            {
                return Compare((SQLiteSLSettings)second);
            }
            return false;
        }

        /// <summary>
        /// Inside this class Equals(first, second) binds to the static two-argument overload, which
        /// checks for null before Compare, so the operator does not call itself.
        /// </summary>
        public static bool operator ==(SQLiteSLSettings first, SQLiteSLSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SQLiteSLSettings first, SQLiteSLSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Combines the fields by repeatedly multiplying by 3 and XOR-ing the next hash; the lists
        /// contribute their own GetHashCode, not a hash of their items.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((((((7 * 3) ^ ASLSettingsGuid.GetHashCode()) * 3 ^ 
                Name.GetHashCode()) * 3 ^ 
                FileNameInternal.GetHashCode()) * 3 ^ 
                TableName.GetHashCode()) * 3 ^
                DataSourceType.GetHashCode()) * 3 ^
                DescriptionColumnName.GetHashCode()) * 3 ^
                ValueColumnName.GetHashCode()) * 3 ^
                Columns.GetHashCode()) * 3 ^
                ColumnOrder.GetHashCode()) * 3 ^ 
                UiSettings.GetHashCode();
        }

        #endregion
    }
}
