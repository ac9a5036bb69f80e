/*
 * Resizes a grid control to fit its content, capped by the available client area. It best-fits the
 * columns, then adds up the indicator width and each visible column's width, plus the vertical
 * scrollbar when shown. Height comes from the view info's real view height, plus the horizontal
 * scrollbar when shown. Both sizes are clamped between the control's MinimumSize and the space
 * left from its Location to the client edge, and LayoutChanged is called last so the view redraws
 * at the new size.
 */
using System;
using System.Drawing;
using log4net;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace FenroNor.DevExpressUtils
{
    public static class GridUtils
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public static void UpdateGridSize(Size clientSize, GridControl gridControl)
        {
            // Assumes MainView is a GridView; with any other view type the as-cast yields null and
            // the next call throws.
            var gridView = gridControl.MainView as GridView;

            gridView.BestFitColumns(false);

            var gridViewInfo = gridView.GetViewInfo() as GridViewInfo;
            // Reads the view's non-public scrollInfo field by reflection to learn scrollbar
            // visibility and size.
            var scrollInfo = typeof(GridView).GetField("scrollInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gridView) as DevExpress.XtraGrid.Scrolling.ScrollInfo;
            int newWidth = gridViewInfo.ViewRects.IndicatorWidth;
            foreach (GridColumn gc in gridView.VisibleColumns)
            {
                if (gridViewInfo.GetColumnLeftCoord(gc) < gridViewInfo.ViewRects.ColumnPanelWidth) //We're scrolled to the right of it
                gridView.LeftCoord = newWidth;
               
                int colWidth = 0;

                // When the column's entry in ColumnsInfo cannot be read, the column's Width
                // property is used instead.
                try
                {
                    colWidth = gridViewInfo.ColumnsInfo[gc].Bounds.Width; 
                }
                catch (Exception)
                {
                    colWidth = gc.Width; // Simplified width calulation
                }

                newWidth += colWidth;
            }
  
            if (scrollInfo.VScrollVisible)
                newWidth += scrollInfo.VScrollSize;

            int width = clientSize.Width;
            int height = clientSize.Height;

            int newHeight = gridViewInfo.CalcRealViewHeight(new Rectangle(0, 0, width, height), true);
            if (scrollInfo.HScrollVisible) 
                newHeight += scrollInfo.HScrollSize;
            
            // Worked example: client width 800, Location.X 20, summed width 900, MinimumSize.Width
            // 100 gives Max(100, 900) = 900, then Min(780, 900) = 780. The upper bound wins when
            // the two conflict, because it is applied last.
            newWidth = Math.Max(gridControl.MinimumSize.Width, newWidth);
            newWidth = Math.Min(width - gridControl.Location.X, newWidth);
            newHeight = Math.Max(gridControl.MinimumSize.Height, newHeight);
            newHeight = Math.Min(height - gridControl.Location.Y, newHeight);
            
            gridControl.Size = new Size(newWidth, newHeight);
            gridView.LayoutChanged();
        }
    }
}
