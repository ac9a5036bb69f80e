// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption, int width) { FieldName = fieldName; Caption = caption; Width = width; }
        public LookUpColumnInfo(string fieldName, int width) { FieldName = fieldName; Width = width; }
        public LookUpColumnInfo(string fieldName, int width, string caption) { FieldName = fieldName; Width = width; Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption, int width, DevExpress.Utils.FormatType formatType = DevExpress.Utils.FormatType.None, string formatString = "", bool visible = true, DevExpress.Utils.HorzAlignment alignment = DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder sortOrder = DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean allowSort = DevExpress.Utils.DefaultBoolean.Default)
        {
            FieldName = fieldName; Caption = caption; Width = width; FormatType = formatType; FormatString = formatString;
            Visible = visible; Alignment = alignment; SortOrder = sortOrder; AllowSort = allowSort;
        }
        public string FieldName { get; set; }
        public DevExpress.Utils.HorzAlignment Alignment { get; set; }
        public DevExpress.Utils.DefaultBoolean AllowSort { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
        public DevExpress.Utils.FormatType FormatType { get; set; }
        public string FormatString { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
    }
}
