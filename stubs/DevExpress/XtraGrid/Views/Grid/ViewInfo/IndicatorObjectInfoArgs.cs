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
    public class IndicatorObjectInfoArgs : DevExpress.Utils.Drawing.ObjectInfoArgs
    {
        public int RowHandle { get; set; }
        public bool IsRowIndicator { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object ImageCollection { get; set; }
        public string DisplayText { get; set; }
        public Rectangle Bounds { get; set; }
    }
}
