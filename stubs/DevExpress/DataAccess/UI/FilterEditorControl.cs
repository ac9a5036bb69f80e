// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.DataAccess.UI
{
    /// <summary>The data-access flavour of the filter editor.</summary>
    public class FilterEditorControl : DevExpress.XtraFilterEditor.FilterEditorControl
    {
    }
}
