// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>A source of the fields (and parameters) a filter editor offers.</summary>
    public interface IFilteredComponent
    {
        event EventHandler PropertiesChanged;
        event EventHandler RowFilterChanged;
        CriteriaOperator RowCriteria { get; set; }
        bool CanAddParameters { get; }
        IList<IFilterParameter> Parameters { get; }
        IBoundPropertyCollection CreateFilterColumnCollection();
    }
}
