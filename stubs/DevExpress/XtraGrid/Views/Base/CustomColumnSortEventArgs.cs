// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, ColumnSortOrder sortOrder, int listSourceRowIndex1, int listSourceRowIndex2)
        { Column = column; Value1 = value1; Value2 = value2; SortOrder = sortOrder; ListSourceRowIndex1 = listSourceRowIndex1; ListSourceRowIndex2 = listSourceRowIndex2; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        /// <summary>
        /// The constructor leaves RowObject1 and RowObject2 null, and only code in this stub
        /// assembly can set them; DevExpress supplies the compared rows' objects.
        /// </summary>
        public object RowObject1 { get; internal set; }
        public object RowObject2 { get; internal set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
}
