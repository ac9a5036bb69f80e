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
    /// <summary>The items of a checked list box; adding a CheckedListBoxItem takes its check state.</summary>
    public class CheckedListBoxItemCollection : IEnumerable
    {
        private readonly CheckedListBoxControl _owner;
        public CheckedListBoxItemCollection(CheckedListBoxControl owner) { _owner = owner; }
        public int Count => _owner.BaseItems.Count;
        /// <summary>
        /// A plain value added to the list comes back as a fresh, unchecked CheckedListBoxItem on
        /// each read, so checking that item changes nothing in the list; DevExpress keeps one
        /// CheckedListBoxItem per entry.
        /// </summary>
        public CheckedListBoxItem this[int index] => _owner.BaseItems[index] as CheckedListBoxItem ?? new CheckedListBoxItem(_owner.BaseItems[index]);
        public int Add(object item)
        {
            int i = _owner.BaseItems.Add(item);
            if (item is CheckedListBoxItem c)
            {
                _owner.SetItemCheckState(i, c.CheckState);
                c.CheckStateChanged += (s, e) => { int at = _owner.BaseItems.IndexOf(c); if (at >= 0 && _owner.GetItemCheckState(at) != c.CheckState) _owner.SetItemCheckState(at, c.CheckState); };
            }
            return i;
        }
        public int Add(object value, bool isChecked) => Add(new CheckedListBoxItem(value, isChecked));
        public int Add(object value, string description) => Add(new CheckedListBoxItem(value, description));
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        public void AddRange(CheckedListBoxItem[] items) { foreach (var i in items) Add(i); }
        public void Clear() => _owner.BaseItems.Clear();
        public void Remove(object item) => _owner.BaseItems.Remove(item);
        public void RemoveAt(int index) => _owner.BaseItems.RemoveAt(index);
        public int IndexOf(object item) => _owner.BaseItems.IndexOf(item);
        public bool Contains(object item) => _owner.BaseItems.Contains(item);
        public void BeginUpdate() => _owner.BeginUpdate();
        public void EndUpdate() => _owner.EndUpdate();
        public List<object> GetCheckedValues() { var l = new List<object>(); for (int i = 0; i < Count; i++) if (_owner.GetItemChecked(i)) l.Add(_owner.GetItemValue(i)); return l; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
    }
}
