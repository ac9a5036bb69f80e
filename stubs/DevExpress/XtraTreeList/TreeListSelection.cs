// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>The selected nodes of a tree list.</summary>
    public class TreeListSelection : IEnumerable<TreeListNode>
    {
        private readonly TreeList _owner;
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        internal TreeListSelection(TreeList owner) { _owner = owner; }
        public int Count => _nodes.Count;
        public TreeListNode this[int index] => _nodes[index];
        public bool Contains(TreeListNode node) => _nodes.Contains(node);
        public void Add(TreeListNode node) { if (node != null && !_nodes.Contains(node)) { _nodes.Add(node); _owner.RaiseSelectionChanged(); } }
        public void Add(IEnumerable<TreeListNode> nodes) { foreach (var n in nodes) if (n != null && !_nodes.Contains(n)) _nodes.Add(n); _owner.RaiseSelectionChanged(); }
        public void Remove(TreeListNode node) { if (_nodes.Remove(node)) _owner.RaiseSelectionChanged(); }
        public void Clear() { if (_nodes.Count == 0) return; _nodes.Clear(); _owner.RaiseSelectionChanged(); }
        public void Set(TreeListNode node) { _nodes.Clear(); if (node != null) _nodes.Add(node); _owner.RaiseSelectionChanged(); }
        public void Set(IEnumerable<TreeListNode> nodes) { _nodes.Clear(); _nodes.AddRange(nodes.Where(n => n != null)); _owner.RaiseSelectionChanged(); }
        public void Set(IEnumerable nodes) => Set(nodes.OfType<TreeListNode>());
        public void SelectAll() => Set(TreeListNodesIterator.All(_owner.Nodes));
        public void UnselectAll() => Clear();
        internal void SetSilently(TreeListNode node) { _nodes.Clear(); if (node != null) _nodes.Add(node); }
        public TreeListNode[] ToArray() => _nodes.ToArray();
        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
