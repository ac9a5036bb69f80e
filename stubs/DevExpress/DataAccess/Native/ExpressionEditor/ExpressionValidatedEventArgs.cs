// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.DataAccess.Native.ExpressionEditor
{
    public class ExpressionValidatedEventArgs : EventArgs
    {
        public ExpressionValidatedEventArgs(string expression, IList<string> errors) { Expression = expression; Errors = errors; }
        public string Expression { get; }
        public IList<string> Errors { get; }
        public bool IsValid => Errors.Count == 0;
    }
}
