// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>The columns of a band, in their order within it.</summary>
    public class GridBandColumnCollection : List<GridColumn>
    {
        /// <summary>Moves the column to <paramref name="index"/> within the band.</summary>
        public void MoveTo(int index, GridColumn column)
        {
            if (!Remove(column)) return;
            Insert(System.Math.Max(0, System.Math.Min(index, Count)), column);
        }
    }
}
