// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnEditForm
    {
        public DefaultBoolean Visible { get; set; }
        public int RowSpan { get; set; } = 1;
        public int ColumnSpan { get; set; } = 1;
        public bool StartNewRow { get; set; }
        public string Caption { get; set; }
        public bool UseEditorColRowSpan { get; set; } = true;
    }
}
