// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Option settings the view reads.</summary>
    public class GridOptionsHint
    {
        public bool ShowCellHints { get; set; } = true;
        public bool ShowColumnHeaderHints { get; set; } = true;
        public bool ShowFooterHints { get; set; } = true;
        public bool ShowBandHeaderHints { get; set; } = true;
    }
}
