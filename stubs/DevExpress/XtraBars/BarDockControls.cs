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
    public class BarDockControls : System.Collections.ObjectModel.Collection<BarDockControl>
    {
        private readonly BarManager _owner;
        public BarDockControls(BarManager owner) { _owner = owner; }
        public void AddRange(BarDockControl[] controls) { foreach (var c in controls) Add(c); }
        protected override void InsertItem(int index, BarDockControl item) { base.InsertItem(index, item); if (item.Manager != _owner) item.Manager = _owner; }
    }
}
