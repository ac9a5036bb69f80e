// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>A displayed data row with its cells.</summary>
    public class GridDataRowInfo : GridRowInfo
    {
        public GridDataRowInfo(int rowHandle, Rectangle bounds) : base(rowHandle, bounds) { }
        public GridCellInfoCollection Cells { get; } = new GridCellInfoCollection();
    }
}
