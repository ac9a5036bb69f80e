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
    public class BarItems : System.Collections.ObjectModel.Collection<BarItem>
    {
        private readonly BarManager _owner;
        public BarItems(BarManager owner) { _owner = owner; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);
        public BarItem FindById(int id) => this.FirstOrDefault(i => i.Id == id);
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); item.Manager = _owner; }
    }
}
