using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using log4net;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using FenroNor.PlantToolLogger;
using FenroNor.ElriTor;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon.Extensions;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Represents a control that provides a tree like list view representation of data
    /// and enables editing these data — the DevExpress XtraTreeList control.
    /// </summary>
    [ToolboxItem(true)]
    public class TreeListFindControl : TreeList
    {
#region Properties

        /// Use "Identifier" as key when adding additional values as tag
        public const string TreeNodeIdentifierKey = "Identifier";

		private TreeListFind_FindControl _treeListFindControl;

		internal object _findPanelMruItems;

		private bool _expandTreeBeforeSearch = true;
        private Dictionary<string, TreeListNode> _nodeIds;

        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        [Description("Fires when the editor's pop-up is about to be displayed.")]
        [DXCategory("Events")]
        public event EventHandler BeforeSearchPopup;

        [Description("Allows you to perform specific actions with respect to how the popup window was closed.")]
        [DXCategory("Events")]
        public event ClosedEventHandler SearchPopupClosed;

        [Description("Fires when the search is about to start.")]
        [DXCategory("Events")]
        public event EventHandler SearchStarting;

        [Description("Fires when the search is finished.")]
        [DXCategory("Events")]
        public event EventHandler SearchFinished;

        [Description("Fires when the search has got cleared.")]
        [DXCategory("Events")]
        public event EventHandler SearchCleared;

        [Description("Fires when a node get expanded on refresh.")]
        [DXCategory("Events")]
        public event EventHandler TreeExpandedWhileRefresh;

        [Description("Fires when a refresh finished.")]
        [DXCategory("Events")]
        public event EventHandler TreeExpandedWhileRefreshFinished;

        public TreeListFindControl()
        {
            OptionsMenu.ShowExpandCollapseItems = false;
            
            if(!AllModuleSettings.IsInsideExe)
            {
                NodeCellStyle += OnPPMTreeListControl_NodeCellStyle;
                LookAndFeel.StyleChanged += OnPPMTreeListControl_StyleChanged;
            }
        }

        protected override TreeListViewInfo CreateViewInfo() { return new TreeListFind_ViewInfo(this); }

        /// <summary>
        /// Gets or sets whether expand tree content before search.
        /// </summary>
        [Description("Gets or sets whether expand tree content before search.")]
        [DefaultValue(true)]
        [Category("Find Properties")]
        [XtraSerializableProperty]
        public bool ExpandTreeBeforeSearch
        {
            get
            {
                if(FindControl != null) { _expandTreeBeforeSearch = FindControl.ExpandTreeBeforeSearch; }
                return _expandTreeBeforeSearch;
            }
            set
            {
                _expandTreeBeforeSearch = value;
                if (FindControl != null) { FindControl.ExpandTreeBeforeSearch = _expandTreeBeforeSearch; }
            }
        }

        public void ClearFilter()
        {
            try
            {
                if (FindControl != null)
                {
                    FindControl.ClearFilter();
                }
            }
            catch (Exception exception)
            {
#if DEBUG
                Log.Error(exception.Message, exception);
#endif
            }
        }

        private TreeListFind_FindControl FindControl
        {
            get
            {
                if (this._treeListFindControl == null) { this.CreateFindPanelCore(); }
                return this._treeListFindControl;
            }
        }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [Description("Gets or sets the search text.")]
        [DefaultValue(null)]
        [Category("Find Properties")]
        [Browsable(false), DXBrowsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XtraSerializableProperty]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SearchText
        {
            get { return this.FindControl.SearchText; }
            set { this.FindControl.SearchText = value; }
        }

        /// <summary>
        /// Performs a search for by the specified string.
        /// </summary>
        /// <param name="findText">A string, by which to search.</param>
        public void FindNow(string findText)
        {
            this.FindControl.FindNow(findText);
        }

        protected override IFindPanel CreateFindPanelCore()
        {
            _treeListFindControl = new TreeListFind_FindControl(this, _findPanelMruItems, _expandTreeBeforeSearch, _useOnOffToggle);
            return _treeListFindControl;
        }

        public void GetTreeExpandedAndSelectedNodes(out List<string> expandedNodes, out string selectedNode)
        {
            expandedNodes = new List<string>();
            selectedNode = null;
            
            try
            {
                if (Nodes != null)
                {
                    foreach (var node in Nodes)
                    {
                        CollectExpandedNodes(node as TreeListNode, expandedNodes);
                    }
                }

                if (FocusedNode != null)
                {
                    selectedNode = GetTreeNodeIdentifier(FocusedNode);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        public static string GetTreeNodeIdentifier(TreeListNode node)
        {
            string nodeIdentifier = null;

            try
            {
                if (node != null && node.Tag != null)
                {
                    nodeIdentifier = node.Tag.GetStrValObjDy(TreeNodeIdentifierKey);
                }

                return nodeIdentifier;
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        [DefaultValue(null)]
        [Browsable(false), DXBrowsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XtraSerializableProperty]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<string, TreeListNode> NodeIds
        {
            get
            {
                if (_nodeIds == null)
                {
                    _nodeIds = new Dictionary<string, TreeListNode>();
                }

                return _nodeIds;
            }
            set
            {
                _nodeIds = value;
            }
        }

        private void CollectNodeIds(TreeListNode rootNode = null)
        {
            TreeListNodes nodes = null;
            if(rootNode == null)
            {
                if(HasChildren)
                    nodes = Nodes;
            }
            else
            {
                if (rootNode.HasChildren)
                    nodes = rootNode.Nodes;
            }

            if (nodes != null)
            {
                foreach (TreeListNode node in nodes)
                {
                    string nodeIdentifier = GetTreeNodeIdentifier(node);
                    NodeIds[nodeIdentifier] = node;
                    CollectNodeIds(node);
                }
            }
        }

        public void SetTreeExpandedAndSelectedNodes(List<string> expandedNodes, string selectedNodeKey, int expandToLevel = -1)
        {
            Cursor currentCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;

                _currentExpandedNodes = expandedNodes;
                _currentSelectedNodeKey = selectedNodeKey;
                _currentSelectedNode = null;

                AfterExpand += OnAfterExpand;

                CollapseAll();
                if (expandToLevel > -1)
                {
                    ExpandToLevel(expandToLevel);
                }
                else
                {
                    RestoreExpandedAndSelected(Nodes);
                }
                ClearSelection();

                if(_currentSelectedNode == null) // select first node if not found
                {
                    _currentSelectedNode = Nodes[0];
                }

                FocusedNode = _currentSelectedNode;
                SelectNode(_currentSelectedNode);

            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
            finally
            {
                AfterExpand -= OnAfterExpand;
                _currentSelectedNodeKey = null;
                _currentExpandedNodes = null;
                _currentSelectedNode = null;
                Cursor = currentCursor;
                RaiseExpandCountFinished();
            }
        }

        private List<string> _currentExpandedNodes;
        private string _currentSelectedNodeKey;
        private TreeListNode _currentSelectedNode;

        public void OnAfterExpand(object sender, NodeEventArgs e)
        {
            try
            {
                if (e.Node?.Nodes != null)
                {
                    RestoreExpandedAndSelected(e.Node.Nodes);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        private void RestoreExpandedAndSelected(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                string key = GetTreeNodeIdentifier(node);
                var isExpanded = false;
                if(_currentExpandedNodes != null)
                {
                    isExpanded = _currentExpandedNodes.Contains(key);
                }

                if (isExpanded)
                {
                    RaiseExpandCount();
                    node.Expand();
                }

                if(!string.IsNullOrWhiteSpace(_currentSelectedNodeKey) && _currentSelectedNodeKey.Equals(key))
                {
                    _currentSelectedNode = node;
                }
            }
        }

        private void RaiseExpandCount()
        {
            TreeExpandedWhileRefresh?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseExpandCountFinished()
        {
            TreeExpandedWhileRefreshFinished?.Invoke(this, EventArgs.Empty);
        }

        private void OnPPMTreeListControl_StyleChanged(object sender, EventArgs e)
        {
            UpdateColorTheme(LookAndFeel.SkinName.GetColorSchemeFromSkinName());
        }

        public void UpdateColorTheme(ColorScheme scheme)
        {
            string skinName = scheme.GetSkinName();
            var multiSelectionMode = OptionsSelection.MultiSelect;
            _colors = new PaletteColors(scheme);

            LookAndFeel.SkinName = skinName;
            LookAndFeel.UseDefaultLookAndFeel = false;

            BackColor = _colors.BackColor;

            Appearance.SelectedRow.BackColor = multiSelectionMode ? _colors.TreeSelectedRowBackColor : _colors.TreeFocusedRowBackColor;
            Appearance.SelectedRow.Options.UseBackColor = true;

            Appearance.SelectedRow.ForeColor = _colors.ForeColor;
            Appearance.SelectedRow.Options.UseForeColor = true;


            Appearance.FocusedRow.BackColor = _colors.TreeFocusedRowBackColor;
            Appearance.FocusedRow.Options.UseBackColor = true;

            Appearance.FocusedRow.ForeColor = _colors.ForeColor;
            Appearance.FocusedRow.Options.UseForeColor = true;

            Appearance.HideSelectionRow.BackColor = multiSelectionMode ? _colors.TreeSelectedRowBackColor : _colors.TreeFocusedRowBackColor;
            Appearance.HideSelectionRow.Options.UseBackColor = true;

            Appearance.HideSelectionRow.ForeColor = _colors.ForeColor;
            Appearance.HideSelectionRow.Options.UseForeColor = true;

            Appearance.FocusedCell.BackColor = _colors.TreeFocusedRowBackColor;
            Appearance.FocusedCell.Options.UseBackColor = true;

            Appearance.FocusedCell.ForeColor = _colors.ForeColor;
            Appearance.FocusedCell.Options.UseForeColor = true;

            Appearance.Empty.BackColor = _colors.BackColor;
            Appearance.Empty.Options.UseBackColor = true;

            Appearance.Empty.ForeColor = _colors.ForeColor;
            Appearance.Empty.Options.UseForeColor = true;

            Appearance.Row.BackColor = _colors.BackColor;
            Appearance.Row.Options.UseBackColor = true;

            Appearance.Row.ForeColor = _colors.ForeColor;
            Appearance.Row.Options.UseForeColor = true;

            if(_treeListFindControl != null)
            {
                _treeListFindControl.UpdateColorTheme(scheme);
            }
        }

        private PaletteColors _colors;

        private void OnPPMTreeListControl_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (_colors != null)
            {
                if (Selection.Contains(e.Node))
                {
                    e.Appearance.BackColor = _colors.TreeFocusedRowBackColor;
                }
                else
                {
                    e.Appearance.BackColor = _colors.BackColor;
                }
            }
        }

        private static void CollectExpandedNodes(TreeListNode node, List<string> expandedNodes)
        {
            try
            {
                if (node != null && expandedNodes != null)
                {
                    if (node.Expanded)
                    {
                        expandedNodes.Add(GetTreeNodeIdentifier(node));

                        if (node.Nodes != null)
                        {
                            foreach (var childNode in node.Nodes)
                            {
                                CollectExpandedNodes(childNode as TreeListNode, expandedNodes);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        private bool _useOnOffToggle = true;
        /// <summary>
        /// Gets or sets whether the On/Off toggle button should be shown.
        /// </summary>
        [Description("Gets or sets whether the On/Off toggle button should be shown.")]
        [DefaultValue(true)]
        [Category("Find Properties")]
        [XtraSerializableProperty]
        public bool UseOnOffToggle
        {
            get
            {
                if (FindControl != null) { _useOnOffToggle = FindControl.UseOnOffToggle; }
                return _useOnOffToggle;
            }
            set
            {
                _useOnOffToggle = value;
                if (FindControl != null) { FindControl.UseOnOffToggle = _useOnOffToggle; }
            }
        }
#endregion

        public void RaiseBeforeSearchPopup()
        {
            BeforeSearchPopup?.Invoke(this, new EventArgs());
        }

        public void RaiseSearchPopupClosed(PopupCloseMode closeMode)
        {
            SearchPopupClosed?.Invoke(this, new ClosedEventArgs(closeMode));
        }

        public void RaiseSearchStarting()
        {
            SearchStarting?.Invoke(this, new EventArgs());
        }

        public void RaiseSearchFinished()
        {
            SearchFinished?.Invoke(this, new EventArgs());
        }

        public void RaiseSearchCleared()
        {
            SearchCleared?.Invoke(this, EventArgs.Empty);
        }
    }
}
