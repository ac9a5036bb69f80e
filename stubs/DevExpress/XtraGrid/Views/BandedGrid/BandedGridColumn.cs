// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>A column that belongs to a band.</summary>
    public class BandedGridColumn : GridColumn
    {
        public GridBand OwnerBand { get; set; }
        public int RowIndex { get; set; }
        public int ColIndex { get; set; }
    }
}
