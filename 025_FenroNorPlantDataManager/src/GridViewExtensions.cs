using System;
using System.Collections.Generic;
using System.Data;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace FenroNor.PlantDataManager
{
    internal static class GridViewExtensions
    {
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Substitutes the filter of a grid view with an equivalent in which comparisons
        /// of string columns are made numeric-aware. The filter is only replaced if the
        /// substitution changed it.
        /// </summary>
        /// <param name="gridView">Grid view being processed.</param>
        /// <param name="e">Event arguments describing the filter pending substitution.</param>
        public static void SubstituteNumericAwareFilter(this ColumnView gridView, SubstituteFilterEventArgs e)
        {
            // Any failure is logged as a warning and leaves e.Filter unchanged, so the view keeps
            // the filter it already had.
            try
            {
                if (e.Filter == null)
                    return;

                // Without a resolvable DataTable there is no column type information, and the
                // filter is left as it is.
                var table = ResolveDataTable(gridView.GridControl?.DataSource);
                if (table == null)
                    return;

                string originalFilter = e.Filter.ToString();
                string updatedFilter = FilterUtils.MakeStringColumnComparisonsNumericAware(originalFilter, table);

                // An ordinal comparison avoids reparsing and reassigning a filter that the
                // substitution did not change.
                if (string.Equals(updatedFilter, originalFilter, StringComparison.Ordinal) == false)
                    e.Filter = CriteriaOperator.Parse(updatedFilter);
            }
            catch (Exception exc)
            {
                Log.Warn($"Numeric-aware filter substitution failed for <{e.Filter}>", exc);
            }
        }

        /// <summary>
        /// Wrapper function that checks if the item associated with the focused cell in a GridView 
        /// exists, so no exceptions are thrown.
        /// </summary>
        /// <param name="gridView">The GridView whose focused cell is checked.</param>
        /// <returns>True if the there is a valid rowhandle and a visible focused column, false otherwise.</returns>
        public static bool IsValidFocusedCell(this DevExpress.XtraGrid.Views.Grid.GridView gridView)
        {
            return gridView.IsValidRowHandle(gridView.FocusedRowHandle) &&
                   gridView.FocusedColumn != null;
        }

        /// <summary>
        /// Get the coordinates of the first selected cell in the GridView.
        /// </summary>
        /// <param name="gridView">The gridView whose selected cells are examined.</param>
        /// <param name="rowIndex">The row coordinate of the first cell.</param>
        /// <param name="columnIndex">The column coordinate of the first cell.</param>
        public static void GetFirstSelectedCellIndexes(this GridView gridView, out int rowIndex, out int columnIndex)
        {
            // Both indexes stay at -1 when no cell is selected.
            rowIndex = -1;
            columnIndex = -1;

            GridCell[] cells = gridView.GetSelectedCells();
            foreach (GridCell cell in cells)
            {
                // The first cell seeds the result. Later cells replace it if they have a smaller
                // row handle, or the same handle and a smaller visible index. For example, cells
                // at (3,1), (2,4) and (2,0) yield row 2, column 0.
                if (rowIndex == -1 && columnIndex == -1)
                {
                    rowIndex = cell.RowHandle;
                    columnIndex = cell.Column.VisibleIndex;
                }
                else
                {
                    if (cell.RowHandle < rowIndex)
                    {
                        rowIndex = cell.RowHandle;
                        columnIndex = cell.Column.VisibleIndex;
                    }
                    else if (cell.RowHandle == rowIndex && columnIndex > cell.Column.VisibleIndex)
                    {
                        rowIndex = cell.RowHandle;
                        columnIndex = cell.Column.VisibleIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Search and return the column index currently being displayed
        /// given the index of the displayed column in the view
        /// </summary>
        /// <param name="gridView">The gridView whose displayed columns are being examined.</param>
        /// <param name="displayIndex">Index of displayed column</param>
        /// <returns>Index of currently displayed column</returns>
        public static int GetAbsoluteColumnIndexFromDisplayIndex(this GridView gridView, int displayIndex)
        {
            //Search the actual column index from the displayed index
            foreach (GridColumn column in gridView.VisibleColumns)
            {
                // The displayed position is matched against VisibleIndex. -1 means no visible
                // column has that position.
                if (column.VisibleIndex == displayIndex)
                {
                    return column.AbsoluteIndex;
                }
            }

            // Not found
            return -1;
        }

        /// <summary>
        /// Returns the contained PelberaDataRow corresponding to the row in a GridView's rowHandle,
        /// returns null if there is no such row.
        /// </summary>
        /// <param name="gridView">The gridView whose row we're examining.</param>
        /// <param name="rowHandle">The row identifier of the row.</param>
        /// <returns>The PelberaDataRow contained in the row, or null.</returns>
        public static PelberaDataRow GetAqaDataRow(this DevExpress.XtraGrid.Views.Grid.GridView gridView, int rowHandle)
        {
            // Returns null for group rows, invalid handles, or rows that are not PelberaRowView.
            if (gridView.GetRow(rowHandle) is PelberaRowView rowView)
                return rowView.Row;

            return null;
        }

        /// <summary>
        /// Get the list of the PlantObjectIds from the selected rows in a GridView.
        /// </summary>
        /// <param name="gridView">The gridView whose selected rows are examined.</param>
        /// <returns>List of the PlantObjectIds.</returns>
        public static List<PlantObjectId> GetSelectedObjectIds(this GridView gridView)
        {
            // A HashSet removes duplicates when several selected rows carry the same object ID.
            // The order of the returned list is not tied to the row order.
            var objectIds = new HashSet<PlantObjectId>();
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                var row = gridView.GetAqaDataRow(rowHandle);
                if (row != null)
                {
                    objectIds.Add(row.PlantObjectId);
                }
            }

            return new List<PlantObjectId>(objectIds);
        }

        /// <summary>
        /// Returns whether the given column is a tag column.
        /// </summary>
        /// <param name="gridView">The gridView whose columns are examined.</param>
        /// <param name="column">The gridColumn whose GridField is examined.</param>
        /// <returns>True if the column is a tag column, false otherwise.</returns>
        public static bool IsTagColumn(this GridView gridView, GridColumn column)
        {
            // Returns false for a null column or for a column whose Tag is not an PelberaDataColumn.
            return column != null && column.Tag is PelberaDataColumn aqaColumn && aqaColumn.IsTagColumn;
        }

        /// <summary>
        /// Returns true if more than 1 row is selected.
        /// </summary>
        /// <param name="gridView">The gridView whose selected rows are examined.</param>
        /// <returns>True if more than one row is selected, false otherwise.</returns>
        public static bool IsMultipleRowSelection(this GridView gridView)
        {
            return gridView.SelectedRowsCount > 1;
        }

        /// <summary>
        /// Parses the text from the clipboard into cell values.
        /// </summary>
        /// <param name="gridView">The grid view the cell values are being parsed for.</param>
        /// <param name="text">Rows are seperated by a carriage return and line feed (\r\n) and cells are seperated
        /// by tabs (\t).</param>
        /// <returns>The cell values from the clipboard text given.</returns>
        public static List<List<string>> ClipboardTextToCellValues(this GridView gridView, string text)
        {
            var cellsValues = new List<List<string>>();

            // Null text yields an empty list. An empty string yields one row holding one empty
            // cell.
            if (text == null)
                return cellsValues;

            // Text with neither a CRLF nor a tab is treated as one cell, even if it contains a
            // bare line feed.
            if (text.Contains("\r\n") || text.Contains("\t"))
            {
                // Only one trailing CRLF is removed. For example, "a\tb\r\nc\r\n" becomes [[a, b],
                // [c]], while text ending in two CRLFs keeps one empty row.
                if (text.EndsWith("\r\n"))
                {
                    // remove empty row ...
                    text = text.Remove(text.Length - 2);
                }

                foreach (var row in text.Split(new [] {"\r\n"}, StringSplitOptions.None))
                {
                    var cells = row.Split('\t');
                    var colValues = new List<string>();
                    foreach (var cell in cells)
                    {
                        colValues.Add(cell);
                    }

                    cellsValues.Add(colValues);
                }
            }
            else
            {
                cellsValues.Add(new List<string> {text});
            }

            return cellsValues;
        }

        /// <summary>
        /// For each block of pasted values within the selection, gets the starting cell.
        /// The row data is then pasted starting from the current cell.
        /// </summary>
        /// <param name="gridView">The grid view the cell values are being pasted to.</param>
        /// <param name="rowsToPaste">The number of rows from our clipboard.</param>
        /// <param name="columnsToPaste">The number of columns from our clipboard.</param>
        /// <returns>The starting cell for each row of pasted data.</returns>
        public static List<Tuple<int, GridColumn>> GetStartingCellsForPaste(this GridView gridView, int rowsToPaste,
            int columnsToPaste)
        {
            var startingCellForPasteRows = new List<Tuple<int, GridColumn>>();
            var selectedRows = gridView.GetSelectedRows();

            // An empty selection produces no starting cells, so nothing is pasted.
            if (selectedRows == null || selectedRows.Length == 0)
                return startingCellForPasteRows;

            // we consider the selection as a rectangle but it's not mandatory
            // strategy :
            // get all columns for one row
            // get the columns and determine starting paste cell

            int row = 0;
            // The selection is tiled by the clipboard block size. For example, selected rows 0 to
            // 5 with rowsToPaste 2 start blocks at rows 0, 2 and 4. Selected columns 0 to 3 with
            // columnsToPaste 2 start blocks at columns 0 and 2. Both sizes must be at least 1, and
            // selected row handles are expected in ascending order.
            while (row < selectedRows.Length)
            {
                var rowHandle = selectedRows[row];
                var cells = gridView.GetSelectedCells(rowHandle);

                int i = 0;
                while (i < cells.Length)
                {
                    var visibleIndex = cells[i].VisibleIndex;
                    startingCellForPasteRows.Add(new Tuple<int, GridColumn>(rowHandle, cells[i]));

                    // Cells whose visible index falls inside the current block's width are
                    // skipped. The next remaining cell starts a new block.
                    int nextVisibleIndex = visibleIndex + columnsToPaste;
                    while (i < cells.Length && cells[i].VisibleIndex < nextVisibleIndex)
                    {
                        i++;
                    }
                }

                // Row handles are compared numerically, so a gap in the selection starts a new
                // block at the next selected row.
                int nextRow = rowHandle + rowsToPaste;
                while (row < selectedRows.Length && selectedRows[row] < nextRow)
                {
                    row++;
                }
            }

            return startingCellForPasteRows;
        }

        /// <summary>
        /// Seperates the selected cell ranges into unique columns with a list of their unique values.
        /// </summary>
        /// <param name="gridView">The gridView whose selected cells are examined.</param>
        public static List<Tuple<GridColumn, List<object>>> GroupSelectedCellsByColumnsAndValues(
            this GridView gridView)
        {
            var columnsAndValues = new List<Tuple<GridColumn, List<object>>>();

            foreach (var cell in gridView.GetSelectedCells())
            {
                var gridColumn = cell.Column;
                var cellValue = gridView.GetRowCellValue(cell.RowHandle, gridColumn);
                var hasColumn = false;
                foreach (var columnWithValues in columnsAndValues)
                {
                    // Columns are matched by FieldName. Values are deduplicated with Equals, so
                    // boxed values of the same type and value count once.
                    if (columnWithValues.Item1.FieldName == gridColumn.FieldName)
                    {
                        if (!columnWithValues.Item2.Contains(cellValue))
                        {
                            columnWithValues.Item2.Add(cellValue);
                        }

                        hasColumn = true;
                        break;
                    }
                }

                if (hasColumn == false)
                {
                    columnsAndValues.Add(new Tuple<GridColumn, List<object>>(gridColumn, new List<object> {cellValue}));
                }
            }

            return columnsAndValues;
        }

        /// <summary>
        /// Creates a filter from the values of the selected cells, grouped by column.
        /// </summary>
        /// <param name="gridView">The gridView whose selected cells are examined.</param>
        /// <param name="filterBySelection">True to filter by the selection, false to filter it out.</param>
        public static string CreateSelectedObjectsFilter(this GridView gridView, bool filterBySelection)
        {
            var columnsAndValues = GroupSelectedCellsByColumnsAndValues(gridView);
            // When filtering by the selection, values within a column are ORed and the columns are
            // ANDed. When filtering it out, the negated values are ANDed and the columns ORed. For
            // example, selecting A=1, A=2 and B=x gives (A=1 OR A=2) AND B=x; excluding it gives
            // (A<>1 AND A<>2) OR B<>x.
            string rowOperator = filterBySelection ? "OR" : "AND";
            string columnOperator = filterBySelection ? "AND" : "OR";
            // An empty selection returns an empty string.
            string filter = string.Empty;
            if (columnsAndValues.Count > 0)
            {
                foreach (var columnWithValues in columnsAndValues)
                {
                    string columnFilter = string.Empty;
                    foreach (var value in columnWithValues.Item2)
                    {
                        var filterWithColumnValue = FilterUtils.CreateFilterFromValueForDevExpress(
                                columnWithValues.Item1.ColumnType, columnWithValues.Item1.FieldName, value,
                                filterBySelection);
                        columnFilter = FilterUtils.CombineFilters(columnFilter, filterWithColumnValue, rowOperator);
                    }

                    filter = FilterUtils.CombineFilters(filter, columnFilter, columnOperator);
                }
            }

            return filter;
        }

        private static DataTable ResolveDataTable(object dataSource)
        {
            // A BindingSource is unwrapped first so that the list it exposes is tested by the
            // checks below.
            if (dataSource is System.Windows.Forms.BindingSource bindingSource)
                dataSource = bindingSource.List;

            // PelberaDataView is tested before DataView so that its own Table is used.
            if (dataSource is PelberaDataView aqaView)
                return aqaView.Table;

            if (dataSource is DataView dataView)
                return dataView.Table;

            // Any other data source type yields null.
            return dataSource as DataTable;
        }
    }
}
