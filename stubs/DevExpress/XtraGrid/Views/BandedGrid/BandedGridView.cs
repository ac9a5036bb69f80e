// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>A grid view whose columns sit under bands; shown here as a plain grid view (the bands only group the columns).</summary>
    public class BandedGridView : GridView
    {
        public BandedGridView() { }
        public BandedGridView(DevExpress.XtraGrid.GridControl grid) : base(grid) { }
        protected override GridColumnCollection CreateColumnCollection() => new BandedGridColumnCollection(this);
        protected override GridColumn CreateColumn() => new BandedGridColumn();
        public new BandedGridColumnCollection Columns => (BandedGridColumnCollection)base.Columns;
        public GridBandCollection Bands { get; } = new GridBandCollection();
    }
}
