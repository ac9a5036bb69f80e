// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>Runs an operation over nodes, depth first.</summary>
    public class TreeListNodesIterator
    {
        private readonly TreeList _treeList;
        public TreeListNodesIterator(TreeList treeList) { _treeList = treeList; }
        public void DoOperation(TreeListOperation op) { DoOperation(op, _treeList.Nodes); }
        public void DoOperation(TreeListOperation op, TreeListNodes nodes) { Visit(op, nodes); op.FinalizeOperation(); }
        public void DoOperation(Action<TreeListNode> action) { foreach (var n in All(_treeList.Nodes)) action(n); }
        public void DoLocalOperation(TreeListOperation op, TreeListNodes nodes) { foreach (var n in nodes.ToArray()) { if (!op.CanContinueIteration(n)) break; op.Execute(n); } op.FinalizeOperation(); }
        private bool Visit(TreeListOperation op, TreeListNodes nodes)
        {
            foreach (var n in nodes.ToArray())
            {
                if (!op.CanContinueIteration(n)) return false;
                op.Execute(n);
                if (op.NeedsVisitChildren(n) && !Visit(op, n.Nodes)) return false;
            }
            return true;
        }
        internal static IEnumerable<TreeListNode> All(TreeListNodes nodes) { foreach (var n in nodes.ToArray()) { yield return n; foreach (var c in All(n.Nodes)) yield return c; } }
    }
}
