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
    /// <summary>
    /// Re-types lookups and adders to BandedGridColumn; a found column of another type comes back
    /// as null.
    /// </summary>
    public class BandedGridColumnCollection : GridColumnCollection
    {
        public BandedGridColumnCollection(BandedGridView view) : base(view) { }
        public new BandedGridColumn this[string fieldName] => base[fieldName] as BandedGridColumn;
        public new BandedGridColumn ColumnByFieldName(string fieldName) => base.ColumnByFieldName(fieldName) as BandedGridColumn;
        public new BandedGridColumn ColumnByName(string name) => base.ColumnByName(name) as BandedGridColumn;
        public new BandedGridColumn AddField(string fieldName) { var c = new BandedGridColumn { FieldName = fieldName }; Add(c); return c; }
        public new BandedGridColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
    }
}
