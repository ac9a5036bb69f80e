/*
 * Describes a lookup list drawn from an OLE DB table or view named through a data-link file, and
 * reads its rows. Each use of ConnectionStringProcessed parses the link file again. A changed
 * string sets _reset, so the next GetTableNames reloads the names and drops the cached column
 * names. GetValues runs only when IsValid passes and returns a string table laid out by
 * ColumnOrder. MakeSaveCopy stores a copy that HasChanges and HasBaseDefinitionChanges compare
 * against through Compare and CompareBaseDefition.
 */
using FenroNor.PlantProjectConfig.Utilities;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    [Serializable]
    public class UDLSLSettings : UDLFileSLSettings
    {
        /// <summary>
        /// Baseline set by MakeSaveCopy. While it is null, HasChanges and HasBaseDefinitionChanges
        /// both return true, since == against null and CompareBaseDefition(null) are false.
        /// </summary>
        private UDLSLSettings _saveCopy;
        private string _valueColumnName;
        private string _descriptionColumnName;
        /// <summary>
        /// ColumnOrder lays out the GetValues result and also filters it: a column in Columns but
        /// missing from ColumnOrder is queried but not returned.
        /// </summary>
        private List<string> _columnOrder;
        private List<string> _columns;
        private string _tableName;
        private List<string> _tablesList;
        /// <summary>
        /// Holds the columns of a single table and is not keyed by name. It is cleared when
        /// TableName changes or GetTableNames reloads.
        /// </summary>
        private List<string> _tableColumnNames;
        private bool _hasViews;
        /// <summary>
        /// Set by GetConnectionString when the parsed string differs from _prevConnectionString,
        /// and cleared only by a successful GetTableNames. HasViews reads it but leaves it set.
        /// </summary>
        private bool _reset;
        private bool _hasViewsChecked;
        /// <summary>
        /// Starts null, so the first GetConnectionString call sets _reset whenever the parsed
        /// string is not null.
        /// </summary>
        private string _prevConnectionString;
        private readonly bool _hasErrors;
        private DataSourceEntityType _dataSourceType = DataSourceEntityType.Table;

        private static ILog Log => LogHelper.Log();

        public string TableName
        {
            get => _tableName;
            set
            {
                // The comparison is ordinal and case-sensitive; assigning the same name keeps the
                // cached columns.
                if (_tableName != value)
                    _tableColumnNames = null;
                _tableName = value;
            }
        }

        public DataSourceEntityType DataSourceType
        {
            get => _dataSourceType;
            set => _dataSourceType = value;
        }

        public string ValueColumnName
        {
            get => _valueColumnName;
            set => _valueColumnName = value;
        }

        public override string GetValueColumnName() => this.ValueColumnName;

        public string DescriptionColumnName
        {
            get => _descriptionColumnName;
            set => _descriptionColumnName = value;
        }

        public override string GetDescriptionColumnName() => this.DescriptionColumnName;

        [System.Xml.Serialization.XmlArray("ColumnsForDisplay")]
        [System.Xml.Serialization.XmlArrayItem("ColumnName")]
        public List<string> Columns
        {
            get => _columns;
            set => _columns = value;
        }

        public override List<string> GetColumnsForDisplay() => Columns;

        public override void SetColumnsForDisplay(List<string> columns) => Columns = columns;

        [System.Xml.Serialization.XmlArray("ColumnsOrder")]
        [System.Xml.Serialization.XmlArrayItem("ColumnName")]
        public List<string> ColumnOrder
        {
            get => _columnOrder;
            set => _columnOrder = value;
        }

        public override List<string> GetColumnsOrder() => ColumnOrder;

        public override void SetColumnsOrder(List<string> columnOrder) => ColumnOrder = columnOrder;

        [System.Xml.Serialization.XmlIgnore]
        public bool HasViews
        {
            get
            {
                // ConnectionStringProcessed is evaluated before _reset is read, so _reset reflects
                // the current link file. That evaluation sits outside the try, so a
                // FileLoadException from GetConnectionString reaches the caller.
                if ((!_hasViewsChecked || (!string.IsNullOrEmpty(ConnectionStringProcessed) && _reset)))
                {
                    using (var conn = new OleDbConnection(ConnectionStringProcessed))
                    {
                        try
                        {
                            conn.Open();
                            var dataTable = conn.GetSchema("Views");
                            _hasViews = dataTable.Rows.Count > 0;
                            // On failure the flag stays false, so the next get retries and
                            // meanwhile returns the last known _hasViews.
                            _hasViewsChecked = true;
                        }
                        catch (Exception ex)
                        {
                            GenericDialog.ShowError((int)MessageId.UDLSLSettings_HasViews, nameof(UDLSLSettings) + "_HasViews ", ex.Message, ex);
                            Log.Error(nameof(UDLSLSettings) + "_HasViews " + ex.Message, ex);
                        }
                        finally
                        {
                            conn?.Dispose();
                        }
                    }
                }
                return _hasViews;
            }
        }

        /// <summary>
        /// Get list of tables
        /// </summary>
        /// <returns></returns>
        public List<string> GetTableNames(bool reset = false)
        {
            // Reloads when forced, when the connection string has changed since the last
            // successful load, or when nothing is cached. An empty result is therefore queried
            // again on every call.
            if (reset || (!string.IsNullOrEmpty(ConnectionStringProcessed) && _reset) || _tablesList == null || _tablesList.Count == 0)
            {
                // Column names depend on the table set, so they are dropped before reloading.
                _tableColumnNames = null;
                using (var conn = new OleDbConnection(ConnectionStringProcessed))
                {
                    try
                    {
                        conn.Open();
                        // Refreshes the view check as well, which marks HasViews as checked.
                        var dataTable = conn.GetSchema("Views");
                        _hasViews = dataTable.Rows.Count > 0;
                        _hasViewsChecked = true;
                        _tablesList = new List<string>();
                        if (DataSourceType == DataSourceEntityType.Table)
                        {
                            // The fourth restriction of the OLE DB Tables schema is TABLE_TYPE, so
                            // only base tables are listed, not views or system tables.
                            foreach (DataRow row in conn.GetSchema("Tables", new[] { null, null, null, "Table" }).Rows)
                                _tablesList.Add(row.Field<string>("TABLE_NAME"));
                        }
                        else
                        {
                            foreach (DataRow row in conn.GetSchema("Views").Rows)
                                _tablesList.Add(row.Field<string>("TABLE_NAME"));
                        }
                        _tablesList.Sort();
                        // Cleared only after the names have loaded, so a failed load keeps _reset
                        // set and the next call retries.
                        _reset = false;
                    }
                    catch (Exception ex)
                    {
                        // On failure the returned list is either the new empty one or the older
                        // list, depending on where the error occurred.
                        GenericDialog.ShowError((int)MessageId.UDLSLSettings_GetTableNames, nameof(UDLSLSettings) + "_GetTableNames ", ex.Message, ex);
                        Log.Error(nameof(UDLSLSettings) + "_GetTableNames " + ex.Message, ex);
                    }
                    finally
                    {
                        conn?.Dispose();
                    }
                }
            }
            return _tablesList;
        }

        /// <summary>
        /// Get a list of columnnames in the specified table
        /// </summary>
        /// <returns></returns>
        public List<string> GetTableColumnNames(string name, bool reset = false)
        {
            // A non-empty cache is returned whatever name is passed, so asking for another table
            // without reset yields the cached columns.
            if (reset || _tableColumnNames == null || _tableColumnNames.Count == 0)
            {
                // IsValidTableName calls GetTableNames, which can reload and clear the cache. A
                // name not in the table list returns the cache as it stands, possibly null.
                if (IsValidTableName(name))
                {
                    _tableColumnNames = new List<string>();
                    using (var connection = new OleDbConnection(ConnectionStringProcessed))
                    {
                        try
                        {
                            connection.Open();
                            // Names come from the result metadata, via reader.GetName, of the
                            // query QueryProcessor builds for this name.
                            using (var command = new OleDbCommand(QueryProcessor.CreateSelectQuery(connection, name), connection))
                            {
                                using (var reader = command.ExecuteReader())
                                {
                                    if (reader != null)
                                    {
                                        for (int i = 0; i < reader.FieldCount; i++)
                                        {
                                            _tableColumnNames.Add(reader.GetName(i));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            const int messageId = (int)MessageId.UDLSLSettings_GetTableColumnNames;
                            string methodName = nameof(UDLSLSettings) + "_GetTableColumnNames";
                            string message = ex.Message;
                            Exception innerException = ex;
                            GenericDialog.ShowError(messageId, methodName, message, innerException);
                            Log.Error(methodName + ex.Message, ex);
                        }
                        finally
                        {
                            connection?.Dispose();
                        }
                        // Sorting runs after the try, so names gathered before an error are kept.
                        // An empty list is retried on the next call.
                        _tableColumnNames.Sort();
                    }

                }
            }
            return _tableColumnNames;
        }

        /// <summary>
        /// Get the data base values that correspond to settings
        /// </summary>
        public override System.Data.DataTable GetValues()
        {
            DataTable result = null;
            if (IsValid())
            {
                List<string> tableColumns = GetTableColumnNames(TableName);
                List<string> selectColumns = new List<string>(Columns);
                List<string> resultColumnsList = new List<string>();
                // The value and description columns are added to the query only when the table has
                // them, because the empty-cell fallback below reads them.
                if (!selectColumns.Contains(ValueColumnName))
                {
                    if (tableColumns != null && tableColumns.Contains(ValueColumnName))
                    {
                        selectColumns.Add(ValueColumnName);
                    }
                }
                if (!selectColumns.Contains(DescriptionColumnName))
                {
                    if (tableColumns != null && tableColumns.Contains(DescriptionColumnName))
                    {
                        selectColumns.Add(DescriptionColumnName);
                    }
                }
                using (var conn = new OleDbConnection(ConnectionStringProcessed))
                {
                    try
                    {
                        conn.Open();
                        result = new DataTable();
                        // Example: Columns [Code], ValueColumnName Code, DescriptionColumnName
                        // Desc and ColumnOrder [Desc, Code] give selectColumns [Code, Desc] and
                        // result columns Desc then Code. A name in ColumnOrder but not in the
                        // table is skipped.
                        foreach (string columnName in ColumnOrder)
                        {
                            if (selectColumns.Contains(columnName) && tableColumns != null && tableColumns.Contains(columnName))
                            {
                                result.Columns.Add(columnName, typeof(string));
                                resultColumnsList.Add(columnName);
                            }
                        }
                        using (var command = new OleDbCommand(QueryProcessor.CreateSelectQuery(conn, TableName, selectColumns.ToArray()), conn))
                        {
                            using (var reader = command.ExecuteReader())
                            {
                                if (reader != null)
                                {
                                    DataTable dataTable = new DataTable();
                                    dataTable.Load(reader); // read all data
                                    foreach (DataRow row in dataTable.Rows)
                                    {
                                        List<object> resultItemArray = new List<object>();
                                        foreach (string columnName in resultColumnsList)
                                        {
                                            // An empty value cell takes the row's description, and
                                            // an empty description takes the value. Example: Code
                                            // "" and Desc "Pump" put "Pump" in Code.
                                            // DBNull.ToString returns an empty string, so null
                                            // cells count as empty.
                                            if (columnName == ValueColumnName && string.IsNullOrEmpty(row[columnName].ToString()))
                                            {
                                                resultItemArray.Add(row[DescriptionColumnName]);
                                            }
                                            else if (columnName == DescriptionColumnName && string.IsNullOrEmpty(row[columnName].ToString()))
                                            {
                                                resultItemArray.Add(row[ValueColumnName]);
                                            }
                                            else
                                            {
                                                resultItemArray.Add(row[columnName]);
                                            }
                                        }
                                        // Cells are added in resultColumnsList order, which
                                        // matches the order of result.Columns.
                                        result.Rows.Add(resultItemArray.ToArray());
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        const int messageId = (int)MessageId.UDLSLSettings_GetValues;
                        string methodName = nameof(UDLSLSettings) + "_GetValues ";
                        string message = ex.Message;
                        Exception innerException = ex;
                        GenericDialog.ShowError(messageId, methodName, message, innerException);
                        Log.Error(methodName + ex.Message, ex);
                    }
                    finally
                    {
                        conn?.Dispose();
                    }
                }
            }
            // Null when IsValid fails or the connection does not open. After a later error, the
            // partly filled table is returned.
            return result;
        }

        public override bool HasChanges() => this != _saveCopy;

        public override bool HasErrors() => _hasErrors;

        public override bool HasBaseDefinitionChanges() => !CompareBaseDefition(_saveCopy);

        /// <summary>
        /// Copy returns blank settings for an invalid instance, so such an instance gets a blank
        /// baseline.
        /// </summary>
        public void MakeSaveCopy() => _saveCopy = Copy();

        /// <summary>
        /// Calls GetTableNames, which can open a connection. A null or empty name fails without
        /// one.
        /// </summary>
        public bool IsValidTableName(string tableName) => !string.IsNullOrEmpty(tableName) && GetTableNames() != null && GetTableNames().Contains(tableName);

        /// <summary>
        /// Checks if base settings of the system list are valid
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Each check runs only while isValid is still true, so the table check, which may open
            // a connection, is skipped once a cheaper field check has failed.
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
            if (isValid && UiSettings == null)
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Copy method, to make a copy for edit
        /// </summary>
        /// <returns></returns>
        public UDLSLSettings Copy()
        {
            if (IsValid())
            {
                // Assigning FileNameInternal runs its setter, so the copy sets up its own watchers
                // and adds to the shared counts. Lists and UiSettings are copied, so edits to the
                // copy leave the original unchanged. IsDataSourceFileChanged is not copied and
                // starts false.
                var result = new UDLSLSettings();
                result.ASLSettingsGuid = this.ASLSettingsGuid;
                result.Name = this.Name;
                result.FileNameInternal = this.FileNameInternal;
                result.TableName = this.TableName;
                result.DataSourceType = this.DataSourceType;
                result.ValueColumnName = this.ValueColumnName;
                result.DescriptionColumnName = this.DescriptionColumnName;
                result.Columns = new List<string>(this.Columns);
                result.ColumnOrder = new List<string>(this.ColumnOrder);
                result.UiSettings = this.UiSettings.Copy();
                return result;
            }
            return new UDLSLSettings();
        }
 
        /// <summary>
        /// Gets the ConnectionString
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ConnectionStringProcessed => UdlHelper.ApplySqlServerConnectTimeout(GetConnectionString());

        public string GetConnectionString()
        {
            // Parses the link file on every call, so edits to the link are picked up on the next
            // use.
            var connStr = UdlHelper.ParseFile(FileNameInternal, PathVariablesUtilities.PathVariables);
            // Once set, _reset stays true until GetTableNames clears it, so every call in between
            // repeats the existence check.
            _reset = _reset || _prevConnectionString != connStr;
            if (_reset)
            {
                if (!System.IO.File.Exists(FileNameInternal))
                {
                    throw new FileLoadException(string.Format(PlantToolsResources.SQLiteSLSettings_FileNotExist, FileNameInternal));
                }
            }
            _prevConnectionString = connStr;
            return connStr;
        }

        public bool TryConnect()
        {
            // InvalidOperationException and OleDbException yield false. Other exceptions propagate.
            bool isSuccess = true;
            try
            {
                // Only opens the connection; the table list and caches are left as they are.
                using (var conn = new OleDbConnection(ConnectionStringProcessed))
                {
                    conn.Open();
                }
            }
            catch (System.InvalidOperationException)
            {
                isSuccess = false;
            }
            catch (OleDbException)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        public bool CompareBaseDefition(UDLSLSettings second)
        {
            // Casting to object bypasses the overloaded ==, which would call back into Equals and
            // Compare.
            if ((object)second == null)
            {
                return false;
            }
            if (this.IsFileChanged || IsDataSourceFileChanged)
            {
                return true;
            }
            // Covers the link path, table, type, the two key columns and both column lists, but
            // not Guid, Name or UiSettings. Lists must match in order and be non-null, since
            // SequenceEqual throws on null.
            return (this.FileNameInternal == second.FileNameInternal && this.TableName == second.TableName
                && this.DataSourceType == second.DataSourceType
                && this.DescriptionColumnName == second.DescriptionColumnName && this.ValueColumnName == second.ValueColumnName
                && Enumerable.SequenceEqual(this.Columns, second.Columns)
                && Enumerable.SequenceEqual(this.ColumnOrder, second.ColumnOrder));
        }

        public bool Compare(UDLSLSettings second)
        {
            // Casting to object bypasses the overloaded ==. Unlike CompareBaseDefition, this
            // comparison also includes Guid, Name and UiSettings, and the lists must match element
            // by element, so [A, B] and [B, A] differ.
            if ((object)second == null)
            {
                return false;
            }
            // A change of the data-link or data source file does not count. UiSettings are
            // compared by value through its overloaded ==.
            return (this.ASLSettingsGuid == second.ASLSettingsGuid && this.Name == second.Name && this.FileNameInternal == second.FileNameInternal
                && this.TableName == second.TableName && this.DataSourceType == second.DataSourceType
                && this.DescriptionColumnName == second.DescriptionColumnName && this.ValueColumnName == second.ValueColumnName
                && this.UiSettings == second.UiSettings
                && Enumerable.SequenceEqual(this.Columns, second.Columns)
                && Enumerable.SequenceEqual(this.ColumnOrder, second.ColumnOrder));
        }

        /// <summary>
        /// Hides object.Equals(object, object) for calls made through this class. Both null gives
        /// true and one null gives false; otherwise both are cast, so an argument of another type
        /// throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((UDLSLSettings)first).Compare((UDLSLSettings)second);
        }

        /// <summary>
        /// Type-checked, so an argument of any other type gives false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            return second is UDLSLSettings && this.Compare((UDLSLSettings)second);
        }

        /// <summary>
        /// Routes through the static Equals, so two null operands compare equal and null never
        /// reaches Compare.
        /// </summary>
        public static bool operator ==(UDLSLSettings first, UDLSLSettings second) => Equals((object)first, (object)second);

        public static bool operator !=(UDLSLSettings first, UDLSLSettings second) => !Equals((object)first, (object)second);

        /// <summary>
        /// Since * binds tighter than ^, the first step is 21 ^ hash(Guid); each later step
        /// multiplies by 3 and XORs the next field, wrapping on overflow in the default unchecked
        /// context. Example: a Guid hash of 4 gives 21 ^ 4 = 17, then 17 * 3 = 51 is XORed with the
        /// Name hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((((((7 * 3 ^ this.ASLSettingsGuid.GetHashCode()) * 3 ^
                this.Name.GetHashCode()) * 3 ^ this.FileNameInternal.GetHashCode()) * 3 ^ this.TableName.GetHashCode()) * 3 ^ 
                this.DataSourceType.GetHashCode()) * 3 ^ this.DescriptionColumnName.GetHashCode()) * 3 ^ this.ValueColumnName.GetHashCode()) * 3 ^ this.Columns.GetHashCode())
                * 3 ^ this.ColumnOrder.GetHashCode()) * 3 ^ this.UiSettings.GetHashCode();
        }
    }
}
