// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.Utils.DragDrop
{
    /// <summary>Drag and drop of tree list nodes (a WinForms drag of the selected nodes), reported through DragDropEvents.</summary>
    public class DragDropBehavior : Behavior
    {
        private DragDropEvents _events;
        /// <summary>
        /// Every flag and the source type are ignored; only the events object is kept, and a
        /// missing one is replaced by an empty DragDropEvents.
        /// </summary>
        public static Behavior Create(Type sourceType, bool sourceObjectNeedsCloningOnEachDragDrop, bool allowSourceDataConversion, bool allowTargetDataConversion, bool allowDoDragDrop, DragDropEvents events) => new DragDropBehavior { _events = events ?? new DragDropEvents() };
        public DragDropEvents Events => _events;

        protected internal override void Attach(Control control)
        {
            // Only a TreeList gets drag and drop here; any other control is left unchanged, unlike
            // DevExpress, whose behaviour also serves grids and list boxes.
            if (!(control is TreeList tree)) return;
            tree.AllowDrop = true;
            tree.ItemDrag += OnItemDrag;
            tree.DragEnter += OnDragEnter;
            tree.DragOver += OnDragOver;
            tree.DragDrop += OnDragDrop;
            tree.DragLeave += (s, e) => _events.RaiseDragLeave(s);
        }

        private void OnItemDrag(object sender, ItemDragEventArgs e)
        {
            var tree = (TreeList)sender;
            var nodes = tree.Selection.Count > 0 ? tree.Selection.ToList() : new List<TreeListNode>();
            if (e.Item is TreeListNode dragged && !nodes.Contains(dragged)) nodes = new List<TreeListNode> { dragged };
            var begin = new BeginDragDropEventArgs(tree, nodes);
            _events.RaiseBeginDragDrop(tree, begin);
            if (begin.Cancel) return;
            var effect = tree.DoDragDrop(new DataObject(typeof(List<TreeListNode>).FullName, begin.Data), DragDropEffects.Copy | DragDropEffects.Move);
            _events.RaiseEndDragDrop(tree, new EndDragDropEventArgs(tree, begin.Data, effect == DragDropEffects.None ? DragDropActions.None : effect == DragDropEffects.Copy ? DragDropActions.Copy : DragDropActions.Move));
        }

        private static object DataOf(DragEventArgs e) => e.Data.GetData(typeof(List<TreeListNode>).FullName);
        private static DragDropEffects EffectOf(DragDropActions a) => a.HasFlag(DragDropActions.Move) ? DragDropEffects.Move : a.HasFlag(DragDropActions.Copy) ? DragDropEffects.Copy : DragDropEffects.None;
        /// <summary>
        /// A node under the pointer always gives AsChild, and empty space gives None; DevExpress
        /// can also choose Before or After from where the pointer is on the row.
        /// </summary>
        private static InsertType InsertTypeAt(TreeList tree, Point screen) => tree.GetNodeAt(tree.PointToClient(screen)) is TreeListNode ? InsertType.AsChild : InsertType.None;

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            var args = new DragEnterEventArgs(null, sender, DataOf(e), new Point(e.X, e.Y));
            _events.RaiseDragEnter(sender, args);
            e.Effect = EffectOf(args.Action);
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            var tree = (TreeList)sender;
            var args = new DragOverEventArgs(null, tree, DataOf(e), new Point(e.X, e.Y), InsertTypeAt(tree, new Point(e.X, e.Y)));
            if (!_events.RaiseDragOver(tree, args)) args.Default();
            e.Effect = EffectOf(args.Action);
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            var tree = (TreeList)sender;
            var args = new DragDropEventArgs(null, tree, DataOf(e), new Point(e.X, e.Y), InsertTypeAt(tree, new Point(e.X, e.Y)), MoveNodes);
            if (!_events.RaiseDragDrop(tree, args)) args.Default();
        }

        /// <summary>Moves the dragged nodes under the node at the drop point.</summary>
        private static void MoveNodes(DragDropEventArgs e)
        {
            if (!(e.Target is TreeList tree) || !(e.Data is List<TreeListNode> nodes) || e.InsertType != InsertType.AsChild) return;
            if (!(tree.GetNodeAt(tree.PointToClient(e.Location)) is TreeListNode target)) return;
            foreach (var n in nodes) { if (n == target || target.IsChildOf(n)) continue; (n.ParentNode?.Nodes ?? n.TreeList?.Nodes)?.Remove(n); target.Nodes.Add(n); }
        }
    }
}
