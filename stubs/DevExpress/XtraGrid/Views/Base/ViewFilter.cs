// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ViewFilter
    {
        private readonly ColumnView _view;
        public ViewFilter(ColumnView view) { _view = view; }
        public CriteriaOperator Criteria => _view.ActiveFilterCriteria;
        public string FilterString => _view.ActiveFilterString;
        public void Clear() => _view.ClearColumnsFilter();
        public int Count => string.IsNullOrEmpty(_view.ActiveFilterString) ? 0 : 1;
    }
}
