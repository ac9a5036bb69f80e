// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class XRControlCollection : System.Collections.ObjectModel.Collection<XRControl>
    {
        private readonly XRControl _owner;
        public XRControlCollection(XRControl owner) { _owner = owner; }
        public void AddRange(XRControl[] controls) { foreach (var c in controls) Add(c); }
        public XRControl this[string name] => this.FirstOrDefault(c => c.Name == name);
        protected override void InsertItem(int index, XRControl item) { base.InsertItem(index, item); item.Parent = _owner; }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); }
    }
}
