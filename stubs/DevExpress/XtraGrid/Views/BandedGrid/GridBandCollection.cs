// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class GridBandCollection : System.Collections.ObjectModel.Collection<GridBand>
    {
        public void AddRange(GridBand[] bands) { foreach (var b in bands) Add(b); }
        public GridBand AddBand(string caption) { var b = new GridBand { Caption = caption }; Add(b); return b; }
    }
}
