// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    /// <summary>A tree of nodes with values per column, over a WinForms tree view (a node shows the values of the visible columns).</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        private TreeListNode _focused;
        private object _dataSource;
        private int _unboundLoad;
        private bool _checkSync;
        private ToolTipController _toolTipController;

        /// <summary>Sorts the nodes on the level of <paramref name="node"/> by the comparer; with <paramref name="recursive"/> every level below them too.</summary>
        public void Sort(TreeListNode node, IComparer<TreeListNode> comparer, bool recursive)
        {
            if (node == null || comparer == null) return;
            BeginUpdate();
            try { SortLevel(((TreeNode)node).Parent?.Nodes ?? base.Nodes, comparer, recursive); }
            finally { EndUpdate(); }
        }
        private static void SortLevel(TreeNodeCollection nodes, IComparer<TreeListNode> comparer, bool recursive)
        {
            List<TreeListNode> sorted = nodes.OfType<TreeListNode>().ToList();
            List<TreeListNode> ordered = sorted.Select((n, i) => new { n, i }).OrderBy(x => x.n, comparer).ThenBy(x => x.i).Select(x => x.n).ToList();
            if (!ordered.SequenceEqual(sorted))
            {
                foreach (TreeListNode n in sorted) n.Remove();
                foreach (TreeListNode n in ordered) nodes.Add(n);
            }
            if (recursive) foreach (TreeListNode n in ordered) SortLevel(((TreeNode)n).Nodes, comparer, true);
        }
        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this);
            Selection = new TreeListSelection(this);
            NodesIterator = new TreeListNodesIterator(this);
            LookAndFeel = new UserLookAndFeel(this);
            RepositoryItems = new RepositoryItemCollection();
            OptionsView.TreeList = this;
            HideSelection = false;
            FullRowSelect = true;
        }

        public TreeListColumnCollection Columns { get; }
        public new TreeListNodes Nodes { get; }
        public TreeListSelection Selection { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public RepositoryItemCollection RepositoryItems { get; }
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListOptionsPrint OptionsPrint { get; } = new TreeListOptionsPrint();
        public TreeListViewStyle ViewStyle { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public object SelectImageList { get => ImageList; set => ImageList = value as ImageList; }
        public new object StateImageList { get => base.StateImageList; set => base.StateImageList = value as ImageList; }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public object RootValue { get; set; }
        public int TreeLevelWidth { get; set; } = 18;
        /// <summary>
        /// RowHeight is stored but has no effect on drawing in this stub. The WinForms tree keeps
        /// its own item height, unlike DevExpress, where this property sets the height of the rows.
        /// </summary>
        public int RowHeight { get; set; }
        public TreeListColumn FocusedColumn { get; set; }

        /// <summary>Index of the first node shown at the top (among the expanded nodes).</summary>
        public int TopVisibleNodeIndex
        {
            get => TopNode is TreeListNode n ? GetVisibleIndexByNode(n) : 0;
            set { var n = GetNodeByVisibleIndex(Math.Max(0, value)); if (n != null) TopNode = n; }
        }

        /// <summary>Sorts sibling nodes by the values of the sorted column (WinForms tree node sorter).</summary>
        internal void OnColumnSortChanged(TreeListColumn column)
        {
            var sorted = Columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList();
            if (sorted.Count == 0) { TreeViewNodeSorter = null; return; }
            StartSorting?.Invoke(this, EventArgs.Empty);
            TreeViewNodeSorter = Comparer<object>.Create((a, b) =>
            {
                foreach (var c in sorted)
                {
                    if (c.SortMode == DevExpress.XtraGrid.ColumnSortMode.Custom && CustomColumnSort != null)
                    {
                        var n1 = (TreeListNode)a; var n2 = (TreeListNode)b;
                        var args = new CustomColumnSortEventArgs(n1, n2, n1.GetValue(c), n2.GetValue(c), c, c.SortOrder);
                        CustomColumnSort(this, args);
                        if (args.Result != 0) return c.SortOrder == SortOrder.Descending ? -args.Result : args.Result;
                        continue;
                    }
                    // Values of one type compare as values; otherwise (a value still unset, mixed types) as display texts.
                    object va = ((TreeListNode)a).GetValue(c), vb = ((TreeListNode)b).GetValue(c);
                    int r = va is IComparable && vb is IComparable && va.GetType() == vb.GetType()
                        ? Comparer.Default.Compare(va, vb)
                        : string.Compare(((TreeListNode)a).GetDisplayText(c), ((TreeListNode)b).GetDisplayText(c), StringComparison.CurrentCulture);
                    if (r != 0) return c.SortOrder == SortOrder.Descending ? -r : r;
                }
                return 0;
            });
            EndSorting?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoading => _unboundLoad > 0;
        public string FindFilterText { get; private set; }
        public ToolTipController ToolTipController { get => _toolTipController; set { _toolTipController?.RemoveClientControl(this); _toolTipController = value; value?.AddClientControl(this); } }

        /// <summary>Visible columns, in visible order.</summary>
        public List<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
        public int VisibleColumnCount => Columns.Count(c => c.Visible);
        public int AllNodesCount => TreeListNodesIterator.All(Nodes).Count();

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event CustomDrawNodeCheckBoxEventHandler CustomDrawNodeCheckBox;
        public event GetStateImageEventHandler GetStateImage;
        public event GetSelectImageEventHandler GetSelectImage;
        public event CustomRowFilterEventHandler CustomRowFilter;
        public event RowCellClickEventHandler RowCellClick;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;
        /// <summary>The editor of a node's cell: the column's, unless CustomNodeCellEdit picks another.</summary>
        public RepositoryItem GetNodeCellEditor(TreeListNode node, TreeListColumn column) { var e = new GetCustomNodeCellEditEventArgs(node, column, column?.ColumnEdit); CustomNodeCellEdit?.Invoke(this, e); return e.RepositoryItem; }
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        public object MenuManager { get; set; }
        /// <summary>
        /// CheckBoxFieldName and ChildListFieldName are stored but never read here. DevExpress
        /// binds node check states to the CheckBoxFieldName field and reads child lists through
        /// ChildListFieldName. This stub builds the hierarchy only from KeyFieldName and
        /// ParentFieldName, and check states stay unbound.
        /// </summary>
        public string CheckBoxFieldName { get; set; }
        public string ChildListFieldName { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }
        public DevExpress.XtraTreeList.Columns.TreeListColumn AutoFillColumn { get; set; }

        /// <summary>Asks GetStateImage and GetSelectImage for the images of a node that was added.</summary>
        internal void OnNodeAdded(TreeListNode node)
        {
            if (GetStateImage != null) { var e = new GetStateImageEventArgs(node, node.StateImageIndex); GetStateImage(this, e); node.StateImageIndex = e.NodeImageIndex; }
            if (GetSelectImage != null) { var e = new GetSelectImageEventArgs(node, node.ImageIndex, node == _focused); GetSelectImage(this, e); node.ImageIndex = e.NodeImageIndex; node.SelectedImageIndex = e.NodeImageIndex; }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            // RowCellClick fires here only through the WinForms node click. Its Column is always
            // the first visible column, whereas DevExpress passes the column of the clicked cell.
            // Delta is always 0.
            if (RowCellClick != null && e.Node is TreeListNode n) RowCellClick(this, new RowCellClickEventArgs(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, 0), n, VisibleColumns.FirstOrDefault()));
        }
        public event NodeEventHandler AfterCheckNode;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeEventHandler AfterExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event NodeEventHandler AfterCollapse;
        public event NodeEventHandler AfterFocusNode;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event EventHandler SelectionChanged;
        public event NodeEventHandler NodeChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event FilterNodeEventHandler FilterNode;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler SearchPopupClosed;

        /// <summary>The focused node, shown as the WinForms tree's selected node.</summary>
        public TreeListNode FocusedNode
        {
            get => _focused;
            set { if (value != null && value.TreeView != this) return; SelectedNode = value; if (value == null) SetFocused(null); }
        }

        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;

        private void SetFocused(TreeListNode node)
        {
            if (_focused == node) return;
            var old = _focused;
            _focused = node;
            if (!OptionsSelection.MultiSelect || (ModifierKeys & (Keys.Control | Keys.Shift)) == 0) Selection.Set(node);
            else if (node != null) Selection.Add(node);
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
            if (node != null) AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (BeforeFocusNode == null || e.Cancel) return;
            var args = new BeforeFocusNodeEventArgs(_focused, e.Node as TreeListNode);
            BeforeFocusNode(this, args);
            e.Cancel = !args.CanFocus;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e) { base.OnAfterSelect(e); SetFocused(e.Node as TreeListNode); }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            var args = new BeforeExpandEventArgs(e.Node as TreeListNode);
            BeforeExpand?.Invoke(this, args);
            e.Cancel = !args.CanExpand;
        }
        internal void RaiseBeforeExpand(TreeListNode node) => BeforeExpand?.Invoke(this, new BeforeExpandEventArgs(node));
        protected override void OnAfterExpand(TreeViewEventArgs e) { base.OnAfterExpand(e); AfterExpand?.Invoke(this, new NodeEventArgs(e.Node as TreeListNode)); }
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            var args = new BeforeCollapseEventArgs(e.Node as TreeListNode);
            BeforeCollapse?.Invoke(this, args);
            e.Cancel = !args.CanCollapse;
        }
        protected override void OnAfterCollapse(TreeViewEventArgs e) { base.OnAfterCollapse(e); AfterCollapse?.Invoke(this, new NodeEventArgs(e.Node as TreeListNode)); }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            if (_checkSync || !(e.Node is TreeListNode n)) return;
            if (CustomDrawNodeCheckBox != null)
            {
                var draw = new CustomDrawNodeCheckBoxEventArgs(n);
                draw.ObjectArgs.CheckState = n.CheckState;
                CustomDrawNodeCheckBox(this, draw);
                if (draw.ObjectArgs.State == DevExpress.Utils.Drawing.ObjectState.Disabled) { e.Cancel = true; return; }
            }
            var args = new CheckNodeEventArgs(n, n.CheckState, n.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
            BeforeCheckNode?.Invoke(this, args);
            e.Cancel = !args.CanCheck;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (_checkSync || !(e.Node is TreeListNode n)) return;
            n.SyncCheckFromView();
            if (OptionsBehavior.AllowRecursiveNodeChecking) { _checkSync = true; try { SetChildrenChecked(n, n.CheckState); UpdateParentsCheckState(n); } finally { _checkSync = false; } }
            AfterCheckNode?.Invoke(this, new NodeEventArgs(n));
        }

        /// <summary>Checks or unchecks a node as the user does, raising BeforeCheckNode and AfterCheckNode.</summary>
        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive = false)
        {
            node.CheckState = state;
            if (recursive) SetChildrenChecked(node, state);
        }
        public void CheckAll() { foreach (var n in TreeListNodesIterator.All(Nodes)) n.Checked = true; }
        public void UncheckAll() { foreach (var n in TreeListNodesIterator.All(Nodes)) n.Checked = false; }
        public List<TreeListNode> GetAllCheckedNodes() => TreeListNodesIterator.All(Nodes).Where(n => n.Checked).ToList();

        private static void SetChildrenChecked(TreeListNode node, CheckState state) { foreach (var c in node.Nodes) { c.CheckState = state; SetChildrenChecked(c, state); } }
        private void UpdateParentsCheckState(TreeListNode node)
        {
            for (var p = node.ParentNode; p != null; p = p.ParentNode)
            {
                var states = p.Nodes.Select(c => c.CheckState).Distinct().ToList();
                p.CheckState = states.Count == 1 ? states[0] : OptionsBehavior.AllowIndeterminateCheckState ? CheckState.Indeterminate : CheckState.Unchecked;
            }
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId), null);
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = new TreeListNode { OwnerTreeList = this, Tag = tag };
            if (nodeData is object[] values) node.SetInitialValues(values, Columns);
            else if (nodeData is DataRow || nodeData is DataRowView) node.Data = nodeData;
            else if (nodeData != null && Columns.Count > 0) node.SetInitialValues(new[] { nodeData }, Columns);
            if (parentNode != null) parentNode.Nodes.Add(node); else Nodes.Add(node);
            return node;
        }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, CheckState checkState) { var n = AppendNode(nodeData, parentNode); n.CheckState = checkState; return n; }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, int imageIndex, int selectImageIndex, int stateImageIndex) { var n = AppendNode(nodeData, parentNode); n.ImageIndex = imageIndex; n.SelectedImageIndex = selectImageIndex; n.StateImageIndex = stateImageIndex; return n; }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, int imageIndex, int selectImageIndex, int stateImageIndex, object tag) { var n = AppendNode(nodeData, parentNode, imageIndex, selectImageIndex, stateImageIndex); n.Tag = tag; return n; }

        /// <summary>Copies a node (with its values, tag and check state; its children when cloneChildren) under the destination (a root node when null).</summary>
        public TreeListNode CopyNode(TreeListNode sourceNode, TreeListNode destinationNode, bool cloneChildren)
        {
            if (sourceNode == null) return null;
            var copy = new TreeListNode { OwnerTreeList = this, Tag = sourceNode.Tag, Data = sourceNode.Data, ImageIndex = sourceNode.ImageIndex, SelectedImageIndex = sourceNode.SelectedImageIndex, StateImageIndex = sourceNode.StateImageIndex };
            foreach (var c in Columns) copy.SetValue(c, sourceNode.GetValue(c));
            copy.Text = sourceNode.Text;
            if (destinationNode != null) destinationNode.Nodes.Add(copy); else Nodes.Add(copy);
            copy.CheckState = sourceNode.CheckState;
            if (cloneChildren) foreach (var child in sourceNode.Nodes.ToList()) CopyNode(child, copy, true);
            return copy;
        }
        /// <summary>Moves a node (with its children) under the destination (to the roots when null).</summary>
        public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            if (sourceNode == null || sourceNode == destinationNode || (destinationNode != null && destinationNode.IsChildOf(sourceNode))) return false;
            (sourceNode.ParentNode?.Nodes ?? Nodes).Remove(sourceNode);
            if (destinationNode != null) destinationNode.Nodes.Add(sourceNode); else Nodes.Add(sourceNode);
            return true;
        }

        // ----- dragging nodes within the tree (OptionsDragAndDrop.DragNodesMode) -----
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event BeforeDropNodeEventHandler BeforeDropNode;
        public event AfterDropNodeEventHandler AfterDropNode;
        private bool _dragStartedByHandler;
        private List<TreeListNode> _draggedNodes;

        /// <summary>Starts a drag; a drag a handler starts itself (from BeforeDragNode) replaces the tree's own.</summary>
        public new DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            _dragStartedByHandler = true;
            return base.DoDragDrop(data, allowedEffects);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (OptionsDragAndDrop.DragNodesMode == DragNodesMode.None || !(e.Item is TreeListNode node)) return;
            var nodes = OptionsDragAndDrop.DragNodesMode == DragNodesMode.Multiple && Selection.Contains(node) ? Selection.Cast<TreeListNode>().ToList() : new List<TreeListNode> { node };
            var args = new BeforeDragNodeEventArgs(node, nodes);
            _dragStartedByHandler = false;
            BeforeDragNode?.Invoke(this, args);
            if (!args.CanDrag || _dragStartedByHandler) return;
            AllowDrop = true;
            _draggedNodes = nodes;
            try
            {
                var data = new DataObject();
                data.SetData(typeof(TreeListNode), node);
                base.DoDragDrop(data, DragDropEffects.Move | DragDropEffects.Copy);
            }
            finally { _draggedNodes = null; }
        }

        private bool IsOwnDrag(DragEventArgs e) => _draggedNodes != null && e.Data != null && e.Data.GetDataPresent(typeof(TreeListNode));
        private bool CopyWanted(DragEventArgs e) => OptionsDragAndDrop.CanCloneNodesOnDrop && (e.KeyState & 8) != 0;

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (IsOwnDrag(drgevent))
            {
                var dest = GetNodeAt(PointToClient(new Point(drgevent.X, drgevent.Y))) as TreeListNode;
                bool ok = _draggedNodes.All(n => n != dest && (dest == null || !dest.IsChildOf(n)));
                drgevent.Effect = !ok ? DragDropEffects.None : CopyWanted(drgevent) ? DragDropEffects.Copy : DragDropEffects.Move;
                if (ok && dest != null && OptionsDragAndDrop.ExpandNodeOnDrag && !dest.IsExpanded) dest.Expand();
            }
            base.OnDragOver(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (!IsOwnDrag(drgevent) || drgevent.Effect == DragDropEffects.None) return;
            var dest = GetNodeAt(PointToClient(new Point(drgevent.X, drgevent.Y))) as TreeListNode;
            bool copy = CopyWanted(drgevent) || drgevent.Effect == DragDropEffects.Copy && OptionsDragAndDrop.CanCloneNodesOnDrop;
            foreach (var n in _draggedNodes.ToList()) DropNode(n, dest, copy);
        }

        /// <summary>Drops one dragged node under the destination: BeforeDropNode may cancel; AfterDropNode follows.</summary>
        internal void DropNode(TreeListNode node, TreeListNode destination, bool copy)
        {
            var before = new BeforeDropNodeEventArgs(node, destination, copy);
            BeforeDropNode?.Invoke(this, before);
            if (before.Cancel) return;
            TreeListNode placed;
            if (before.IsCopy) placed = CopyNode(node, before.DestinationNode, true);
            else { if (!MoveNode(node, before.DestinationNode)) return; placed = node; }
            AfterDropNode?.Invoke(this, new AfterDropNodeEventArgs(placed, before.DestinationNode, before.IsCopy));
        }

        public void DeleteNode(TreeListNode node) { if (node == null) return; (node.ParentNode?.Nodes ?? Nodes).Remove(node); }
        public void ClearNodes() { Selection.Clear(); base.Nodes.Clear(); SetFocused(null); }
        public void BeginUnboundLoad() { _unboundLoad++; BeginUpdate(); }
        public void EndUnboundLoad() { if (_unboundLoad > 0) _unboundLoad--; EndUpdate(); }
        public void BeginDataUpdate() => BeginUpdate();
        public void EndDataUpdate() => EndUpdate();
        public void BeginSort() { }
        /// <summary>
        /// BeginSort does nothing in this stub, unlike the DevExpress TreeList, which defers
        /// re-sorting until EndSort. EndSort calls the WinForms TreeView.Sort, so siblings are
        /// ordered by TreeViewNodeSorter. OnColumnSortChanged sets that sorter from the sorted
        /// columns, or null when no column is sorted.
        /// </summary>
        public void EndSort() => Sort();
        /// <summary>
        /// LockReloadNodes and UnlockReloadNodes have empty bodies here. In DevExpress they stop a
        /// bound tree from rebuilding its nodes while the lock is held. In this stub, setting
        /// DataSource or calling RefreshDataSource rebuilds the nodes at once even between these
        /// calls.
        /// </summary>
        public void LockReloadNodes() { }
        public void UnlockReloadNodes() { }
        public new void ExpandAll() => base.ExpandAll();
        public new void CollapseAll() => base.CollapseAll();
        /// <summary>Expands the nodes of the given level and of the levels above it (0: the root nodes).</summary>
        public void ExpandToLevel(int level) { BeginUpdate(); try { foreach (var n in TreeListNodesIterator.All(Nodes).ToList()) if (n.Level <= level) n.Expand(); } finally { EndUpdate(); } }
        public void ClearSelection() => Selection.Clear();
        public void MakeNodeVisible(TreeListNode node) => node?.EnsureVisible();
        public void RefreshNode(TreeListNode node) => node?.UpdateText();
        public void RefreshCell(TreeListNode node, TreeListColumn column) => node?.UpdateText();
        public void LayoutChanged() => OnColumnsChanged();
        /// <summary>
        /// ForceInitialize does nothing in this stub. DevExpress uses it to finish the control's
        /// initialization, for example loading data, before the control is shown.
        /// </summary>
        public void ForceInitialize() { }
        /// <summary>
        /// Both BestFitColumns overloads leave column widths unchanged here. The DevExpress
        /// TreeList resizes columns to fit their contents.
        /// </summary>
        public void BestFitColumns() { }
        public void BestFitColumns(bool applyAutoWidth) { }
        /// <summary>The editor of the focused cell while it is edited (ShowEditor to HideEditor/CloseEditor); it isn't placed on screen.</summary>
        public DevExpress.XtraEditors.BaseEdit ActiveEditor { get; private set; }
        public TreeListState State => ActiveEditor != null ? TreeListState.Editing : TreeListState.Regular;
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public void PostEditor() { if (ActiveEditor != null && FocusedNode != null && FocusedColumn != null) FocusedNode.SetValue(FocusedColumn, ActiveEditor.EditValue); }
        public bool CloseEditor() { if (ActiveEditor == null) return true; PostEditor(); HideEditor(); return true; }
        public void ShowEditor()
        {
            var e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e);
            if (e.Cancel) return;
            var item = FocusedNode != null && FocusedColumn != null ? GetNodeCellEditor(FocusedNode, FocusedColumn) : null;
            if (item != null) { ActiveEditor = item.CreateEditor(); ActiveEditor.EditValue = FocusedNode.GetValue(FocusedColumn); }
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }
        public void HideEditor() { ActiveEditor = null; HiddenEditor?.Invoke(this, EventArgs.Empty); }
        private TreeListViewInfo _viewInfo;
        private Control _findPanel;
        protected virtual TreeListViewInfo CreateViewInfo() => new TreeListViewInfo(this);
        public TreeListViewInfo ViewInfo => _viewInfo ?? (_viewInfo = CreateViewInfo());
        /// <summary>
        /// This stub returns null, so ShowFindPanel shows nothing unless a subclass overrides this
        /// method. The DevExpress TreeList shows its own built-in find panel.
        /// </summary>
        protected virtual DevExpress.XtraEditors.IFindPanel CreateFindPanelCore() => null;

        /// <summary>Puts the find panel (from CreateFindPanelCore) above the tree, in the tree's parent.</summary>
        public void ShowFindPanel()
        {
            if (_findPanel == null) _findPanel = CreateFindPanelCore() as Control;
            if (_findPanel == null || Parent == null || _findPanel.Parent == Parent) { if (_findPanel != null) _findPanel.Visible = true; return; }
            if (Dock == DockStyle.Fill || Dock == DockStyle.Top) { _findPanel.Dock = DockStyle.Top; Parent.Controls.Add(_findPanel); BringToFront(); }
            else { _findPanel.SetBounds(Left, Top, Width, _findPanel.Height); Parent.Controls.Add(_findPanel); SetBounds(Left, Top + _findPanel.Height, Width, Math.Max(0, Height - _findPanel.Height)); }
            _findPanel.Visible = true;
        }
        public void HideFindPanel() { if (_findPanel != null) _findPanel.Visible = false; }
        protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); if (Parent != null && OptionsFind.AlwaysVisible) ShowFindPanel(); }
        public void MoveFirst() { if (Nodes.Count > 0) FocusedNode = Nodes[0]; }
        public void SelectNode(TreeListNode node) => Selection.Add(node);
        public void UnselectNode(TreeListNode node) => Selection.Remove(node);
        /// <summary>
        /// SelectNodes ignores its arguments and selects nothing in this stub. DevExpress selects
        /// every node from start to end. Callers that rely on range selection see the selection
        /// unchanged here.
        /// </summary>
        public void SelectNodes(TreeListNode start, TreeListNode end) { }
        public void SetColumnPosition(TreeListColumn column, int visibleIndex) { column.VisibleIndex = visibleIndex; }

        /// <summary>Keeps only the nodes whose shown text contains the text (all shown again when it is empty).</summary>
        public void ApplyFindFilter(string text)
        {
            FindFilterText = text;
            foreach (var n in TreeListNodesIterator.All(Nodes)) n.Visible = true;
            if (!string.IsNullOrEmpty(text)) { foreach (var n in TreeListNodesIterator.All(Nodes).ToList()) n.Visible = Matches(n, text) || TreeListNodesIterator.All(n.Nodes).Any(c => Matches(c, text)); }
            if (CustomRowFilter != null) foreach (var n in TreeListNodesIterator.All(Nodes).ToList()) { var e = new CustomRowFilterEventArgs(n, n.Visible); CustomRowFilter(this, e); if (e.Handled) n.Visible = e.Visible; }
        }
        private static bool Matches(TreeListNode n, string text) => (n.Text ?? "").IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;

        public TreeListNode FindNodeByID(int id) => TreeListNodesIterator.All(Nodes).FirstOrDefault(n => n.Id == id);
        public TreeListNode FindNodeByFieldValue(string fieldName, object value) => TreeListNodesIterator.All(Nodes).FirstOrDefault(n => Equals(n.GetValue(fieldName), value));
        public TreeListNode FindNodeByKeyID(object keyId) => TreeListNodesIterator.All(Nodes).FirstOrDefault(n => Equals(GetBoundValue(n.Data, KeyFieldName), keyId));
        public TreeListNode FindNode(Predicate<TreeListNode> match) => TreeListNodesIterator.All(Nodes).FirstOrDefault(n => match(n));
        public List<TreeListNode> FindNodes(Predicate<TreeListNode> match) => TreeListNodesIterator.All(Nodes).Where(n => match(n)).ToList();
        public List<TreeListNode> GetNodeList() => TreeListNodesIterator.All(Nodes).ToList();
        public TreeListNode GetNodeByVisibleIndex(int index) => VisibleNodes().ElementAtOrDefault(index);
        public int GetVisibleIndexByNode(TreeListNode node) => VisibleNodes().IndexOf(node);
        private List<TreeListNode> VisibleNodes() { var l = new List<TreeListNode>(); void walk(TreeListNodes ns) { foreach (var n in ns) { l.Add(n); if (n.IsExpanded) walk(n.Nodes); } } walk(Nodes); return l; }
        public object GetDataRecordByNode(TreeListNode node) => node?.Data;
        public string GetNodeDisplayValue(TreeListNode node, TreeListColumn column) => node?.GetDisplayText(column);

        /// <summary>What lies under a point given in client coordinates.</summary>
        /// <summary>The node at the point (client coordinates), or null.</summary>
        public new TreeListNode GetNodeAt(int x, int y) => base.GetNodeAt(x, y) as TreeListNode;
        /// <summary>
        /// Column is always the first visible column here, or null when none is visible. In
        /// DevExpress it is the column under the point. Hit types come only from the WinForms
        /// TreeView hit test, so column headers, footers and other grid regions are never reported.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var hit = HitTest(pt);
            var info = new TreeListHitInfo { MousePoint = pt, Node = hit.Node as TreeListNode, Column = VisibleColumns.FirstOrDefault() };
            switch (hit.Location)
            {
                case TreeViewHitTestLocations.PlusMinus: info.HitInfoType = HitInfoType.Button; break;
                case TreeViewHitTestLocations.StateImage: info.HitInfoType = CheckBoxes ? HitInfoType.NodeCheckBox : HitInfoType.StateImage; break;
                case TreeViewHitTestLocations.Image: info.HitInfoType = HitInfoType.SelectImage; break;
                case TreeViewHitTestLocations.Label: case TreeViewHitTestLocations.RightOfLabel: info.HitInfoType = HitInfoType.Cell; break;
                case TreeViewHitTestLocations.Indent: info.HitInfoType = HitInfoType.RowIndent; break;
                default: info.HitInfoType = info.Node != null ? HitInfoType.Row : HitInfoType.Empty; break;
            }
            return info;
        }

        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; RefreshDataSource(); }
        }
        /// <summary>
        /// DataMember is stored but never read in this stub. RefreshDataSource and PopulateColumns
        /// use only DataSource, after unwrapping an IListSource. DevExpress uses DataMember to pick
        /// the list inside a source with several lists, such as a DataSet.
        /// </summary>
        public string DataMember { get; set; }

        /// <summary>Builds the nodes from the data source rows (KeyFieldName / ParentFieldName).</summary>
        public void RefreshDataSource()
        {
            ClearNodes();
            object ds = _dataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            if (!(ds is IList rows)) return;
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns) PopulateColumns();
            BeginUpdate();
            try
            {
                var byKey = new Dictionary<object, TreeListNode>();
                var all = new List<(object row, TreeListNode node)>();
                foreach (var row in rows)
                {
                    var n = new TreeListNode { OwnerTreeList = this, Data = row };
                    object key = GetBoundValue(row, KeyFieldName);
                    if (key != null && !byKey.ContainsKey(key)) byKey[key] = n;
                    all.Add((row, n));
                }
                foreach (var (row, n) in all)
                {
                    object parent = GetBoundValue(row, ParentFieldName);
                    if (parent != null && byKey.TryGetValue(parent, out var p) && p != n) p.Nodes.Add(n); else Nodes.Add(n);
                }
            }
            finally { EndUpdate(); }
        }

        public void PopulateColumns()
        {
            object ds = _dataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            if (ds is ITypedList tl) foreach (PropertyDescriptor p in tl.GetItemProperties(null)) if (p.Name != KeyFieldName && p.Name != ParentFieldName) Columns.AddVisible(p.Name);
        }

        internal object GetBoundValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            object v = null;
            if (row is DataRowView drv) v = drv.Row.Table.Columns.Contains(field) ? drv[field] : null;
            else if (row is DataRow dr) v = dr.Table.Columns.Contains(field) ? dr[field] : null;
            else v = TypeDescriptor.GetProperties(row)[field]?.GetValue(row);
            return v == DBNull.Value ? null : v;
        }

        internal void OnColumnsChanged()
        {
            if (IsDisposed) return;
            foreach (var n in TreeListNodesIterator.All(Nodes)) n.UpdateText();
        }

        internal void OnNodeVisibilityChanged(TreeListNode node)
        {
            // A WinForms tree has no hidden nodes: a hidden node is shown greyed.
            node.ForeColor = node.Visible ? Color.Empty : SystemColors.GrayText;
        }

        internal void RaiseCellValueChanged(TreeListNode node, TreeListColumn column, object value)
        {
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
            NodeChanged?.Invoke(this, new NodeEventArgs(node));
        }
        internal void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right && OptionsSelection.SelectNodesOnRightClick && GetNodeAt(e.Location) is TreeListNode n) SelectedNode = n;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && PopupMenuShowing != null)
            {
                var args = new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), e.Location);
                PopupMenuShowing(this, args);
                if (!args.Allow) return;
                args.Menu?.Show(this, e.Location);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!_loaded) { _loaded = true; Load?.Invoke(this, EventArgs.Empty); }
            CheckBoxes = OptionsView.ShowCheckBoxes;
            ShowLines = OptionsView.ShowTreeLines != DefaultBoolean.False;
            ShowRootLines = OptionsView.ShowRoot;
            ShowPlusMinus = OptionsView.ShowButtons;
            foreach (var n in TreeListNodesIterator.All(Nodes)) ((TreeNode)n).Checked = n.Checked;
        }

        private bool _loaded;
        /// <summary>Raised once, when the tree is first shown (its window is created).</summary>
        public event EventHandler Load;
        /// <summary>Draws the cells for custom-draw handlers that paint the default look themselves.</summary>
        public TreeListPainter Painter { get; } = new TreeListPainter();
        /// <summary>The column sorted at that position (by sort index), or null.</summary>
        public TreeListColumn GetSortColumn(int sortIndex) => Columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ElementAtOrDefault(sortIndex);

        /// <summary>
        /// BeginInit does nothing here. EndInit only copies ShowCheckBoxes and refreshes node
        /// texts, while the other view options are applied when the handle is created.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { CheckBoxes = OptionsView.ShowCheckBoxes; OnColumnsChanged(); }
    }
}
