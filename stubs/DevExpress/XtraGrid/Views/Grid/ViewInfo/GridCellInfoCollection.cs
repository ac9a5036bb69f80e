// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfoCollection : System.Collections.ObjectModel.Collection<GridCellInfo>
    {
        public GridCellInfo this[GridColumn column] => this.FirstOrDefault(c => c.Column == column);
    }
}
