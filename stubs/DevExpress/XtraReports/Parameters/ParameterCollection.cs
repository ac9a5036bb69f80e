// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.Parameters
{
    public class ParameterCollection : System.Collections.ObjectModel.Collection<Parameter>
    {
        public void AddRange(Parameter[] parameters) { foreach (var p in parameters) Add(p); }
        public Parameter this[string name] => this.FirstOrDefault(p => p.Name == name);
        public Parameter GetByName(string name) => this[name];
    }
}
