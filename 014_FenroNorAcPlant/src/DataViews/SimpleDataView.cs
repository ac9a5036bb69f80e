using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A view of the rows of a project part database as a table of plant objects: the base of the
    /// data views, which turns the result of a query into a <see cref="PelberaDataTable"/>.
    /// </summary>
    public abstract class SimpleDataView : IDisposable
    {
        protected SimpleDataView(IDatabase_ database, bool readOnlyMode, DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
        {
            Database = (PlantDatabase)database;
            ReadOnlyMode = readOnlyMode;
            DataViewObjectTypeFlag = dataViewObjectTypeFlag;
            NPOxUtils = npoxUtils;
        }

        protected PlantDatabase Database { get; }

        /// <summary>When set, the columns of the tables of the view are read-only.</summary>
        public bool ReadOnlyMode { get; }

        /// <summary>The kinds of objects that the view shows.</summary>
        public DataViewObjectType DataViewObjectTypeFlag { get; }

        public bool IncludeNGNPOs => (DataViewObjectTypeFlag & DataViewObjectType.NonGraphicalNotPlaced) != 0;

        public bool IncludeGNPOs => (DataViewObjectTypeFlag & DataViewObjectType.GraphicalNotPlaced) != 0;

        public INPOUtils NPOxUtils { get; }

        public abstract PelberaDataTable GetDataTable();

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// The rows of the query result as a table named <paramref name="tableName"/>, one column per
        /// result column (named as selected). Each row carries the id of its object: placed objects
        /// of the part database, or (<paramref name="placedObjects"/> false) objects of the ACP
        /// database with their kind. With <paramref name="mergeRows"/>, the rows of one object in
        /// several drawings become one row whose drawing columns list the values of all those
        /// drawings, separated by <paramref name="drawingNumberDelimiter"/>. Rows of drawings
        /// outside <paramref name="selectedDrawings"/> (when given) are left out.
        /// </summary>
        protected PelberaDataTable GetDataTable(PnPDataView view, string tableName, bool placedObjects, bool mergeRows, string drawingNumberDelimiter, StringCollection selectedDrawings)
        {
            const string drawingsPrefix = PnP3dDatabase.PnPDrawings + ".";
            const string drawingGuidColumn = drawingsPrefix + PnP3dDatabase.PnPDrawingGuid;
            var table = new PelberaDataTable(tableName);
            var drawingColumns = new List<string>();
            var rowsById = new Dictionary<int, PelberaDataRow>();
            try
            {
                table.BeginPopulatingTable();
                foreach (KeyValuePair<PnPTableQuerySpecification, PnPResultColumn> kvp in view.DescribeResults())
                {
                    PnPResultColumn column = kvp.Value;
                    bool isDrawingColumn = column.Name.StartsWith(drawingsPrefix, StringComparison.OrdinalIgnoreCase);
                    if (isDrawingColumn)
                    {
                        drawingColumns.Add(column.Name);
                    }

                    Type dataType = column.IsExpression || (mergeRows && isDrawingColumn) ? typeof(string) : column.ColumnType;
                    table.Columns.Add(new PelberaDataColumn(column.Name, dataType));
                }

                bool filterDrawings = selectedDrawings != null && selectedDrawings.Count > 0 && table.Columns.Contains(drawingGuidColumn);
                for (int i = 0; i < view.Count; i++)
                {
                    PnPRowView rowView = view[i];
                    if (filterDrawings && !selectedDrawings.Contains(Convert.ToString(rowView[drawingGuidColumn])))
                    {
                        continue;
                    }

                    if (mergeRows && rowsById.TryGetValue(rowView.RowId, out PelberaDataRow merged))
                    {
                        foreach (string column in drawingColumns)
                        {
                            string value = rowView.IsNull(column) ? null : Convert.ToString(rowView[column]);
                            string current = merged.IsNull(column) ? null : (string)merged[column];
                            if (value != null && (current == null || Array.IndexOf(current.Split(new[] { drawingNumberDelimiter }, StringSplitOptions.None), value) < 0))
                            {
                                merged[column] = current == null ? value : current + drawingNumberDelimiter + value;
                            }
                        }

                        continue;
                    }

                    PelberaDataRow row = table.NewRow();
                    row.PlantObjectId = ObjectId(rowView.RowId, placedObjects);
                    foreach (DataColumn column in table.Columns)
                    {
                        row[column] = rowView.IsNull(column.ColumnName) ? DBNull.Value : rowView[column.ColumnName];
                    }

                    table.Rows.Add(row);
                    rowsById[rowView.RowId] = row;
                }
            }
            finally
            {
                table.EndPopulatingTable();
            }

            foreach (DataColumn column in table.Columns)
            {
                column.ReadOnly = ReadOnlyMode;
            }

            return table;
        }

        private PlantObjectId ObjectId(int rowId, bool placedObject)
        {
            if (!placedObject)
            {
                return Database.ACPDatabaseInternal?.RowIdToPlantObjectId(rowId) ?? new PlantObjectId(rowId, PlantObjectType.None);
            }

            PnPRow row = Database.PnPDatabase.GetRow(rowId);
            return new PlantObjectId(rowId, row?.RowGuid.ToString(), PlantObjectType.Placed, row?.Table.Name);
        }
    }
}
