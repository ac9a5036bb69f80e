// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    /// <summary>A table of controls: a WinForms table layout panel whose columns and rows are the TablePanel columns and rows.</summary>
    public class TablePanel : TableLayoutPanel, ISupportInitialize
    {
        public TablePanel() { Columns = new TablePanelColumnCollection(this); Rows = new TablePanelRowCollection(this); }
        public new TablePanelColumnCollection Columns { get; }
        public new TablePanelRowCollection Rows { get; }
        public bool UseSkinIndents { get; set; }
        internal void SyncStyles()
        {
            ColumnStyles.Clear(); foreach (var c in Columns) ColumnStyles.Add(c.ToColumnStyle()); ColumnCount = Math.Max(1, Columns.Count);
            RowStyles.Clear(); foreach (var r in Rows) RowStyles.Add(r.ToRowStyle()); RowCount = Math.Max(1, Rows.Count);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
