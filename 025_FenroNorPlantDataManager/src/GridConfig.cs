/*
 * Captures and reapplies a DevExpress GridView's layout state: sort columns, expanded group rows,
 * find-panel text, filter string, focused row and focused column. Save copies the view's current
 * state into a new instance. Restore pushes a saved instance back onto a view and does nothing
 * when given null.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections.Generic;

namespace FenroNor.PlantDataManager
{
    class GridConfig
    {
        public static void Restore(GridConfig config, GridView gridView)
        {
            if (config == null)
                return;

            // BeginSort and EndSort batch the sort changes so the view re-sorts once, and the
            // finally block ensures EndSort runs even if adding a sort entry throws.
            gridView.BeginSort();
            try
            {
                gridView.ClearSorting();
                foreach (var info in config.SortInfo)
                {
                    // Columns are matched by field name, so a saved sort entry whose field is
                    // absent from this view is skipped.
                    var column = gridView.Columns.ColumnByFieldName(info.Column.FieldName);
                    if (column != null)
                    {
                        gridView.SortInfo.Add(new GridColumnSortInfo(column, info.SortOrder));
                    }
                }
            }
            finally
            {
                gridView.EndSort();
            }

            // The row handles are reused exactly as Save recorded them, so they reach the same
            // groups only if the data and grouping have not changed.
            foreach (var expandedGroupRow in config.ExpandedGroupRows)
            {
                gridView.SetRowExpanded(expandedGroupRow, true);
            }

            gridView.FindFilterText = config.FindFilterText;
            gridView.ApplyFindFilter(config.FindFilterText);
            gridView.ActiveFilterString = config.FilterString;
            gridView.FocusedRowHandle = config.FocusedRowHandle;
            // A field name not found in the view yields null, which leaves no column focused.
            gridView.FocusedColumn = gridView.Columns.ColumnByFieldName(config.FocusedColumn);
            gridView.ClearSelection();
        }

        public static GridConfig Save(GridView gridView)
        {
            var config = new GridConfig
            {
                SortInfo = new List<GridColumnSortInfo>()
            };
            foreach (GridColumnSortInfo item in gridView.SortInfo)
            {
                config.SortInfo.Add(new GridColumnSortInfo(item.Column, item.SortOrder));
            }
            config.FilterString = gridView.ActiveFilterString;
            config.FocusedRowHandle = gridView.FocusedRowHandle;
            config.FocusedColumn = gridView.FocusedColumn?.FieldName;
            config.FindFilterText = gridView.FindFilterText;
            // Walks each visible row and records its parent when that parent is an expanded group
            // row; the HashSet collapses the repeats that sibling rows produce.
            for (var i = 0; i < gridView.RowCount; i++)
            {
                var rowHandle = gridView.GetRowHandle(i);
                var parentRowHandle = gridView.GetParentRowHandle(rowHandle);
                if (gridView.IsGroupRow(parentRowHandle) && gridView.GetRowExpanded(parentRowHandle))
                {
                    config.ExpandedGroupRows.Add(parentRowHandle);
                }
            }
            return config;
        }

        public List<GridColumnSortInfo> SortInfo { get; set; }
        /// <summary>
        /// Initialized here because Save adds to it without creating it, whereas SortInfo stays
        /// null until it is assigned.
        /// </summary>
        public HashSet<int> ExpandedGroupRows { get; set; } = new HashSet<int>();
        public string FindFilterText { get; set; }
        public string FilterString { get; set; }
        public int FocusedRowHandle { get; set; }
        public string FocusedColumn { get; set; }
    }
}
