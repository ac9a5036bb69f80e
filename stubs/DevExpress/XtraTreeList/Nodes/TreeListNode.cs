// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list: a WinForms tree node holding one value per column.</summary>
    public class TreeListNode : TreeNode
    {
        /// <summary>Sorts the node's children by their values in the column, in the order (with <paramref name="recursive"/>, every level below too).</summary>
        public void Sort(DevExpress.XtraTreeList.Columns.TreeListColumn column, System.Windows.Forms.SortOrder sortOrder, bool recursive)
        {
            if (column == null || sortOrder == System.Windows.Forms.SortOrder.None || Nodes.Count == 0) return;
            object Key(TreeListNode n) { object v = n.GetValue(column); return v is System.IComparable ? v : v?.ToString(); }
            var comparer = System.Collections.Generic.Comparer<TreeListNode>.Create((a, b) =>
            {
                int r = System.Collections.Comparer.Default.Compare(Key(a), Key(b));
                return sortOrder == System.Windows.Forms.SortOrder.Descending ? -r : r;
            });
            TreeList?.Sort(Nodes[0], comparer, recursive);
        }

        /// <summary>The next node shown in the tree (expanded levels included), or null.</summary>
        public new TreeListNode NextVisibleNode => base.NextVisibleNode as TreeListNode;
        private static int _nextId;
        private readonly Dictionary<object, object> _values = new Dictionary<object, object>();
        private bool _visible = true;

        /// <summary>
        /// Ids come from one static counter shared by every TreeListNode created in the process, so
        /// the first node made gets 0, the next 1, and so on, whichever tree list each node later
        /// joins; DevExpress instead gives a node an Id that is unique within its own tree list.
        /// </summary>
        public TreeListNode() { Id = System.Threading.Interlocked.Increment(ref _nextId) - 1; Nodes = new TreeListNodes(this); }

        public int Id { get; internal set; }
        public new TreeListNodes Nodes { get; }
        public TreeList TreeList => TreeView as TreeList ?? OwnerTreeList;
        internal TreeList OwnerTreeList { get; set; }
        public TreeListNode ParentNode => Parent as TreeListNode;
        public TreeListNode RootNode { get { var n = this; while (n.ParentNode != null) n = n.ParentNode; return n; } }
        public new TreeListNode FirstNode => Nodes.FirstNode;
        public new TreeListNode LastNode => Nodes.LastNode;
        public new TreeListNode NextNode => base.NextNode as TreeListNode;
        public new TreeListNode PrevNode => base.PrevNode as TreeListNode;
        public bool HasChildren { get => Nodes.Count > 0 || _hasChildren; set => _hasChildren = value; }
        private bool _hasChildren;
        public bool Expanded { get => IsExpanded; set { if (value) Expand(); else Collapse(); } }
        public bool Selected { get => TreeList?.Selection.Contains(this) ?? false; set { if (value) TreeList?.Selection.Add(this); else TreeList?.Selection.Remove(this); } }
        public bool Focused => TreeList?.FocusedNode == this;
        public bool Visible { get => _visible; set { _visible = value; TreeList?.OnNodeVisibilityChanged(this); } }
        public int ImageIndex2 { get; set; }
        public new int SelectImageIndex { get => SelectedImageIndex; set => SelectedImageIndex = value; }
        public object Data { get; set; }
        public bool IsVisible => _visible;

        public new CheckState CheckState
        {
            get => _checkState;
            set { _checkState = value; base.Checked = value == CheckState.Checked; TreeList?.Invalidate(); }
        }
        private CheckState _checkState;
        public new bool Checked { get => _checkState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        internal void SyncCheckFromView() { _checkState = base.Checked ? CheckState.Checked : CheckState.Unchecked; }

        /// <summary>The value of a column (a TreeListColumn, its field name, or its index).</summary>
        public object GetValue(object column)
        {
            var key = KeyOf(column);
            if (key != null && _values.TryGetValue(key, out var v)) return v;
            // An int column index finds only values stored on the node: with bound Data it falls
            // through to null here, whereas DevExpress also reads a bound column's value from the
            // data source when given its index.
            if (column is TreeListColumn c && TreeList != null && Data != null) return TreeList.GetBoundValue(Data, c.FieldName);
            if (column is string s && TreeList != null && Data != null) return TreeList.GetBoundValue(Data, s);
            return null;
        }

        public void SetValue(object column, object value)
        {
            var key = KeyOf(column);
            if (key == null) return;
            object old = GetValue(column);
            // The value is kept on the node only and is never written back to Data, unlike
            // DevExpress, where setting a bound node's value updates the underlying data source
            // record.
            _values[key] = value;
            var col = ResolveColumn(column);
            if (col != null && TreeList?.DataSource == null) { } 
            UpdateText();
            if (!Equals(old, value)) TreeList?.RaiseCellValueChanged(this, col, value);
        }

        public object this[object column] { get => GetValue(column); set => SetValue(column, value); }

        public string GetDisplayText(object column)
        {
            var col = ResolveColumn(column);
            object v = GetValue(column);
            if (col?.ColumnEdit != null) return col.ColumnEdit.GetDisplayText(v);
            return col != null ? col.Format.GetDisplayText(v) : Convert.ToString(v);
        }

        private TreeListColumn ResolveColumn(object column)
        {
            if (column is TreeListColumn c) return c;
            var tl = TreeList;
            if (tl == null) return null;
            if (column is string s) return tl.Columns[s];
            if (column is int i && i >= 0 && i < tl.Columns.Count) return tl.Columns[i];
            return null;
        }

        private object KeyOf(object column)
        {
            var c = ResolveColumn(column);
            if (c != null) return string.IsNullOrEmpty(c.FieldName) ? (object)c : c.FieldName;
            return column is string ? column : null;
        }

        internal void SetInitialValues(object[] values, TreeListColumnCollection columns)
        {
            if (values == null) return;
            for (int i = 0; i < values.Length && i < columns.Count; i++) _values[KeyOf(columns[i]) ?? columns[i]] = values[i];
        }

        /// <summary>The node's text in the WinForms tree: the values of the visible columns.</summary>
        internal void UpdateText()
        {
            var tl = TreeList;
            if (tl == null) return;
            var cols = tl.VisibleColumns;
            string text = cols.Count == 0 ? Convert.ToString(GetValue(0)) : string.Join("   ", cols.Select(c => GetDisplayText(c)).Where(t => !string.IsNullOrEmpty(t)));
            if (base.Text != text) base.Text = text ?? "";
        }

        public TreeListNode[] GetChildNodes() => Nodes.ToArray();
        public bool IsChildOf(TreeListNode node) { for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true; return false; }
        /// <summary>Expands the node; one that shows an expand button but has no children yet (HasChildren) first lets the tree's BeforeExpand handlers create them, as the tree list does.</summary>
        public new void Expand() { if (Nodes.Count == 0 && _hasChildren) TreeList?.RaiseBeforeExpand(this); base.Expand(); }
        public void ExpandAll() { base.ExpandAll(); }
        /// <summary>Expands the node; with <paramref name="recursive"/> also every node below it.</summary>
        public void Expand(bool recursive) { if (recursive) base.ExpandAll(); else base.Expand(); }
        public void CollapseAll() { Collapse(false); }
    }
}
