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
    /// <summary>What the expression editor offers: columns, functions, operators and constants.</summary>
    public class ExpressionEditorContext
    {
        public static bool UseRichDocumentation { get; set; } = true;
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();
        public List<FunctionInfo> Functions { get; } = new List<FunctionInfo>();
        public List<FunctionInfo> Operators { get; } = new List<FunctionInfo>();
        public List<FunctionInfo> Constants { get; } = new List<FunctionInfo>();
        public ExpressionEditorOptionsBehavior OptionsBehavior { get; } = new ExpressionEditorOptionsBehavior();
    }
}
