// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Items of a combo box; the owner edit mirrors them into its WinForms combo box.</summary>
    public class ComboBoxItemCollection : CollectionBase, IEnumerable<object>
    {
        IEnumerator<object> IEnumerable<object>.GetEnumerator() { foreach (var item in List) yield return item; }
        private int _updates;
        public event CollectionChangeEventHandler CollectionChanged;
        public object this[int index] { get => List[index]; set => List[index] = value; }
        public int Add(object item) => List.Add(item);
        public void AddRange(object[] items) { BeginUpdate(); try { foreach (var i in items) List.Add(i); } finally { EndUpdate(); } }
        public void AddRange(ICollection items) { BeginUpdate(); try { foreach (var i in items) List.Add(i); } finally { EndUpdate(); } }
        public void Insert(int index, object item) => List.Insert(index, item);
        public void Remove(object item) => List.Remove(item);
        public bool Contains(object item) => List.Contains(item);
        public int IndexOf(object item) => List.IndexOf(item);
        public void BeginUpdate() => _updates++;
        public void EndUpdate() { if (--_updates <= 0) { _updates = 0; Fire(CollectionChangeAction.Refresh, null); } }
        public void Assign(ComboBoxItemCollection other) { BeginUpdate(); try { Clear(); foreach (var i in other) List.Add(i); } finally { EndUpdate(); } }
        protected override void OnInsertComplete(int index, object value) { base.OnInsertComplete(index, value); Fire(CollectionChangeAction.Add, value); }
        protected override void OnRemoveComplete(int index, object value) { base.OnRemoveComplete(index, value); Fire(CollectionChangeAction.Remove, value); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { base.OnSetComplete(index, oldValue, newValue); Fire(CollectionChangeAction.Refresh, newValue); }
        protected override void OnClearComplete() { base.OnClearComplete(); Fire(CollectionChangeAction.Refresh, null); }
        private void Fire(CollectionChangeAction a, object e) { if (_updates == 0) CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(a, e)); }
    }
}
