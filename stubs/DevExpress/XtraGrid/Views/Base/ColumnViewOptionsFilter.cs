// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Option settings the view reads.</summary>
    public class ColumnViewOptionsFilter
    {
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool ShowAllTableValuesInFilterPopup { get; set; }
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public DevExpress.XtraEditors.FilterEditorViewMode DefaultFilterEditorView { get; set; }
        public bool ShowAllValuesInFilterPopup { get; set; }
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; }
        public bool UseNewCustomFilterDialog { get; set; }
        public int ColumnFilterPopupMaxRecordsCount { get; set; }
    }
}
