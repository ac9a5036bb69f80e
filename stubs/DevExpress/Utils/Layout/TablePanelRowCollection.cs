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
    public class TablePanelRowCollection : System.Collections.ObjectModel.Collection<TablePanelRow>
    {
        private readonly TablePanel _owner;
        public TablePanelRowCollection(TablePanel owner) { _owner = owner; }
        public void AddRange(TablePanelRow[] rows) { foreach (var r in rows) Add(r); }
        protected override void InsertItem(int index, TablePanelRow item) { base.InsertItem(index, item); _owner.SyncStyles(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.SyncStyles(); }
    }
}
