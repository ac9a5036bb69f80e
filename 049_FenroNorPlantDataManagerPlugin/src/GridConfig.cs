/*
 * Snapshots a DevExpress GridView's state so it can be put back later. Save copies the layout into
 * an owned memory stream, along with sorting, filters, focus and the handles of expanded group
 * rows. Restore applies these back in that order on the same grid or a rebuilt one. The snapshot
 * owns its stream, so it has to be disposed once it is no longer needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace FenroNor.PlantDataManagerPlugin
{
    internal class GridConfig : IDisposable
    {
        public List<GridColumnSortInfo> SortInfo { get; set; }
        public string FindFilterText { get; set; }
        public string FilterString { get; set; }
        public int FocusedRowHandle { get; set; }
        public string FocusedColumn { get; set; }
        /// <summary>
        /// Handles of group rows that were expanded; using a set means a group reached from many
        /// child rows is stored only once.
        /// </summary>
        public HashSet<int> ExpandedGroupRows { get; set; } = new HashSet<int>();
        public MemoryStream LayoutStream { get; } = new MemoryStream();

        public static void Restore(GridConfig config, GridView gridView)
        {
            if (config == null) return;
            // An empty stream means no layout was saved, so the grid's current layout is left as
            // it is; otherwise the stream is rewound, because Save leaves it at its end.
            if (config.LayoutStream.Length > 0)
            {
                config.LayoutStream.Position = 0;
                gridView.RestoreLayoutFromStream(config.LayoutStream);
            }

            // Sort changes are batched between BeginSort and EndSort, and the finally block ends
            // the batch even if adding a sort level throws.
            gridView.BeginSort();
            try
            {
                gridView.ClearSorting();
                foreach (GridColumnSortInfo sort in config.SortInfo)
                {
                    // Saved sort columns are matched by field name among the grid's current
                    // columns; columns no longer present are skipped.
                    var column = gridView.Columns.ColumnByFieldName(sort.Column.FieldName);
                    if (column != null)
                    {
                        gridView.SortInfo.Add(new GridColumnSortInfo(column, sort.SortOrder));
                    }
                }
            }
            finally
            {
                gridView.EndSort();
            }
            // Group expansion is applied after sorting has ended, so the saved handles are applied
            // to the re-sorted rows.
            foreach (int expRow in config.ExpandedGroupRows)
            {
                // expand row
                gridView.SetRowExpanded(expRow, true);
            }
            gridView.FindFilterText = config.FindFilterText;
            gridView.ApplyFindFilter(config.FindFilterText);
            gridView.ActiveFilterString = config.FilterString;
            gridView.FocusedRowHandle = config.FocusedRowHandle;
            gridView.FocusedColumn = gridView.Columns.ColumnByFieldName(config.FocusedColumn);
            gridView.ClearSelection();
        }

        public static GridConfig Save(GridView gridView)
        {
            var config = new GridConfig
            {
                SortInfo = new List<GridColumnSortInfo>()
            };
            gridView.SaveLayoutToStream(config.LayoutStream);
            foreach (GridColumnSortInfo sort in gridView.SortInfo)
            {
                config.SortInfo.Add(new GridColumnSortInfo(sort.Column, sort.SortOrder));
            }
            config.FilterString = gridView.ActiveFilterString;
            config.FocusedRowHandle = gridView.FocusedRowHandle;
            config.FocusedColumn = gridView.FocusedColumn?.FieldName;
            config.FindFilterText = gridView.FindFilterText;
            // The parent of each row is checked, and any parent that is an expanded group row is
            // recorded. Example: three rows under one expanded group add that group's handle once.
            for (int i = 0; i < gridView.RowCount; i++)
            {
                int rowHandle = gridView.GetRowHandle(i);
                int parentRowHandle = gridView.GetParentRowHandle(rowHandle);
                if (gridView.IsGroupRow(parentRowHandle) && gridView.GetRowExpanded(parentRowHandle))
                {
                    config.ExpandedGroupRows.Add(parentRowHandle);
                }
            }
            return config;
        }

        public void Dispose()
        {
            LayoutStream?.Dispose();
        }
    }
}
