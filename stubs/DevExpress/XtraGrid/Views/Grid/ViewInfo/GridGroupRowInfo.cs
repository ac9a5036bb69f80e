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
    /// <summary>A group row: the value it groups by and its expand button. (The grid here shows no group rows, so none is ever made by the control.)</summary>
    public class GridGroupRowInfo : GridRowInfo
    {
        public GridGroupRowInfo(int rowHandle, Rectangle bounds) : base(rowHandle, bounds) { }
        public object EditValue { get; set; }
        public string GroupText { get; set; }
        public Rectangle ButtonBounds { get; set; }
        public bool IsExpanded { get; set; }
    }
}
