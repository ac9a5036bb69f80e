// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>Child nodes of a node, or the root nodes of a tree list.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeListNode _ownerNode;
        private readonly TreeList _treeList;
        internal TreeListNodes(TreeListNode owner) { _ownerNode = owner; }
        internal TreeListNodes(TreeList treeList) { _treeList = treeList; }

        private TreeNodeCollection Inner => _ownerNode != null ? ((TreeNode)_ownerNode).Nodes : ((TreeView)_treeList).Nodes;
        public TreeListNode ParentNode => _ownerNode;
        public TreeList TreeList => _treeList ?? _ownerNode?.TreeList;
        public int Count => Inner.Count;
        public TreeListNode this[int index] => (TreeListNode)Inner[index];
        public TreeListNode FirstNode => Count > 0 ? this[0] : null;
        public TreeListNode LastNode => Count > 0 ? this[Count - 1] : null;
        public bool HasChildren => Count > 0;

        public TreeListNode Add(object[] values) { var n = new TreeListNode(); n.OwnerTreeList = TreeList; if (TreeList != null) n.SetInitialValues(values, TreeList.Columns); Add(n); return n; }
        public void Add(TreeListNode node) { node.OwnerTreeList = TreeList; Inner.Add(node); node.UpdateText(); TreeList?.OnNodeAdded(node); }
        public void Insert(int index, TreeListNode node) { node.OwnerTreeList = TreeList; Inner.Insert(index, node); node.UpdateText(); TreeList?.OnNodeAdded(node); }
        public void Remove(TreeListNode node) { TreeList?.Selection.Remove(node); Inner.Remove(node); }
        public void RemoveAt(int index) => Remove(this[index]);
        /// <summary>Removes the nodes; a focused node among them (or below them) leaves the focus.</summary>
        public void Clear() { TreeList?.Selection.Clear(); Inner.Clear(); if (TreeList?.FocusedNode?.TreeView == null) TreeList?.SetFocusedNode(null); }
        public int IndexOf(TreeListNode node) => Inner.IndexOf(node);
        public bool Contains(TreeListNode node) => Inner.Contains(node);
        public TreeListNode[] ToArray() => Inner.Cast<TreeListNode>().ToArray();
        public IEnumerator<TreeListNode> GetEnumerator() => Inner.Cast<TreeListNode>().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
