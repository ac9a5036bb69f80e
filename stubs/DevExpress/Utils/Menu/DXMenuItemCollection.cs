// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItemCollection : System.Collections.ObjectModel.Collection<DXMenuItem>
    {
        public void AddRange(DXMenuItem[] items) { foreach (var i in items) Add(i); }
        public DXMenuItem this[string caption] => this.FirstOrDefault(i => i.Caption == caption);
    }
}
