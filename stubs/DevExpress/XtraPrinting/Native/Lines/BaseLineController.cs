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
    /// <summary>Makes the editing line of one option.</summary>
    public class BaseLineController
    {
        private readonly System.ComponentModel.PropertyDescriptor _property;
        private readonly object _options;
        public BaseLineController(System.ComponentModel.PropertyDescriptor property, object options) { _property = property; _options = options; }
        public virtual ILine CreateLine(LineFactory factory) => _property == null ? (ILine)new BaseLine("", new Label { Height = 2, BorderStyle = BorderStyle.Fixed3D }) : factory.CreateLine(_property, _options);
        public static ILine[] GetLines(BaseLineController[] controllers, LineFactory factory) => controllers.Select(c => c.CreateLine(factory)).ToArray();
    }
}
