// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutGroupItemCollection : System.Collections.ObjectModel.Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _group;
        public LayoutGroupItemCollection(LayoutControlGroup group) { _group = group; }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BaseLayoutItem item) { base.InsertItem(index, item); item.Parent = _group; _group.Owner?.RequestLayout(); }
        protected override void RemoveItem(int index) { var i = this[index]; base.RemoveItem(index); i.Parent = null; _group.Owner?.RequestLayout(); }
    }
}
