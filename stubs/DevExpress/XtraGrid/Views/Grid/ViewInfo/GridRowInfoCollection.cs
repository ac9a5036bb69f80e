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
    /// <summary>The rows on screen, by handle.</summary>
    public class GridRowInfoCollection : System.Collections.ObjectModel.Collection<GridRowInfo>
    {
        public GridRowInfo GetInfoByHandle(int rowHandle) => this.FirstOrDefault(r => r.RowHandle == rowHandle);
        public GridRowInfo FindRow(int rowHandle) => GetInfoByHandle(rowHandle);
    }
}
