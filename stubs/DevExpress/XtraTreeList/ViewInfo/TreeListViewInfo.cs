// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>Where a node's images go (the geometry that view-infos adjust); drawing stays the WinForms tree's own.</summary>
    public class TreeListViewInfo
    {
        public TreeListViewInfo(TreeList treeList) { TreeList = treeList; }
        public TreeList TreeList { get; }
        public TreeListResourceInfo RC => new TreeListResourceInfo { SelectImageSize = TreeList.ImageList?.ImageSize ?? Size.Empty, StateImageSize = TreeList.StateImageList is ImageList il ? il.ImageSize : Size.Empty };
        protected virtual void CalcSelectImageBounds(RowInfo rInfo, Rectangle indentBounds)
        {
            var size = RC.SelectImageSize;
            rInfo.SelectImageBounds = size.IsEmpty ? Rectangle.Empty : new Rectangle(indentBounds.Right, indentBounds.Y, size.Width, size.Height);
        }
        protected virtual void CalcStateImageBounds(RowInfo rInfo, Rectangle indentBounds)
        {
            var size = RC.StateImageSize;
            rInfo.StateImageBounds = size.IsEmpty ? Rectangle.Empty : new Rectangle(indentBounds.Right, indentBounds.Y, size.Width, size.Height);
        }
        /// <summary>The rows shown now (from the top node, as many as fit).</summary>
        public TreeListRowsInfo RowsInfo { get { var rows = new TreeListRowsInfo(); var n = TreeList.TopNode; for (int i = 0; n != null && i <= TreeList.VisibleCount; i++, n = n.NextVisibleNode) if (n is TreeListNode t) rows.Rows.Add(CalcRowInfo(t)); return rows; } }

        /// <summary>The row geometry of a node.</summary>
        public RowInfo CalcRowInfo(TreeListNode node)
        {
            var r = new RowInfo(node) { SelectImageIndex = node.SelectImageIndex, StateImageIndex = node.StateImageIndex, Bounds = node.Bounds };
            var indent = new Rectangle(node.Bounds.X - TreeList.Indent, node.Bounds.Y, TreeList.Indent, node.Bounds.Height);
            CalcStateImageBounds(r, indent);
            CalcSelectImageBounds(r, indent);
            return r;
        }
    }
}
