/*
 * Builds one combined data table from several plant classes. Callers first register classes and
 * their per-column filter and sort settings. GetDataTable then queries each class in registration
 * order: placed objects come from the project database, joined through data links to the drawings.
 * Not placed objects are optionally added from the ACP database, after pending data manager tasks
 * are applied and, for some kinds, owner properties are added. Each class's rows are tagged with
 * an object type and an optional class order, then merged into the first class's table by object
 * id, type and drawing. The constructor turns the drawing GUID list into one IN filter that both
 * queries share.
 */
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataObjects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Enums = FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    public class MultiClassDataView : SimpleDataView
    {
        /// <summary>
        /// Resolved through LogHelper on each access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Invoked before each selected class runs, with the 1-based class position, the number of
        /// selected classes and the class name; while null, no progress is reported.
        /// </summary>
        public Action<int, int, string> ProgressCallback { get; set; }

        /// <summary>
        /// When true, pipe / signal line group rows that span multiple
        /// drawings are merged into a single row.
        /// </summary>
        public bool MergePipeAndSignalLineGroupRows { get; set; }

        /// <summary>
        /// Delimiter used between drawing numbers when line group rows are merged.
        /// </summary>
        public string LineGroupDrawingNumberDelimiter { get; set; }

        /// <summary>
        /// When true, rows of the other classes that span multiple drawings
        /// are merged into a single row.
        /// </summary>
        public bool MergeSymbolRows { get; set; }

        /// <summary>
        /// Delimiter used between drawing numbers when symbol rows are merged.
        /// </summary>
        public string SymbolRowsDrawingNumberDelimiter { get; set; }

        /// <summary>
        /// True if <paramref name="className"/> is the table whose rows
        /// get collapsed into a single canonical pipe / signal line group.
        /// </summary>
        private static bool IsPipeOrSignalLineGroupTable(string className)
        {
            // Exact, case-sensitive comparison against the two literal table names.
            return className == "PipeLineGroup" || className == "SignalLineGroup";
        }

        /// <summary>
        /// IN condition over the selected drawing GUIDs, built once by the constructor. It is null
        /// when no drawings were given, and then neither query restricts by drawing.
        /// </summary>
        private readonly string _drawingsFilter;

        /// <summary>
        /// When set, GetDataTable adds an integer ACP_ClassOrder column holding each row's 1-based
        /// class position.
        /// </summary>
        private readonly bool _addClassOrderColumn;
        private const string ACPClassOrderColumn = "ACP_ClassOrder";
        /// <summary>
        /// ACP_ObjectType is added to every class table and is also part of the key used when
        /// merging classes into the result.
        /// </summary>
        private const string ACPObjectTypeColumn = "ACP_ObjectType";

        /// <summary>
        /// Selected classes in the order they were added, each paired with its property-keyed
        /// filter and sort settings. This order drives processing and the class order numbers;
        /// entries stay unique by class name through IsClassSelected.
        /// </summary>
        private readonly List<KeyValuePair<IClassDefinition, ColumnFilters>> _selectedClasses =
            new List<KeyValuePair<IClassDefinition, ColumnFilters>>();

        /// <summary>
        /// Query definition file per class name as passed in, recorded only by the three-argument
        /// AddClassDefinition; the first registration for a name wins.
        /// </summary>
        private readonly Dictionary<string, String> _queryDefinitionFiles =
            new Dictionary<string, string>();

        /// <summary>
        /// Related classes per class name. Their qualified properties join the placed objects'
        /// select list, and any entry at all switches on the owner property pass for not placed
        /// objects.
        /// </summary>
        private readonly Dictionary<string, List<IClassDefinition>> _relatedClasses =
            new Dictionary<string, List<IClassDefinition>>();

        /// <summary>
        /// The constructor replaces this with its dwgGuids argument, so it may be null; each reader
        /// checks for null or empty.
        /// </summary>
        private readonly StringCollection _selectedDrawings = new StringCollection();

        /// <summary>
        /// Stores the drawing selection and precomputes the drawing filter; classes and columns are
        /// added afterwards through AddClassDefinition and AddColumnInfo.
        /// </summary>
        public MultiClassDataView(IDatabase_ database, StringCollection dwgGuids, bool readOnlyMode,
            Enums.DataViewObjectType dataViewObjectTypeFlag, bool addClassOrderColumn, FenroNor.ElriTor.ACP.INPOUtils npoxUtils)
            : base(database, readOnlyMode, dataViewObjectTypeFlag, npoxUtils)
        {
            _addClassOrderColumn = addClassOrderColumn;
            _selectedDrawings = dwgGuids;

            if (_selectedDrawings != null && _selectedDrawings.Count > 0)
            {
                // For GUIDs a and b'c the filter reads <drawings table>.<guid column> IN
                // ('a','b''c'). Commas go between items, quotes inside a GUID are doubled, and a
                // null GUID becomes an empty literal.
                _drawingsFilter = PnP3dDatabase.PnPDrawings + "." + PnP3dDatabase.PnPDrawingGuid + " IN (";
                bool first = true;
                foreach (string guid in _selectedDrawings)
                {
                    if (!first)
                    {
                        _drawingsFilter += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    _drawingsFilter += "'" + (guid ?? string.Empty).Replace("'", "''") + "'";
                }
                _drawingsFilter += ")";
            }
        }

        /// <summary>
        /// Gets data.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Autodesk.ProcessPower.DataObjects.PnPSortItem.#ctor(System.String,System.ComponentModel.ListSortDirection)")]
        public override PelberaDataTable GetDataTable()
        {
            // The first class that yields a table becomes the result and later ones merge into it.
            // If no class yields one, this stays null and null is returned.
            PelberaDataTable dataTable = null;
            int classCount = 0;
            foreach (KeyValuePair<IClassDefinition, ColumnFilters> classDef in _selectedClasses)
            {
                // Reported before the class runs, so the callback sees 1 of N for the first class
                // even if that class then fails.
                if (ProgressCallback != null)
                    ProgressCallback(classCount + 1, _selectedClasses.Count, classDef.Key.Name);
                try
                {
                    // Incremented before any early skip, so class order numbers follow
                    // registration position: with classes A, B, C where B yields no table, A rows
                    // get 1 and C rows get 3.
                    classCount++;
                    IClassDefinition classDefinition = classDef.Key;
                    ColumnFilters columnInfos = classDef.Value;
                    PelberaDataTable currentClassDataTable = null;

                    // Placed rows come from the project database, with row merging and drawing
                    // number delimiter chosen by whether the class is a line group.
                    currentClassDataTable = PreparePlacedObjectsClassData(classDefinition, columnInfos);

                    // The not placed objects of the class join the placed ones when the view shows them.
                    if (currentClassDataTable != null && (IncludeNGNPOs || IncludeGNPOs))
                    {
                        // Merged on PnPID alone. Merge only overwrites a placed row when the
                        // object type matches too, so a not placed row sharing an id with a placed
                        // row is appended as its own row.
                        PelberaDataTable notPlacedDataTable = PrepareNotPlacedObjectsClassData(classDefinition, columnInfos);
                        if (notPlacedDataTable != null)
                            Merge(currentClassDataTable, notPlacedDataTable, new StringCollection { PnPDatabase.PnPID });
                    }

                    if (currentClassDataTable == null)
                        continue;

                    // Every row of this class gets the same value, the class's position in
                    // _selectedClasses.
                    if (_addClassOrderColumn)
                    {
                        try
                        {
                            // Paired with EndPopulatingTable in finally so the table leaves
                            // populating mode even if adding the column throws.
                            currentClassDataTable.BeginPopulatingTable();
                            DataColumn dataColumn = new PelberaDataColumn(ACPClassOrderColumn, typeof(Int32));
                            currentClassDataTable.Columns.Add(dataColumn);

                            foreach (DataRow dataRow in currentClassDataTable.Rows)
                            {
                                dataRow[dataColumn] = classCount;
                            }
                        }
                        finally
                        {
                            currentClassDataTable.EndPopulatingTable();
                        }
                    }

                    try
                    {
                        currentClassDataTable.BeginPopulatingTable();
                        // Written for every class because the merge into the result keys on this
                        // column.
                        DataColumn dataColumn = new PelberaDataColumn(ACPObjectTypeColumn, typeof(string));
                        currentClassDataTable.Columns.Add(dataColumn);

                        foreach (PelberaDataRow dataRow in currentClassDataTable.Rows)
                        {
                            // Object types other than these three leave the cell at the column's
                            // default.
                            switch (dataRow.PlantObjectType)
                            {
                                case global::FenroNor.ElriTor.PlantObjectType.Placed:
                                    dataRow[dataColumn] = "PO";
                                    break;
                                case global::FenroNor.ElriTor.PlantObjectType.NonGraphicalNotPlaced:
                                    dataRow[dataColumn] = "NGNPO";
                                    break;
                                case global::FenroNor.ElriTor.PlantObjectType.GraphicalNotPlaced:
                                    dataRow[dataColumn] = "GNPO";
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        currentClassDataTable.EndPopulatingTable();
                    }

                    if (dataTable == null)
                    {
                        dataTable = currentClassDataTable;

                        // The first table's rows register every native, non-related Pelbera column
                        // as an object column; Merge does the same for the columns it copies into
                        // later rows.
                        foreach (PelberaDataRow row in dataTable.Rows)
                        {
                            foreach (DataColumn col in dataTable.Columns)
                            {
                                if (!(col is PelberaDataColumn indi) ||
                                    indi.IsRelatedColumn)
                                    continue;

                                row.AddObjectColumn(col.ColumnName);
                            }
                        }
                    }
                    else
                    {
                        //MAKE SURE ONLY ONE DRAWING IS PLACED PER PO
                        StringCollection primaryKeys = new StringCollection
                        {
                            PnPDatabase.PnPID,
                            ACPObjectTypeColumn
                        };

                        // The drawing id joins the key only when this class's table has that
                        // column, keeping rows of one object on different drawings apart. Merge
                        // also drops any key name the source table lacks.
                        if (currentClassDataTable.Columns.Contains("PnPDrawings_PnPID"))
                        {
                            primaryKeys.Add("PnPDrawings_PnPID");
                        }

                        try
                        {
                            // The result table is in populating mode only for the merge, and
                            // leaves it in finally even when Merge throws.
                            dataTable.BeginPopulatingTable();
                            Merge(dataTable, currentClassDataTable, primaryKeys);
                        }
                        finally
                        {
                            dataTable.EndPopulatingTable();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including an AcPlantException already raised by the helpers, is
                    // logged and rethrown as a ViewData AcPlantException, and the remaining
                    // classes are not processed.
                    Log.Error("[GetDataTable] - exception", ex);

                    throw new AcPlantException(ErrorType.ViewData,
                        string.Format(PlantToolsResources.Msg_FailedToGenerateViewData, ex.Message), ex);
                }
            }

            if (dataTable == null)
                return null;

            //FIX DRAWING COLUMNS

            IClassDefinition drawingsClassDefinition = Database.GetDrawingsClassDefinition();
            // Only columns whose names start with the drawings table name are changed. The
            // Substring skips that prefix plus one separator character, and the rest is looked up
            // as a drawings property.
            foreach (DataColumn col in dataTable.Columns)
            {
                if (!col.ColumnName.StartsWith(PnP3dDatabase.PnPDrawings))
                    continue;

                string attName = col.ColumnName.Substring(PnP3dDatabase.PnPDrawings.Length + 1);
                IClassPropertyDefinition property = drawingsClassDefinition.GetProperty(attName);

                // For a remaining name Title whose property display name is Drawing Title, the
                // caption becomes the localized Drawings word, an underscore and Drawing Title. If
                // no property is found, the raw Title is used.
                string atName = property != null ? property.DisplayName : attName;

                col.Caption = string.Format("{0}_{1}", PlantToolsResources.Drawings, atName);
            }

            return dataTable;
        }

        /// <summary>
        /// Adds the class definition.
        /// </summary>
        /// <param name="classDefName">Name of the class def.</param>
        public void AddClassDefinition(string classDefName)
        {
            // Throws ClassDefinitionNotFound for an unknown name. A class already selected by name
            // is left as is, keeping its existing filters.
            IClassDefinition classDefinition = Database.GetClassDefinition(classDefName);

            if (classDefinition == null)
            {
                string error = string.Format(PlantToolsResources.ClassDefinitionNotFound, classDefName);
                throw new AcPlantException(ErrorType.ClassDefinitionNotFound, error);
            }

            if (IsClassSelected(classDefinition))
                return;

            // An empty filter set means no column filter or sort for the class; the select list
            // still covers all of its properties.
            ColumnFilters columnInfos = new ColumnFilters();

            KeyValuePair<IClassDefinition, ColumnFilters> clsDef =
                new KeyValuePair<IClassDefinition, ColumnFilters>(classDefinition, columnInfos);

            _selectedClasses.Add(clsDef);
        }

        /// <summary>
        /// Adds the class definition.
        /// </summary>
        /// <param name="classDefName">Name of the class def.</param>
        /// <param name="queryDefinitionfile">queryDefinitionfile path</param>
        /// <param name="relatedClasses">collection of related class definition from other tables</param>
        public void AddClassDefinition(string classDefName, string queryDefinitionfile, List<IClassDefinition> relatedClasses)
        {
            // Selects the class first, so an unknown name throws before anything is recorded. The
            // query file and related classes are kept from the first call per name, and later
            // calls for that name add nothing.
            AddClassDefinition(classDefName);
            if (_queryDefinitionFiles.ContainsKey(classDefName))
                return;
            _queryDefinitionFiles.Add(classDefName, queryDefinitionfile);
            _relatedClasses.Add(classDefName, relatedClasses);
        }

        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="classDefName">Name of the class def.</param>
        /// <param name="colInfo">The col info.</param>
        public void AddColumnInfo(string classDefName, ColumnInfo colInfo)
        {
            // Both the class and the property must exist, or an AcPlantException is thrown before
            // anything changes.
            IClassDefinition classDefinition = Database.GetClassDefinition(classDefName);
            if (classDefinition == null)
            {
                string error = string.Format(PlantToolsResources.ClassDefinitionNotFound, classDefName);
                throw new AcPlantException(ErrorType.ClassDefinitionNotFound, error);
            }

            IClassPropertyDefinition propDef = classDefinition.GetProperty(colInfo.ColumnName);

            if (propDef == null)
            {
                string error = string.Format(PlantToolsResources.ClassDefinitionColumnNotFound, colInfo.ColumnName);
                throw new AcPlantException(ErrorType.ClassDefinitionColumnNotFound, error);
            }

            // Settings are keyed by property definition, so a second call for the same property
            // replaces the first. A class not yet selected becomes selected with this single
            // entry, so this method alone can select a class.
            if (IsClassSelected(classDefinition))
            {
                foreach (var classDef in _selectedClasses)
                {
                    if (classDef.Key.Name == classDefinition.Name)
                    {
                        ColumnFilters filters = classDef.Value;
                        if (filters.ContainsKey(propDef))
                            filters[propDef] = colInfo;
                        else
                            filters.Add(propDef, colInfo);

                        break;
                    }
                }
            }
            else
            {
                ColumnFilters filters = new ColumnFilters { { propDef, colInfo } };

                KeyValuePair<IClassDefinition, ColumnFilters> classDef =
                    new KeyValuePair<IClassDefinition, ColumnFilters>(classDefinition, filters);

                _selectedClasses.Add(classDef);
            }
        }

        /// <summary>
        /// Add columns from Related Class definitions
        /// </summary>
        /// <param name="classDefName">base class definition name</param>
        /// <param name="relatedClassName">related class definition name</param>
        /// <param name="colInfo">definition of the column</param>
        public void AddColumnInfo(string classDefName, string relatedClassName, ColumnInfo colInfo)
        {
            // The property is looked up on the related class but stored under the base class's
            // filters. PrepareColumnsSortFilter qualifies it with the property's own class
            // definition name, so its filter and sort refer to the related class's column.
            IClassDefinition classDefinition = Database.GetClassDefinition(classDefName);
            if (classDefinition == null)
            {
                string error = string.Format(PlantToolsResources.ClassDefinitionNotFound, classDefName);
                throw new AcPlantException(ErrorType.ClassDefinitionNotFound, error);
            }

            IClassDefinition relatedClassDefinition = Database.GetClassDefinition(relatedClassName);
            if (relatedClassDefinition == null)
            {
                string error = string.Format(PlantToolsResources.ClassDefinitionNotFound, relatedClassName);
                throw new AcPlantException(ErrorType.ClassDefinitionNotFound, error);
            }

            IClassPropertyDefinition propDef = relatedClassDefinition.GetProperty(colInfo.ColumnName);
            if (propDef == null)
            {
                // The message names the missing property as the related class name and column
                // joined by a dot.
                string error = string.Format(PlantToolsResources.ClassDefinitionColumnNotFound,
                    relatedClassDefinition.Name +
                    "." + colInfo.ColumnName);
                throw new AcPlantException(ErrorType.ClassDefinitionColumnNotFound, error);
            }

            if (IsClassSelected(classDefinition))
            {
                foreach (var classDef in _selectedClasses)
                {
                    if (classDef.Key.Name == classDefinition.Name)
                    {
                        ColumnFilters filters = classDef.Value;
                        if (filters.ContainsKey(propDef))
                            filters[propDef] = colInfo;
                        else
                            filters.Add(propDef, colInfo);

                        break;
                    }
                }
            }
            else
            {
                ColumnFilters filters = new ColumnFilters { { propDef, colInfo } };

                KeyValuePair<IClassDefinition, ColumnFilters> classDef =
                    new KeyValuePair<IClassDefinition, ColumnFilters>(classDefinition, filters);

                _selectedClasses.Add(classDef);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid => _selectedClasses.Count > 0;

        /// <summary>
        /// Cleanup temporary tables.
        /// </summary>
        public override void Dispose()
        {
            //no need to clean views
        }

        /// <summary>
        /// Prepares the selected columns.
        /// </summary>
        /// <param name="clsDef">The CLS def.</param>
        /// <param name="includeRelatedClassesProps">true to include properties from related classes</param>
        /// <returns>a collection used to filter the columns of a data view</returns>
        private StringCollection PrepareSelectedColumns(IClassDefinition clsDef, bool includeRelatedClassesProps)
        {
            // Class properties are qualified as Class.Property, except PnPID, which stays bare; a
            // class Valve with PnPID and Tag gives PnPID and Valve.Tag.
            StringCollection selectList = new StringCollection();

            foreach (string attName in clsDef.AllPropertiesNames)
            {
                if (attName != PnP3dDatabase.PnPID)
                {
                    selectList.Add(clsDef.Name + "." + attName);
                }
                else
                {
                    selectList.Add(attName);
                }
            }

            // Related class properties come in by their qualified names only when asked for, which
            // only the placed query does, and only when related classes were registered under this
            // class name.
            if (includeRelatedClassesProps && _relatedClasses.ContainsKey(clsDef.Name))
            {
                List<IClassDefinition> relatedClassDefinitions = _relatedClasses[clsDef.Name];
                // Related entries must be ClassDefinition instances; the foreach cast throws
                // InvalidCastException for any other IClassDefinition implementation.
                foreach (ClassDefinition relatedClassDefinition in relatedClassDefinitions)
                {
                    foreach (string qualifiedName in relatedClassDefinition.AllPropertiesQualifiedNames)
                        selectList.Add(qualifiedName);
                }
            }

            var drawingsClassDefinition = Database.GetDrawingsClassDefinition();

            //Add all columns from drawings class
            var allPropertiesNames = drawingsClassDefinition.AllPropertiesNames;
            // All drawings properties are appended, prefixed with the drawings table name, so each
            // row carries its drawing's data; a null property list adds nothing.
            if (allPropertiesNames != null)
            {
                foreach (string drwAttName in allPropertiesNames)
                {
                    selectList.Add(PnP3dDatabase.PnPDrawings + "." + drwAttName);
                }
            }

            return selectList;
        }

        /// <summary>
        /// Preparess the placed objects class data.
        /// </summary>
        /// <param name="clsDef">The CLS def.</param>
        /// <param name="columnFilters">The column filters.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Autodesk.ProcessPower.DataObjects.PnPSortItem.#ctor(System.String,System.ComponentModel.ListSortDirection)")]
        private PelberaDataTable PreparePlacedObjectsClassData(IClassDefinition clsDef, ColumnFilters columnFilters)
        {
            // Any failure while querying or renaming is logged and rethrown as a ViewData
            // AcPlantException, which GetDataTable wraps once more.
            PelberaDataTable clsDt = null;
            try
            {
                var query = PreparePlacedObjectsClassQuery(clsDef, columnFilters);

                using (PnPDataView view = new PnPDataView(new PnPQuery(Database.PnPDatabase, query)))
                {
                    // Line group tables use the line group merge flag and delimiter, and every
                    // other class uses the symbol ones. The delimiter is passed only when merging
                    // is on, and null otherwise.
                    bool isPipeOrSignalLineGroup = IsPipeOrSignalLineGroupTable(clsDef.Name);
                    bool mergeRows = isPipeOrSignalLineGroup
                        ? MergePipeAndSignalLineGroupRows
                        : MergeSymbolRows;
                    string drawingNumberDelimiter = isPipeOrSignalLineGroup
                        ? LineGroupDrawingNumberDelimiter
                        : SymbolRowsDrawingNumberDelimiter;

                    // The base class builds the table from the view, given the class name, the
                    // merge settings and the drawing selection.
                    clsDt = GetDataTable(view, clsDef.Name, true, mergeRows,
                        mergeRows ? drawingNumberDelimiter : null, _selectedDrawings);

                    // Renames result columns. The pure name is the text after the last dot, or the
                    // whole name when there is none, because LastIndexOf gives -1 and plus one is
                    // 0. Only columns that belong to their table, directly or as an extension
                    // column, and that exist in the built table under their full name are touched.
                    foreach (var kvp in view.DescribeResults())
                    {
                        var column = kvp.Value;
                        var table = column.Table;
                        var colIdx = column.Name.LastIndexOf(".") + 1;
                        var pureColumnName = colIdx > 0 ? column.Name.Substring(colIdx) : column.Name;

                        if (table.Columns.Contains(pureColumnName) ||
                            (column.IsExtensionColumn && table.AllColumns.Contains(pureColumnName)))
                        {
                            if (clsDt.Columns.Contains(column.Name))
                            {
                                var dataColumn = clsDt.Columns[column.Name];
                                // Columns of the queried class keep the bare property name when
                                // they come from the principal base table, and become
                                // Table_Property otherwise; Valve.Tag from a non-principal table
                                // named Valve becomes Valve_Tag. Captions pair the localized class
                                // and property display names the same way.
                                if (kvp.Key.Name == clsDef.Name)
                                {
                                    string clsName = string.Empty;
                                    string localizedClsName = string.Empty;

                                    if (!table.IsPrincipalBase)
                                    {
                                        clsName = table.Name;
                                        localizedClsName = Database.GetLocalizedClassDisplayName(table.Name);
                                    }

                                    dataColumn.ColumnName = DecorateColumnName(clsName, pureColumnName);
                                    var displayName = Database.GetLocalizedPropertyDisplayName(table.Name, column.Name, false);
                                    dataColumn.Caption = DecorateColumnName(localizedClsName, displayName);
                                }
                                else
                                {
                                    // Columns of other classes in the query, such as related
                                    // classes or drawings, are always prefixed with that class
                                    // name.
                                    var clsName = kvp.Key.Name;
                                    dataColumn.ColumnName = DecorateColumnName(clsName, pureColumnName);
                                    var displayName = Database.GetLocalizedPropertyDisplayName(table.Name, column.Name, false);
                                    var localizedClsName = Database.GetLocalizedClassDisplayName(kvp.Key.Name);
                                    dataColumn.Caption = DecorateColumnName(localizedClsName, displayName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[GetClassDataView]", ex);

                throw new AcPlantException(ErrorType.ViewData,
                    string.Format(PlantToolsResources.Msg_FailedToGenerateViewData, ex.Message), ex);
            }

            return clsDt;
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        private PelberaDataTable PrepareNotPlacedObjectsClassData(IClassDefinition clsDef, ColumnFilters columnFilters)
        {
            // Returns null when there is no internal ACP database; GetDataTable then keeps only
            // the placed rows.
            PelberaDataTable dataTable = null;

            if (Database.ACPDatabaseInternal == null)
                return dataTable;
            try
            {
                var notPlacedObjectsQuery = PrepareNotPlacedObjectsClassQuery(clsDef, columnFilters);

                using (PnPDataView view = new PnPDataView(new PnPQuery(
                           Database.ACPDatabaseInternal.PnPDatabase, notPlacedObjectsQuery)))
                {
                    // Not placed objects come from the internal ACP database, and the include
                    // flags drop the excluded object kinds row by row.
                    dataTable = GetDataTableForAcpDatabase(view, Database.ACPDatabaseInternal, IncludeNGNPOs, IncludeGNPOs);

                    // Same renaming as for placed objects, so both tables use the same column
                    // names when merged on PnPID.
                    foreach (var kvp in view.DescribeResults())
                    {
                        var column = kvp.Value;
                        var table = column.Table;
                        var colIdx = column.Name.LastIndexOf(".") + 1;
                        var pureColumnName = colIdx > 0 ? column.Name.Substring(colIdx) : column.Name;

                        if (table.Columns.Contains(pureColumnName) ||
                            (column.IsExtensionColumn && table.AllColumns.Contains(pureColumnName)))
                        {
                            if (dataTable.Columns.Contains(column.Name))
                            {
                                var dataColumn = dataTable.Columns[column.Name];
                                if (kvp.Key.Name == clsDef.Name)
                                {
                                    string clsName = string.Empty;
                                    string localizedClsName = string.Empty;

                                    if (!table.IsPrincipalBase)
                                    {
                                        clsName = table.Name;
                                        localizedClsName = Database.GetLocalizedClassDisplayName(table.Name);
                                    }

                                    dataColumn.ColumnName = DecorateColumnName(clsName, pureColumnName);
                                    var displayName = Database.GetLocalizedPropertyDisplayName(table.Name, column.Name, false);
                                    dataColumn.Caption = DecorateColumnName(localizedClsName, displayName);
                                }
                                else
                                {
                                    var clsName = kvp.Key.Name;
                                    dataColumn.ColumnName = DecorateColumnName(clsName, pureColumnName);
                                    var displayName = Database.GetLocalizedPropertyDisplayName(table.Name, column.Name, false);
                                    var localizedClsName = Database.GetLocalizedClassDisplayName(kvp.Key.Name);
                                    dataColumn.Caption = DecorateColumnName(localizedClsName, displayName);
                                }
                            }
                        }
                    }
                }

                // Pending tasks run on the renamed table, so task property names are matched
                // against the final column names and their suffixes. Rows added by tasks also
                // receive owner properties in the next step.
                ApplyPendingTasks(dataTable, clsDef);

                // Runs whenever any class has related classes registered, not only this one; which
                // owner columns are added depends on the class kind.
                if (_relatedClasses.Count > 0)
                {
                    AddRelatedClassesPropertiesForNPO(dataTable, clsDef);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[GetClassDataView]", ex);

                throw new AcPlantException(ErrorType.ViewData,
                    string.Format(PlantToolsResources.Msg_FailedToGenerateViewData, ex.Message), ex);
            }

            return dataTable;
        }

        /// <summary>
        /// Adds owner object properties to not placed rows as Class_Property columns. Hand valves,
        /// nozzles, specialty items and fittings get pipe line and pipe line group values, pipe
        /// lines get line group values, and nozzles also get equipment values. Values are read per
        /// row through the ACP database owners and Database.GetObjectProperty; without an ACP
        /// database nothing changes.
        /// </summary>
        private void AddRelatedClassesPropertiesForNPO(PelberaDataTable clsDt, IClassDefinition clsDef)
        {
            if (Database.ACPDatabase == null)
                return;

            // Nozzles satisfy both this test and the equipment test further down, so they gain
            // pipe line, line group and equipment columns.
            if (clsDef.IsKindOf("HandValves") ||
                clsDef.IsKindOf("Nozzles") ||
                clsDef.IsKindOf("PipingSpecialtyItems") ||
                clsDef.IsKindOf("PipingFittings")
               )//npo is mapped to pipe lines
            {
                IClassDefinition pipeLineClassDefinition = Database.GetClassDefinition(PnP3dDatabase.PipeLines);
                if (pipeLineClassDefinition != null)
                {
                    //add all the columns from pipeline
                    foreach (IClassPropertyDefinition propertyDefinition in pipeLineClassDefinition.AllProperties)
                    {
                        // A column is added for every property whether or not any row receives a
                        // value; cells that no owner fills stay at the column default.
                        PelberaDataColumn newColumn = new PelberaDataColumn(
                            DecorateColumnName(pipeLineClassDefinition.Name, propertyDefinition.Name),
                            propertyDefinition.DataType);
                        clsDt.Columns.Add(newColumn);
                    }

                    IClassDefinition lineGroupClassDefinition = Database.GetClassDefinition(PnP3dDatabase.PipeLineGroup);
                    if (lineGroupClassDefinition != null)
                    {
                        //add all the columns from line group
                        foreach (IClassPropertyDefinition propertyDefinition in lineGroupClassDefinition.AllProperties)
                        {
                            PelberaDataColumn newColumn = new PelberaDataColumn(
                                DecorateColumnName(lineGroupClassDefinition.Name, propertyDefinition.Name),
                                propertyDefinition.DataType);
                            clsDt.Columns.Add(newColumn);
                        }
                    }

                    // An indexed loop, because rows are inserted while iterating. The first valid
                    // pipe line fills the current row, and each further one fills a copy inserted
                    // right after it, with rowIdx moving onto the copy so it is not processed
                    // again. A row at 3 with valid owners P1, P2 and P3 puts P1 in row 3, P2 in a
                    // copy at 4 and P3 in a copy at 5, and the loop resumes at 6.
                    for (int rowIdx = 0; rowIdx < clsDt.Rows.Count; rowIdx++) 
                    {
                        PelberaDataRow row = (PelberaDataRow)clsDt.Rows[rowIdx];
                        //retrieve the pipeline objects related to this object
                        List<PlantObjectId> pipeLines =
                            Database.ACPDatabase.GetOwners(row.PlantObjectId, PnP3dDatabase.PipeLines);

                        if (pipeLines != null)
                        {
                            int pipeLineIndex = 0;
                            foreach (PlantObjectId pipeLineId in pipeLines)
                            {
                                PelberaDataRow newRow = row;

                                // Invalid ids are skipped before pipeLineIndex grows, so they
                                // never cause a copy.
                                if (!pipeLineId.IsValid)
                                    continue;

                                if (pipeLineIndex > 0)
                                {
                                    // The copy takes the row's current values, which already hold
                                    // the previous pipe line's data. Pipe line columns are
                                    // overwritten next, while line group columns keep those values
                                    // unless this pipe line's group fills them.
                                    PelberaDataRow newNPORow = (PelberaDataRow)clsDt.NewRow();
                                    object[] values = new object[row.ItemArray.Length];
                                    row.ItemArray.CopyTo(values, 0);
                                    newNPORow.ItemArray = values;
                                    //row_idx is not incremented, but this counter adjusts to the fact we inserted a row
                                    clsDt.Rows.InsertAt(newNPORow, rowIdx + 1);

                                    newRow = newNPORow;
                                    rowIdx++;
                                }

                                //copy the values for all pipeline class properties
                                foreach (IClassPropertyDefinition pipeLinePropDef in pipeLineClassDefinition.AllProperties)
                                {
                                    object value = Database.GetObjectProperty(pipeLineId, pipeLinePropDef.Name);
                                    string colName = DecorateColumnName(pipeLineClassDefinition.Name, pipeLinePropDef.Name);
                                    newRow[colName] = value;
                                }

                                //Pipe may not be associated with a Pipe Line Group
                                if (lineGroupClassDefinition != null)
                                {
                                    // Only the first owning line group is used, and only when its
                                    // id is valid.
                                    List<PlantObjectId> lineGroups =
                                        Database.ACPDatabase.GetOwners(pipeLineId, PnP3dDatabase.PipeLineGroup);
                                    if (lineGroups != null && lineGroups.Count > 0)
                                    {
                                        PlantObjectId lineGroupId = lineGroups[0];
                                        if (lineGroupId.IsValid)
                                        {
                                            foreach (IClassPropertyDefinition lineGroupPropDef in lineGroupClassDefinition.AllProperties)
                                            {
                                                object value = Database.GetObjectProperty(lineGroupId, lineGroupPropDef.Name);
                                                string colName = DecorateColumnName(lineGroupClassDefinition.Name, lineGroupPropDef.Name);
                                                newRow[colName] = value;
                                            }
                                        }
                                    }
                                }

                                pipeLineIndex++;
                            }
                        }
                    }
                }
            }

            // Pipe lines get line group columns; each row takes the values of its first valid
            // owning line group.
            if (clsDef.IsKindOf("PipeLines"))//pipelines is mapped to line group
            {
                IClassDefinition lineListClassDefinition = Database.GetClassDefinition(PnP3dDatabase.PipeLineGroup);
                if (lineListClassDefinition != null)
                {
                    //add all the columns from line group
                    foreach (IClassPropertyDefinition propertyDefinition in lineListClassDefinition.AllProperties)
                    {
                        PelberaDataColumn newColumn = new PelberaDataColumn(
                            DecorateColumnName(lineListClassDefinition.Name, propertyDefinition.Name),
                            propertyDefinition.DataType);
                        clsDt.Columns.Add(newColumn);
                    }

                    //copy all the line group properties values
                    foreach (PelberaDataRow row in clsDt.Rows)
                    {
                        //retrieve the line group object related to this object
                        List<PlantObjectId> lineList = Database.ACPDatabase.GetOwners(row.PlantObjectId,
                            PnP3dDatabase.PipeLineGroup);
                        if (lineList != null && lineList.Count > 0)
                        {
                            PlantObjectId lineListId = lineList[0];
                            if (lineListId.IsValid)
                            {
                                foreach (IClassPropertyDefinition linePropDef in lineListClassDefinition.AllProperties)
                                {
                                    object value = Database.GetObjectProperty(lineListId, linePropDef.Name);
                                    string colName = DecorateColumnName(lineListClassDefinition.Name, linePropDef.Name);
                                    row[colName] = value;
                                }
                            }
                        }
                    }
                }
            }

            // Nozzles get equipment columns filled from the first valid owning equipment of each
            // row.
            if (clsDef.IsKindOf(PnP3dDatabase.Nozzles))//npo is mapped to equipment
            {
                IClassDefinition equipClassDefinition = Database.GetClassDefinition(PnP3dDatabase.Equipment);
                if (equipClassDefinition != null)
                {
                    //add all the columns from equipment
                    foreach (IClassPropertyDefinition propertyDefinition in equipClassDefinition.AllProperties)
                    {
                        PelberaDataColumn newColumn = new PelberaDataColumn(
                            DecorateColumnName(equipClassDefinition.Name, propertyDefinition.Name),
                            propertyDefinition.DataType);
                        clsDt.Columns.Add(newColumn);
                    }

                    //copy all the equipment properties values
                    foreach (PelberaDataRow row in clsDt.Rows)
                    {
                        // Retrieve the owner nozzles object
                        List<PlantObjectId> nozzleOwners = Database.ACPDatabase.GetOwners(row.PlantObjectId, PnP3dDatabase.Equipment);
                        if (nozzleOwners != null && nozzleOwners.Count > 0)
                        {
                            PlantObjectId nozzleOwner = nozzleOwners[0];
                            if (nozzleOwner.IsValid)
                            {
                                foreach (IClassPropertyDefinition nozzleOwnerPropDef in equipClassDefinition.AllProperties)
                                {
                                    object value = Database.GetObjectProperty(nozzleOwner, nozzleOwnerPropDef.Name);
                                    string colName = DecorateColumnName(equipClassDefinition.Name, nozzleOwnerPropDef.Name);
                                    row[colName] = value;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Prepares the placed objects class query: the class rows with their drawings (through
        /// PnPDataLinks), filtered and sorted by the column filters and restricted to the selected
        /// drawings. The joins are left joins, so objects that stand in no drawing are kept.
        /// </summary>
        /// <param name="clsDef">The CLS def.</param>
        /// <param name="columnFilters">The column filters.</param>
        /// <returns></returns>
        private PnPQueryDefinition PreparePlacedObjectsClassQuery(IClassDefinition clsDef, ColumnFilters columnFilters)
        {
            // Column filters and sorts are built first, and the drawing filter is ANDed after
            // them, as in (Valve.Tag like 'A%') and (<drawing IN list>); without column filters
            // only the drawing part remains.
            PrepareColumnsSortFilter(columnFilters, out string columnFilter, out List<PnPSortItem> sortItems);

            if (_drawingsFilter != null)
            {
                columnFilter = string.IsNullOrEmpty(columnFilter) ? "(" + _drawingsFilter + ")" : columnFilter + " and (" + _drawingsFilter + ")";
            }

            // The inner join links PnPDataLinks.DwgId to the drawings PnPID, and the outer join
            // links the class PnPID to PnPDataLinks.RowId, so an object with several data link
            // rows yields one result row per link.
            PnPEqualJoinQuerySpecification joinOnPnPDataLinks = new PnPEqualJoinQuerySpecification
            {
                LeftQuerySpecification = new PnPTableQuerySpecification(PnP3dDatabase.PnPDataLinks),
                RightQuerySpecification = new PnPTableQuerySpecification(PnP3dDatabase.PnPDrawings),
                LeftJoinColumns = new StringCollection { "DwgId" },
                RightJoinColumns = new StringCollection { PnPDatabase.PnPID },
                JoinOperation = JoinType.Left
            };

            // The select list includes related class properties; order and filter are set only
            // when they are present.
            PnPQueryDefinition queryDef = new PnPQueryDefinition
            {
                QuerySpecification = new PnPEqualJoinQuerySpecification
                {
                    LeftQuerySpecification = new PnPTableQuerySpecification(clsDef.Name),
                    RightQuerySpecification = joinOnPnPDataLinks,
                    LeftJoinColumns = new StringCollection { PnPDatabase.PnPID },
                    RightJoinColumns = new StringCollection { "RowId" },
                    JoinOperation = JoinType.Left
                },
                SelectList = PrepareSelectedColumns(clsDef, true)
            };

            if (sortItems.Count > 0)
                queryDef.OrderBy = sortItems;

            if (!string.IsNullOrEmpty(columnFilter))
                queryDef.Filter = columnFilter;

            return queryDef;
        }

        /// <summary>
        /// Prepares the not placed objects class query.
        /// </summary>
        /// <param name="clsDef">The CLS def.</param>
        /// <param name="columnFilters">The column filters.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        private PnPQueryDefinition PrepareNotPlacedObjectsClassQuery(IClassDefinition clsDef, ColumnFilters columnFilters)
        {
            List<PnPSortItem> sortItems;

            // Returns null when there is no ACP database.
            if (Database.ACPDatabase == null)
                return null;

            string columnFilter;
            PrepareColumnsSortFilter(columnFilters, out columnFilter, out sortItems);

            // The same combination as the placed query; += on the empty string gives the same text
            // as an assignment.
            if (_drawingsFilter != null)
            {
                if (!string.IsNullOrEmpty(columnFilter))
                    columnFilter += " and (" + _drawingsFilter + ")";
                else
                    columnFilter += "(" + _drawingsFilter + ")";
            }

            // With drawings selected both joins are left joins. Without them, inner joins keep
            // only objects that have a data link to a drawing.
            bool hasDrawings = _selectedDrawings != null && _selectedDrawings.Count > 0;

            PnPQueryDefinition queryDef = new PnPQueryDefinition();


            // Line groups use the DataView join helpers with drawings instead of the data link
            // join built below.
            if (clsDef.Name == PnP3dDatabase.PipeLineGroup)
            {
                var joinQS = DataView.PipeLineGroupJoinWithDrawings(null);
                queryDef.QuerySpecification = joinQS;
            }
            else if (clsDef.Name == PnP3dDatabase.SignalLineGroup)
            {
                var joinQS = DataView.SignalLineGroupJoinWithDrawings(null);
                queryDef.QuerySpecification = joinQS;
            }
            else
            {
                //NPO have no PnP3dDatabase.PnPID
                //create the query table specifications
                PnPTableQuerySpecification drawingsTableSpec = new PnPTableQuerySpecification(PnP3dDatabase.PnPDrawings);
                PnPTableQuerySpecification classTableSpec = new PnPTableQuerySpecification(clsDef.Name);

                //the join on the PnPDataLinks table
                PnPEqualJoinQuerySpecification joinOnPnPDataLinks = new PnPEqualJoinQuerySpecification();
                joinOnPnPDataLinks.RightQuerySpecification = drawingsTableSpec;
                joinOnPnPDataLinks.LeftQuerySpecification =
                    new PnPTableQuerySpecification(PnP3dDatabase.PnPDataLinks);

                //add the drawings PnPID as it will be the join condition
                joinOnPnPDataLinks.RightJoinColumns = new StringCollection();
                joinOnPnPDataLinks.RightJoinColumns.Add(PnPDatabase.PnPID);
                joinOnPnPDataLinks.LeftJoinColumns = new StringCollection();
                joinOnPnPDataLinks.LeftJoinColumns.Add("DwgId");
                joinOnPnPDataLinks.JoinOperation = hasDrawings ? JoinType.Left : JoinType.Inner;

                //the final join
                PnPEqualJoinQuerySpecification queryJoinSpec = new PnPEqualJoinQuerySpecification();

                queryJoinSpec.RightJoinColumns = new StringCollection();
                queryJoinSpec.RightJoinColumns.Add("RowId");

                queryJoinSpec.LeftJoinColumns = new StringCollection();
                queryJoinSpec.LeftJoinColumns.Add(PnPDatabase.PnPID);



                queryJoinSpec.LeftQuerySpecification = classTableSpec;
                queryJoinSpec.RightQuerySpecification = joinOnPnPDataLinks;

                queryJoinSpec.JoinOperation = hasDrawings ? JoinType.Left : JoinType.Inner;

                queryDef.QuerySpecification = queryJoinSpec;
            }

            if (sortItems.Count > 0)
                queryDef.OrderBy = sortItems;

            if (!string.IsNullOrEmpty(columnFilter))
                queryDef.Filter = columnFilter;

            // Related class properties are left out here; AddRelatedClassesPropertiesForNPO adds
            // owner data instead.
            queryDef.SelectList = PrepareSelectedColumns(clsDef, false);

            // For line groups, grouping by every selected column folds result rows that are equal
            // in all of them into one.
            if (clsDef.Name == PnP3dDatabase.PipeLineGroup || clsDef.Name == PnP3dDatabase.SignalLineGroup)
            {
                queryDef.GroupBy = queryDef.SelectList;
            }

            return queryDef;
        }

        /// <summary>
        /// Determines whether [is class selected] [the specified CLS def].
        /// </summary>
        /// <param name="clsDef">Definition of the CLS.</param>
        /// <returns>
        /// 	<c>true</c> if [is class selected] [the specified CLS def]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsClassSelected(IClassDefinition clsDef)
        {
            // Selection is decided by class name, so two definition objects with the same name
            // count as one class.
            foreach (var kvp in _selectedClasses)
            {
                if (kvp.Key.Name == clsDef.Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <param name="pnpDataView">The pnp data view.</param>
        /// <param name="acpDatabase">The acp database.</param>
        /// <summary>
        /// The data manager's pending tasks (NPOxUtils) over the class's not placed objects: an object with a remove
        /// task leaves the rows, pending values are shown, and each object that an add task of the class (in the
        /// selected drawings) records is a row, with the task's object id (in the XML data cache).
        /// </summary>
        private void ApplyPendingTasks(PelberaDataTable dataTable, IClassDefinition clsDef)
        {
            // Nothing happens without an NPOxUtils instance, a table, or at least one pending
            // task.
            if (NPOxUtils == null || dataTable == null || !NPOxUtils.HasTasks())
                return;

            // A column is named by its property, or by its class and property ("Class_Column").
            IEnumerable<string> PropertyNames(DataColumn column) =>
                new[] { column.ColumnName }.Concat(column.ColumnName.Select((c, i) => c == '_' ? column.ColumnName.Substring(i + 1) : null).Where(n => n != null));
            // Null becomes DBNull. A convertible value goes to a typed column through ChangeType
            // with the invariant culture, so "12" becomes 12 in an Int32 column, and other values
            // pass unchanged. A failed conversion throws, and the caller wraps it as a ViewData
            // error.
            object Value(DataColumn column, object value) =>
                value == null ? DBNull.Value : value is IConvertible && column.DataType != typeof(object) ? Convert.ChangeType(value, column.DataType, CultureInfo.InvariantCulture) : value;

            // Iterates a snapshot list because rows are removed during the loop.
            foreach (PelberaDataRow row in dataTable.Rows.Cast<PelberaDataRow>().ToList())
            {
                // The row's RowId is mapped through the internal ACP database to the object id
                // that the task lookups take.
                PlantObjectId id = Database.ACPDatabaseInternal.RowIdToPlantObjectId(row.PlantObjectId.RowId);
                if (NPOxUtils.HasRemoveTask(id))
                {
                    dataTable.Rows.Remove(row);
                    continue;
                }

                // For each column the candidate names are tried in order, and the first one
                // reported as changed sets the cell; columns with no changed candidate keep the
                // queried value.
                foreach (DataColumn column in dataTable.Columns)
                {
                    foreach (string name in PropertyNames(column))
                    {
                        object value = NPOxUtils.GetObjectProperty(id, name, out bool changed);
                        if (changed)
                        {
                            row[column] = Value(column, value);
                            break;
                        }
                    }
                }
            }

            // Add tasks are limited to the selected drawings when there are any, and null is
            // passed otherwise; a null task list is treated as empty.
            StringCollection drawings = _selectedDrawings != null && _selectedDrawings.Count > 0 ? _selectedDrawings : null;
            foreach (ElriTor.ACP.NPOTransferClass task in NPOxUtils.GetRelatedTaskObjectIds(ElriTor.ACP.NPOTaskAction.Add, Database.ACPDatabase, clsDef.Name, drawings, null, DataViewObjectTypeFlag)
                ?? new List<ElriTor.ACP.NPOTransferClass>())
            {
                // New rows carry the task's object id. Each column takes the first candidate name
                // found in the task's properties, converted as above, or keeps its default when
                // none matches. These rows come after the remove and update pass, so that pass
                // does not see them.
                var row = (PelberaDataRow)dataTable.NewRow();
                row.PlantObjectId = task.PlantObjectId;
                foreach (DataColumn column in dataTable.Columns)
                {
                    string name = PropertyNames(column).FirstOrDefault(n => task.Properties.ContainsKey(n));
                    if (name != null)
                    {
                        row[column] = Value(column, task.Properties[name]);
                    }
                }

                dataTable.Rows.Add(row);
            }
        }

        /// <param name="includeNGNPO">if set to <c>true</c> includes non-graphic non placed objects.</param>
        /// <param name="includeGNPO">if set to <c>true</c> [include GNPO].</param>
        /// <returns></returns>
        private PelberaDataTable GetDataTableForAcpDatabase(PnPDataView pnpDataView, ACP.ACPDatabase acpDatabase, bool includeNGNPO, bool includeGNPO)
        {
            // A null view throws ArgumentNullException; the table is named after the view's list
            // name.
            if (pnpDataView == null)
                throw new ArgumentNullException("pnpDataView");

            PelberaDataTable clsDt = new PelberaDataTable(pnpDataView.GetListName(null));

            try
            {
                clsDt.BeginPopulatingTable();

                // One column per described result column, under its full name; expression columns
                // are typed as string whatever type they report.
                foreach (var kvp in pnpDataView.DescribeResults())
                {
                    var column = kvp.Value;

                    Type dataType = column.ColumnType;
                    if (column.IsExpression)
                        dataType = typeof(string);
                    PelberaDataColumn acpDataColumn = new PelberaDataColumn(column.Name, dataType);
                    clsDt.Columns.Add(acpDataColumn);
                }

                for (int i = 0; i < pnpDataView.Count; i++)
                {
                    var rowView = (PnPRowView)pnpDataView[i];

                    // The object type is looked up only when a kind is excluded, so with both
                    // flags true every row is kept. With includeNGNPO true and includeGNPO false,
                    // graphical not placed rows are dropped. The check asks Database.ACPDatabase,
                    // while the row's PlantObjectId takes its type from the acpDatabase argument.
                    if (!includeNGNPO || !includeGNPO)
                    {
                        var plantObjectType = Database.ACPDatabase.GetObjectType(rowView.RowId);
                        if (!includeNGNPO && plantObjectType == global::FenroNor.ElriTor.PlantObjectType.NonGraphicalNotPlaced ||
                            !includeGNPO && plantObjectType == global::FenroNor.ElriTor.PlantObjectType.GraphicalNotPlaced)
                            continue;
                    }
                    PelberaDataRow acpDataRow = (PelberaDataRow)clsDt.NewRow();

                    acpDataRow.PlantObjectId = new PlantObjectId(rowView.RowId, acpDatabase.GetObjectType(rowView.RowId));

                    foreach (PelberaDataColumn dc in clsDt.Columns)
                    {
                        var dataColumnName = dc.ColumnName;
                        // Null cells are stored as DBNull.
                        acpDataRow[dc.ColumnName] = rowView.IsNull(dataColumnName) ? DBNull.Value : rowView[dataColumnName];
                    }
                    clsDt.Rows.Add(acpDataRow);
                }
            }
            finally
            {
                // Runs even when reading the view throws, so the table always leaves populating
                // mode.
                clsDt.EndPopulatingTable();
            }
            return clsDt;
        }

        /// <summary>
        /// Merges the specified dest table.
        /// </summary>
        /// <param name="destTable">The dest table.</param>
        /// <param name="srcTable">The SRC table.</param>
        /// <param name="primaryKeys">The primary keys.</param>
        private static void Merge(PelberaDataTable destTable, PelberaDataTable srcTable, StringCollection primaryKeys)
        {
            // Source columns missing from the destination are cloned in. Non-Pelbera source
            // columns are not added, so the destination must already have their names for the
            // copies below.
            foreach (DataColumn dc in srcTable.Columns)
            {
                if (!(dc is PelberaDataColumn cc) || destTable.Columns.Contains(dc.ColumnName))
                    continue;

                PelberaDataColumn newCol = cc.Clone();
                destTable.Columns.Add(newCol);
            }

            //make all columns temporarily writable
            var origReadOnlyStates = new List<KeyValuePair<DataColumn, bool>>();
            // Every destination column is made writable so existing rows can be overwritten; the
            // original states are put back at the end.
            foreach (DataColumn desCol in destTable.Columns)
            {
                origReadOnlyStates.Add(new KeyValuePair<DataColumn, bool>(desCol, desCol.ReadOnly));
                desCol.ReadOnly = false;
            }

            // Only key names present in the source count. With none, every key is the empty
            // string, and each source row of a matching object type updates the first destination
            // row.
            List<string> availableKeyColumns = new List<string>();
            foreach (string key in primaryKeys)
            {
                if (srcTable.Columns.Contains(key))
                {
                    availableKeyColumns.Add(key);
                }
            }

            // Maps each key, compared case-insensitively, to its first destination row; later
            // destination rows with the same key are never matched.
            var destMap = new Dictionary<string, PelberaDataRow>(StringComparer.OrdinalIgnoreCase);
            foreach (PelberaDataRow row in destTable.Rows)
            {
                string rowKey = BuildMergeKey(row, availableKeyColumns);
                if (!destMap.ContainsKey(rowKey))
                {
                    destMap[rowKey] = row;
                }
            }

            // Iterate over the source table rows
            foreach (PelberaDataRow sourceRow in srcTable.Rows)
            {
                // Determine the primary key value of the source row
                string key = BuildMergeKey(sourceRow, availableKeyColumns);

                bool addNewRow = true;
                // A key match updates the row only when the object types are equal, and the source
                // row is appended otherwise. For destination (PnPID 7, PO, drawing 3), a source
                // row (7, PO, 3) updates it and (7, PO, 4) is appended.
                if (destMap.TryGetValue(key, out PelberaDataRow destRow))
                {
                    if (sourceRow.PlantObjectType == destRow.PlantObjectType)
                    {
                        addNewRow = false; //we don't need a new row

                        // Updated rows take every source column value, while destination-only
                        // columns keep theirs. Several source rows with one key all land on the
                        // same destination row, and the last one wins.
                        foreach (DataColumn dataCol in srcTable.Columns) //Copy all available columns
                        {
                            destRow[dataCol.ColumnName] = sourceRow[dataCol.ColumnName];
                            if (dataCol is PelberaDataColumn ac && !ac.IsRelatedColumn) //only native columns go into object columns list
                                destRow.AddObjectColumn(dataCol.ColumnName);
                        }
                    }
                }
                if (addNewRow)
                {
                    // Create a new row in the destination table and copy data
                    PelberaDataRow newRow = destTable.NewRow() as PelberaDataRow;

                    foreach (DataColumn dataCol in srcTable.Columns) //Copy all available columns
                    {
                        newRow[dataCol.ColumnName] = sourceRow[dataCol.ColumnName];
                        if (dataCol is PelberaDataColumn ac && !ac.IsRelatedColumn) //only native columns go into object columns list
                            newRow.AddObjectColumn(dataCol.ColumnName);
                    }

                    // The appended row keeps the source row's object id.
                    newRow.PlantObjectId = sourceRow.PlantObjectId;

                    // Add the new row to the destination table
                    destTable.Rows.Add(newRow);

                    // Add the new key to the destMap (only if it doesn't exist)
                    if (!destMap.ContainsKey(key))
                    {
                        // A key already in the map keeps pointing at its earlier row, even when
                        // that row has another object type.
                        destMap[key] = newRow;
                    }
                }
            }

            //restore read-only states
            foreach (var dc in origReadOnlyStates)
            {
                // Original read-only flags are put back only after all rows are merged.
                dc.Key.ReadOnly = dc.Value;
            }
        }

        // Build a stable merge key from the chosen primary-key columns.
        // NULLs map to a distinct sentinel so (NULL, X) and (X) never collide.
        private static string BuildMergeKey(DataRow row, List<string> keyColumns)
        {
            // Values are formatted with the invariant culture so numbers and dates give the same
            // key on any system; PnPID 7 and type PO give 7, a separator character, then PO.
            var parts = new string[keyColumns.Count];
            for (int i = 0; i < keyColumns.Count; i++)
            {
                object v = row[keyColumns[i]];
                parts[i] = (v == null || v == DBNull.Value)
                    ? "\x01NULL"
                    : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            return string.Join("\x02", parts);
        }

        /// <summary>
        /// Decorates the name of the column.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="colName">Name of the col.</param>
        /// <returns></returns>
        private static string DecorateColumnName(string tableName, string colName)
        {
            // Valve and Tag give Valve_Tag; a null or empty table name gives just Tag.
            return (string.IsNullOrEmpty(tableName)) ? colName : string.Format("{0}_{1}", tableName, colName);
        }

        /// <summary>
        /// Prepares the columns sort filter.
        /// </summary>
        /// <param name="columnInfos">The column infos.</param>
        /// <param name="columnFilter">The column filter.</param>
        /// <param name="sortItems">The sort items.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Autodesk.ProcessPower.DataObjects.PnPSortItem.#ctor(System.String,System.ComponentModel.ListSortDirection)")]
        private static void PrepareColumnsSortFilter(ColumnFilters columnInfos, out string columnFilter, out List<PnPSortItem> sortItems)
        {
            // Builds an AND of the non-empty filters and a sort list ordered by SortIndex.
            List<ColumnInfo> colInfos = new List<ColumnInfo>();
            List<string> classNames = new List<string>();
            List<string> colNames = new List<string>();

            sortItems = new List<PnPSortItem>();

            columnFilter = string.Empty;
            if (columnInfos != null && columnInfos.Count > 0)
            {
                bool firstKeyVal = true;
                foreach (var colInfo in columnInfos)
                {
                    if (!string.IsNullOrEmpty(colInfo.Value.Filter))
                    {
                        if (firstKeyVal)
                            firstKeyVal = false;
                        else
                            columnFilter += " and ";

                        // PnPID is written bare, and other properties as Class.Property from the
                        // property's own class definition. PnPID with = 5 and Valve.Tag with like
                        // 'A%' give (PnPID = 5) and (Valve.Tag like 'A%'), in the filters'
                        // enumeration order.
                        if (colInfo.Key.Name == PnP3dDatabase.PnPID)
                        {
                            columnFilter += "(" + colInfo.Key.Name + " " + colInfo.Value.Filter + ")";
                        }
                        else
                        {
                            columnFilter += "(" + colInfo.Key.ClassDefinition.Name + "." + colInfo.Key.Name + " " + colInfo.Value.Filter + ")";
                        }
                    }

                    if (colInfo.Value.SortOrder != SortOrderType.None)
                    {
                        ColumnInfo cmnInfo = colInfo.Value;

                        if (colInfos.Count == 0)
                        {
                            colInfos.Add(cmnInfo);
                            classNames.Add(colInfo.Key.ClassDefinition.Name);
                            colNames.Add(colInfo.Key.Name);
                        }
                        else
                        {
                            // Insertion sort that places a new entry before the first strictly
                            // larger SortIndex, so equal indexes keep their arrival order.
                            // SortIndex 2, 1, 2 ends as 1, the first 2, then the second 2.
                            int insertIndex = -1;
                            for (int i = 0; i < colInfos.Count; i++)
                            {
                                if (colInfos[i].SortIndex > cmnInfo.SortIndex)
                                {
                                    insertIndex = i;
                                    break;
                                }
                            }

                            if (insertIndex == -1)
                            {
                                colInfos.Add(cmnInfo);
                                classNames.Add(colInfo.Key.ClassDefinition.Name);
                                colNames.Add(colInfo.Key.Name);
                            }
                            else
                            {
                                colInfos.Insert(insertIndex, cmnInfo);
                                classNames.Insert(insertIndex, colInfo.Key.ClassDefinition.Name);
                                colNames.Insert(insertIndex, colInfo.Key.Name);
                            }
                        }
                    }
                }

                for (int i = 0; i < colInfos.Count; i++)
                {
                    // Ascending and Descending set the direction, and any other non-None order
                    // leaves the PnPSortItem default.
                    PnPSortItem pnpSortItem = new PnPSortItem();

                    if (colNames[i] == PnP3dDatabase.PnPID)
                    {
                        pnpSortItem.SortColumn = (colNames[i]);
                    }
                    else
                    {
                        pnpSortItem.SortColumn = (classNames[i] + "." + colNames[i]);
                    }

                    if (colInfos[i].SortOrder == SortOrderType.Ascending)
                    {
                        pnpSortItem.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else if (colInfos[i].SortOrder == SortOrderType.Descending)
                    {
                        pnpSortItem.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }

                    sortItems.Add(pnpSortItem);
                }
            }
        }
    }
}
