// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Native.Lines
{
    /// <summary>One editable option: a caption and an editor bound to a property of the options object.</summary>
    public class BaseLine : ILine
    {
        public BaseLine(string caption, Control editor) { Caption = caption; Editor = editor; }
        public string Caption { get; }
        public Control Editor { get; }
    }
}
