// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class Bars : System.Collections.ObjectModel.Collection<Bar>
    {
        private readonly BarManager _owner;
        public Bars(BarManager owner) { _owner = owner; }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
        public Bar Add(string name) { var b = new Bar { BarName = name, Text = name }; Add(b); return b; }
        protected override void InsertItem(int index, Bar item) { base.InsertItem(index, item); item.Manager = _owner; _owner.OnBarsChanged(); }
    }
}
