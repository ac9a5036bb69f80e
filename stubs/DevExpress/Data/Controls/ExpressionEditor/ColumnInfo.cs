// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Controls.ExpressionEditor
{
    /// <summary>A column the expression editor offers.</summary>
    public class ColumnInfo
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        public string Description { get; set; }
        public override string ToString() => Name;
    }
}
