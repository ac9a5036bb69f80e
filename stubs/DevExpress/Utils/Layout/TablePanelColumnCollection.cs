// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    public class TablePanelColumnCollection : System.Collections.ObjectModel.Collection<TablePanelColumn>
    {
        private readonly TablePanel _owner;
        public TablePanelColumnCollection(TablePanel owner) { _owner = owner; }
        public void AddRange(TablePanelColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, TablePanelColumn item) { base.InsertItem(index, item); _owner.SyncStyles(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.SyncStyles(); }
    }
}
