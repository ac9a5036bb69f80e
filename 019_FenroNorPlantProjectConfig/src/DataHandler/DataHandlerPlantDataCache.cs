/*
 * Serves table names and column metadata for the current Plant project's Piping or P&ID part, read
 * from the PnP database that the project's DataLinksManager provides. Each result is cached per
 * table name. The constructor resolves the project part, then the DataLinksManager, then the
 * database, and each step runs only if the one before it produced a value. GetTableColumns builds
 * its rows from the filtered names that GetTableColumnNames returns. CreateClass goes through
 * ProjectUtils and then adds the new name to the cached table list; writes, views and direct
 * queries throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantProjectConfig.DataHandler
{
    public class DataHandlerPlantDataCache : DataHandler
    {
        private readonly Project _project;
        #region DataLinks & PnPDatabase
        private readonly DataLinksManager _dataLinksManager;
        private readonly PnPDatabase _pnPDatabase;
        #endregion

        #region Columns
        /// <summary>
        /// List of columns per table
        /// </summary>
        private Dictionary<string, List<string>> _columnNames;

        /// <summary>
        /// Stores all columns of a table in a data table
        /// </summary>
        private Dictionary<string, DataTable> _columnDataTable;

        #endregion

        /// <summary>
        /// Table names are filled on the first GetTableNames call and then reused; CreateClass
        /// appends to this list instead of reloading it.
        /// </summary>
        private List<string> _tableNames;

        public Project Project => _project;
        
        /// <summary>
        /// True only for the "Piping" part; passed on to ProjectUtils.CreateClass so the class is
        /// created in the matching part.
        /// </summary>
        private readonly bool _isPiping;
        #region Constructor
        public DataHandlerPlantDataCache(string path) : base(path)
        {
            // two variations:
            // DatabasePath is pnid or Piping
            switch (DatabasePath)
            {
                case "Piping":
                    // project part for piping was selected
                    _isPiping = true;
                    _project = ProjectUtils.GetCurrentProjectPipingPart();
                    break;
                case "PnId":
                    //project part for pnid was selected
                    _isPiping = false;
                    _project = ProjectUtils.GetCurrentProjectPnIdPart();
                    break;
            }

            if(_project != null)
            {
                _dataLinksManager = _project.DataLinksManager;
            }

            // Null whenever no project part was resolved, so the database stays null too.
            if(_dataLinksManager != null)
            {
                _pnPDatabase = _dataLinksManager.GetPnPDatabase();
            }
        }
        #endregion

        #region Method
        public override string GetConnectionString()
        {
            // There is no connection string, because data comes through the project's DataLinks
            // API instead of a direct connection.
            return null;
        }


        public override bool TryConnect()
        {
            // Always reports success, since the constructor already did all the connecting there
            // is.
            return true;
        }

        /// <summary>
        /// Gets PnPTable by it´s name
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public PnPTable GetTable(string tableName)
        {
            // Requires the database resolved in the constructor; if it is null, this throws
            // NullReferenceException.
            return _pnPDatabase.Tables[tableName];
        }

        public override DataTable GetTableColumns(string tableName)
        {
            DataTable tableColumns = null;

            // The cache dictionary is created on the first call; on later calls a DataTable
            // already built for this table is reused.
            if (_columnDataTable == null)
            {
                _columnDataTable = new Dictionary<string, DataTable>();
            }
            else
            {
                if (_columnDataTable.ContainsKey(tableName))
                {
                    tableColumns = _columnDataTable[tableName];
                }
            }

            if (tableColumns == null)
            {
                List<string> columnNames = GetTableColumnNames(tableName);

                // A null list means the table has no usable columns or there is no database;
                // nothing is cached then, so the next call tries again.
                if (columnNames != null)
                {
                    PnPTable pnPTable = GetTable(tableName);

                    // Each row describes one column: name, display text, CLR type, length,
                    // precision and scale, using the column-name constants of the base class.
                    tableColumns = new DataTable();
                    tableColumns.Columns.Add(DTCOLUMNNAME, typeof(string));
                    tableColumns.Columns.Add(DTDISPLAYTEXT, typeof(string));
                    tableColumns.Columns.Add(DTDDATATYPE, typeof(Type));
                    tableColumns.Columns.Add(DTCOLUMNSIZE, typeof(Int32));
                    tableColumns.Columns.Add(DTNUMERICPRECISION, typeof(Int16));
                    tableColumns.Columns.Add(DTNUMERICSCALE, typeof(Int16));

                    foreach (string column in columnNames)
                    {
                        PnPColumn pnPColumn = pnPTable.AllColumns[column];

                        // The project's display name wins; when it is null or empty, the raw name
                        // is shown, e.g. a column "Tag" with no display name shows as "Tag".
                        string columnDisplayName = _project.GetColumnDisplayName(pnPTable, column);

                        string displayName = string.IsNullOrEmpty(columnDisplayName)
                            ? column
                            : columnDisplayName;

                        Type dataType = pnPColumn.ColumnType;
                        Int32 columnsize = pnPColumn.Length;

                        // The values must follow the order in which the columns were added above;
                        // precision and scale are always -1, cast to short to match their Int16
                        // columns.
                        List<object> rowData = new List<object>
                        {
                            column,
                            displayName,
                            dataType,
                            columnsize,
                            (short) -1,
                            (short) -1
                        };

                        tableColumns.NewRow();
                        tableColumns.Rows.Add(rowData.ToArray());
                    }

                    // Only tables that yielded at least one column are cached.
                    _columnDataTable[tableName] = tableColumns;
                }
            }

            return tableColumns;
        }
        public override List<string> GetTableColumnNames(string tableName, bool sort = true)
        {
            List<string> columnNames = null;

            if (_columnNames == null)
            {
                // Created on the first call; afterwards a list already built for the table is
                // returned as is, with the same instance each time.
                _columnNames = new Dictionary<string, List<string>>();
            }
            else
            {
                if (_columnNames.ContainsKey(tableName))
                {
                    columnNames = _columnNames[tableName];
                }
            }

            if (columnNames == null)
            {
                columnNames = new List<string>();

                // Without a database the list stays empty and is turned into null below.
                if (_pnPDatabase != null)
                {
                    PnPTable pnPTable = GetTable(tableName);

                    //Nur Spalten!
                    //Keine Systemspalten
                    //Keine erweiterten Spalten
                    //Keine Formelspalten
                    //Keine PnP Spalten
                    IEnumerable<PnPColumn> pnPColumns = pnPTable.AllColumns;

                    foreach (PnPColumn pnPColumn in pnPColumns)
                    {
                        // Skips system, extension and expression columns, any name starting with
                        // "PnP" in any letter case (so "PnPID" goes, "Tag" stays), and the two
                        // named columns.
                        if (pnPColumn.IsSystem || pnPColumn.IsExtensionColumn || pnPColumn.IsExpression ||
                            pnPColumn.Name.StartsWith(@"PnP", StringComparison.CurrentCultureIgnoreCase) ||
                            pnPColumn.Name == @"FlagValue" || pnPColumn.Name == @"AcquisitionProperties")
                            continue;

                        columnNames.Add(pnPColumn.Name);
                    }
                }

                // An empty result is returned as null and not cached, so callers must check for
                // null.
                if (columnNames.Count == 0)
                {
                    columnNames = null;
                }
                else
                {
                    // The cached list keeps the order of the first call that built it, so a later
                    // call with sort false still gets a sorted list if the first one sorted.
                    if (sort) 
                        columnNames.Sort();

                    _columnNames[tableName] = columnNames;
                }
            }

            return columnNames;
        }

        /// <summary>
        /// Creates a new class 
        /// </summary>
        /// <param name="parentClassName"></param>
        /// <param name="newClassName"></param>
        /// <param name="newClassDisplayName"></param>
        public override void CreateClass(string parentClassName, string newClassName, string newClassDisplayName)
        {
            // An empty or null display name falls back to the class name; the table list is
            // touched only when creation succeeds.
            if (ProjectUtils.CreateClass(_project, parentClassName, newClassName,
                    string.IsNullOrEmpty(newClassDisplayName) ? newClassName : newClassDisplayName, _isPiping))
            {
                // Makes sure the table-name cache exists before it is extended, so the new class
                // shows up without a reload.
                GetTableNames();

                // Prevents a duplicate entry if the name was already loaded.
                if (!_tableNames.Contains(newClassName))
                {
                    _tableNames.Add(newClassName);
                }
            }
        }

        /// <summary>
        /// Not supported when using the dataBase
        /// </summary>
        /// <param name="className"></param>
        /// <param name="commitNow"></param>
        /// <exception cref="System.NotSupportedException"></exception>
        public override void DeleteClass(string className, bool commitNow = true)
        {
            // This handler cannot delete classes; callers get NotSupportedException.
            throw new NotSupportedException();
        }

        public override void UpdateClass(string newClassName, DataTable columns, bool removeColumns = false) 
        {
            // Changing the columns of a class is not offered here either.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported when using the dataBase
        /// </summary>
        /// <param name="viewName"></param>
        /// <param name="viewBody"></param>
        /// <param name="checkColumns"></param>
        /// <exception cref="System.NotSupportedException"></exception>
        public override void UpdateView(string viewName, string viewBody, List<string> checkColumns = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported when using the dataBase
        /// </summary>
        /// <param name="viewName"></param>
        /// <param name="commitNow"></param>
        /// <exception cref="System.NotSupportedException"></exception>
        public override void DeleteView(string viewName, bool commitNow = true)
        {
            throw new NotSupportedException();
        }
        #endregion

        public override List<string> GetTableNames(DataSourceEntityType tableType = DataSourceEntityType.Table)
        {
            // Built once; tableType is not consulted, and later changes to the database show up
            // only through CreateClass.
            if (_tableNames == null)
            {
                _tableNames = new List<string>();

                // Requires a resolved database, just as GetTable does.
                foreach (PnPTable table in _pnPDatabase.Tables)
                {
                    _tableNames.Add(table.Name);
                }
            }

            return _tableNames;
        }
        #region Abstract Method irrelevant when using the dataBase
        protected override DataTable GetValuesDirectFromDb(string tableName, List<string> columns = null, string where = null, bool distinct = false)
        {
            // Direct queries and data changes are not offered by this handler; each of these
            // overrides throws NotSupportedException.
            throw new NotSupportedException();
        }

        public override DataTable GetStructure(string tableName, List<string> columns = null, string where = null)
        {
            throw new NotSupportedException();
        }

        public override bool InsertData(string tableName, DataRow row, string queryKey = @"Guid")
        {
            throw new NotSupportedException();
        }

        public override bool DeleteData(string tableName, DataRow row, string queryKey = @"Guid")
        {
            throw new NotSupportedException();
        }

        public override bool UpdateData(string tableName, DataRow row, string queryKey = @"Guid")
        {
            throw new NotSupportedException();
        }

        public override bool Commit(string tableName = null)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
