// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data
{
    /// <summary>A column as the expression editor sees it.</summary>
    public interface IDataColumnInfo
    {
        string Caption { get; }
        List<IDataColumnInfo> Columns { get; }
        DataControllerBase Controller { get; }
        string FieldName { get; }
        Type FieldType { get; }
        string Name { get; }
        string UnboundExpression { get; }
    }
}
