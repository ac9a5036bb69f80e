// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Filtering
{
    public class FilterColumnCollection : System.Collections.ObjectModel.Collection<FilterColumn>, IBoundPropertyCollection
    {
        public void AddRange(FilterColumn[] columns) { foreach (var c in columns) Add(c); }
        public FilterColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}
