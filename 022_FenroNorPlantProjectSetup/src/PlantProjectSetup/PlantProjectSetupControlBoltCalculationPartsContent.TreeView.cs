/*
 * Handles the parts tree of the bolt calculation setup form: it enables the tree toolbar, adds,
 * deletes, restores and hides specs and their child parts, and draws error marks, tooltips, cell
 * styles and expand buttons for each node. Each action changes the selected parts, sets the new
 * selection, calls UpdateTreeData to rebuild the nodes and raises the has-changes event.
 * TreeCompare orders sibling nodes by name under the sort flags. Expanded parts are tracked by
 * Guid in _expandedTreeNodes. The focus helpers at the end save the focused tree or grid cell, so
 * the editor can be reopened once the controls have been rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils;
using ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        #region View UI
        /// <summary>
        /// Recomputes toolbar state from the current selection; the button click handlers call it
        /// again after they change deleted flags, so it stays in sync.
        /// </summary>
        private void UpdateTreeTopButtonsState()
        {
            bool hasItemsInTree = _tlPartsTree.Nodes.Count > 0;
            // The toolbar stays usable with no selection only when the tree is empty, so the first
            // spec can still be added; a non-empty tree with nothing selected disables it.
            bool enabled = SelectedTreeData != null || !hasItemsInTree;
            _tbPartsTree.Enabled = enabled;
            if (enabled)
            {
                // New specs are created at the top level, so Add is offered only when the
                // selection is a spec or nothing is selected.
                bool addButtonEnabled =
                    SelectedTreeData == null || SelectedTreeData.ClassType == BoltPartsClassType.Spec;

                // The two flag combinations give the candidate sets for Delete and Restore; each
                // button is enabled only when its set is not empty.
                var seletedDefsForDelete = GetSelectedDefinitions(true, false);
                var seletedDefsForRestore = GetSelectedDefinitions(false, true);

                _tbPartsTree.AddBtn.Enabled = enabled && addButtonEnabled;
                _tbPartsTree.DeleteBtn.Enabled = seletedDefsForDelete.Count > 0;
                var recoverableExist = seletedDefsForRestore.Count > 0;
                _tbPartsTree.RestoreBtn.Enabled = recoverableExist;
                _tbPartsTree.ShowDeletedBtn.Enabled = HasDeleted;
                // Tooltips are rewritten only for a single selection; with several nodes selected
                // they keep whatever text they had before.
                if (_tlPartsTree.Selection.Count == 1)
                {
                    string property = PlantToolsResources.BoltCalculationSetup_Standard_Property;

                    switch (SelectedTreeData.ClassType)
                    {
                        case BoltPartsClassType.Spec:
                            property = PlantToolsResources.BoltCalculationSetup_Spec_Property;
                            break;
                        case BoltPartsClassType.FlangeStandard:
                            property = PlantToolsResources.BoltCalculationSetup_FlangeStandard_Property;
                            break;
                        case BoltPartsClassType.Joint:
                            property = PlantToolsResources.BoltCalculationSetup_Joint_Property;
                            break;
                        case BoltPartsClassType.PressureClass:
                            property = PlantToolsResources.BoltCalculationSetup_PressureClass_Property;
                            break;
                        case BoltPartsClassType.NominalDiameter:
                            property = PlantToolsResources.BoltCalculationSetup_NominalDiameter_Property;
                            break;
                        default:
                            property = PlantToolsResources.BoltCalculationSetup_Standard_Property;
                            break;
                    }

                    _tbPartsTree.DeleteBtn_ToolTip = string.Format(
                        PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, property);

                    // The default spec cannot really be deleted (see the delete handler), so its
                    // tooltip adds an extra line saying so.
                    if (SelectedTreeData.ClassType == BoltPartsClassType.Spec &&
                        SelectedTreeData.Name == BoltPartsSpec.DefaultSpecName)
                    {
                        _tbPartsTree.DeleteBtn_ToolTip += "\n" +
                                                         PlantToolsResources
                                                             .PlantProjectSetupControl_DeleteBtn_ToolTip_DefaultAdd;
                    }

                    _tbPartsTree.RestoreBtn_ToolTip = string.Format(
                        PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, property);
                }
            }

            // This runs after all the enabling above, so locked mode overrides any button that was
            // just enabled.
            if (_plantProjectSetupControl.LockedMode)
            {
                _tbPartsTree.LockUI();
            }
        }

        private void OnAddTreeItemBtn_Click(object sender, EventArgs e)
        {
            // Only the returned name is used; the out value is discarded.
            string newSpecName = GenerateNewSpecName(BoltParts, out _);
            var spec = BoltParts.AddSpec(newSpecName, null);
            // Selection is set before the rebuild, so UpdateTreeData can focus the new spec's
            // node.
            SelectedTreeData = spec;

            // The previous fresh-added marker is reset before the new spec is recorded, so the
            // reset does not touch the spec just created.
            ResetFreshAddedTreeNode();
            _lastFreshAddedTreeNode = spec;
            spec.IsFreshAdded = true;

            UpdateTreeData(false);
            RaiseNotifyHasChangesEvent();
        }

        private void OnDeleteTreeItemBtn_Click(object sender, EventArgs e)
        {
            if (SelectedTreeData == null)
            {
                return;
            }

            // Each selected part is marked deleted; the extra arguments are passed on to
            // SetIsDeleted unchanged.
            foreach (var part in GetSelectedDefinitions(false, false))
            {
                part.SetIsDeleted(true, true);

                // The default spec is marked deleted and then immediately un-marked, so it always
                // survives a delete, even in a multi-selection.
                if (part.ClassType == BoltPartsClassType.Spec && part.Name == BoltPartsSpec.DefaultSpecName)
                {
                    part.SetIsDeleted(false, false);
                }

                // When deleted nodes are hidden, the selection moves off the removed node: next
                // sibling first, then previous sibling, then parent. Otherwise the selection would
                // point at a node that is about to disappear.
                if (!ShowMarkedForRemovedTreeNodes)
                {
                    var nodeToSelect = SelectedTreeNode.NextNode;
                    if (nodeToSelect == null)
                    {
                        nodeToSelect = SelectedTreeNode.PrevNode;
                    }

                    if (nodeToSelect == null)
                    {
                        nodeToSelect = SelectedTreeNode.ParentNode;
                    }

                    SelectedTreeNode = nodeToSelect;
                }
            }

            // Rebuild before refreshing the buttons, so the Delete and Restore candidates reflect
            // the new flags.
            UpdateTreeData(false);

            UpdateTreeTopButtonsState();
            RaiseNotifyHasChangesEvent();
        }

        private void OnRestoreTreeItemBtn_Click(object sender, EventArgs e)
        {
            if (SelectedTreeData != null)
            {
                // Only parts that the restore query returns are un-deleted; other selected parts
                // are left as they are.
                foreach (var part in GetSelectedDefinitions(false, true))
                {
                    part.SetIsDeleted(false, true);
                }

                UpdateTreeData(false);

                UpdateTreeTopButtonsState();
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Toggles whether deleted parts are shown; on hiding, it first moves the selection to a
        /// node that stays visible.
        /// </summary>
        private void OnShowDeletedTreeItemBtn_Click(object sender, EventArgs e)
        {
            ShowMarkedForRemovedTreeNodes = _tbPartsTree.ShowDeletedBtn_Checked;

            if (!ShowMarkedForRemovedTreeNodes)
            {
                // Collects nodes already reached in the walk, so it cannot go back and forth
                // between two deleted siblings.
                List<TreeListNode> processedParents = new List<TreeListNode>();

                TreeListNode nodeIterator = SelectedTreeNode;
                TreeListNode nodeToSelect = SelectedTreeNode;
                TreeListNode firstVisibleNode = SelectedTreeNode;

                BoltPartsBase nodeData = nodeToSelect.Tag as BoltPartsBase;

                // Walks away from a deleted selection: next sibling, then previous sibling, then
                // parent, skipping nodes already reached, until it lands on a part that is not
                // deleted or runs out of nodes. Example: if selected A is deleted and its next
                // sibling B is not, the first pass reaches B, and B becomes the selection.
                do
                {
                    if (nodeData != null && nodeData.IsDeleted)
                    {
                        TreeListNode newNodeToSelect = nodeIterator.NextNode;
                        nodeToSelect = newNodeToSelect;
                        if (nodeToSelect == null || processedParents.Contains(newNodeToSelect))
                        {
                            newNodeToSelect = nodeIterator.PrevNode;
                            nodeToSelect = newNodeToSelect;
                        }

                        if (nodeToSelect == null || processedParents.Contains(newNodeToSelect))
                        {
                            newNodeToSelect = nodeIterator.ParentNode;
                            nodeToSelect = newNodeToSelect;
                        }

                        if (nodeToSelect != null)
                        {
                            nodeData = nodeToSelect.Tag as BoltPartsBase;
                            // This keeps the candidate just reached, so the final selection is
                            // the node the walk stopped on.
                            firstVisibleNode = nodeToSelect;
                            
                            nodeIterator = nodeToSelect;
                            processedParents.Add(nodeIterator);
                        }
                        else
                        {
                            // No candidate is left, so the loop ends and the last node reached
                            // stays as the selection.
                            nodeData = null;
                        }
                    }
                } while (nodeData != null && nodeData.IsDeleted);
                
                SelectedTreeNode = firstVisibleNode;
            }

            // Rebuild in both cases, so the tree shows or hides deleted nodes to match the toggle.
            UpdateTreeData(false);
        }


        /// <summary>
        /// Supplies tooltips for tree cells: none for the action column, fixed text for the lug
        /// column, and otherwise a part's error text for the main column, falling back to the
        /// part's general tooltip.
        /// </summary>
        private void OnStandards_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == _tlPartsTree)
            {
                TreeListHitInfo hi = _tlPartsTree.CalcHitInfo(e.ControlMousePosition);

                if (hi.HitInfoType == HitInfoType.Cell)
                {
                    // The cell info object identifies the hovered cell, so the tooltip is
                    // refreshed when the mouse moves to another cell.
                    object o = new TreeListCellToolTipInfo(hi.Node, hi.Column, null);

                    BoltPartsBase part = hi.Node.Tag as BoltPartsBase;
                    string toolTipText = null;
                    if (part != null)
                    {
                        if (hi.Column == _tlPartsTreeActionColumn)
                        {
                            // Returning here leaves e.Info unset, so action-column cells show no
                            // tooltip.
                            return;
                        }

                        if (hi.Column == _tlPartsTreeIsLugSetColumn)
                        {
                            toolTipText = PlantToolsResources.BoltCalculationSetup_IsLugCollection_Property;
                        }
                        else
                        {
                            string customToolTipText = null;

                            switch (part.ClassType)
                            {
                                case BoltPartsClassType.Spec:
                                    var spec = part as BoltPartsSpec;
                                    if (hi.Column == _tlPartsTreeMainColumn)
                                    {
                                        customToolTipText = spec.SpecErrorText;
                                    }

                                    break;
                                case BoltPartsClassType.FlangeStandard:
                                    var flangeStandard = part as BoltPartsFlangeStandard;
                                    if (hi.Column == _tlPartsTreeMainColumn)
                                    {
                                        customToolTipText = flangeStandard.FlangeStandardErrorText;
                                    }

                                    break;
                                case BoltPartsClassType.Joint:
                                    var joint = part as BoltPartsJoint;
                                    if (hi.Column == _tlPartsTreeMainColumn)
                                    {
                                        customToolTipText = joint.JointErrorText;
                                    }

                                    break;
                                case BoltPartsClassType.PressureClass:
                                    var pressure = part as BoltPartsPressure;
                                    if (hi.Column == _tlPartsTreeMainColumn)
                                    {
                                        customToolTipText = pressure.PressureClassErrorText;
                                    }

                                    break;
                                case BoltPartsClassType.NominalDiameter:
                                    var diameter = part as BoltPartsDiameter;
                                    if (hi.Column == _tlPartsTreeMainColumn)
                                    {
                                        customToolTipText = diameter.NominalDiameterErrorText;
                                    }

                                    break;
                            }

                            // An empty error text counts as none, so the general tooltip is shown
                            // instead.
                            toolTipText = string.IsNullOrEmpty(customToolTipText) ? part.ToolTip : customToolTipText;
                        }
                    }

                    // A node whose tag is not a bolt part still gets an info object, but with null
                    // text.
                    e.Info = new ToolTipControlInfo(o, toolTipText);
                }
            }
        }

        /// <summary>
        /// Orders two parts by name for the tree sort. Upper-casing makes the case-insensitive mode
        /// work. The default spec name is kept first. Natural or plain comparison is chosen by
        /// flag, and the descending flag reverses the sign.
        /// </summary>
        public int TreeCompare(BoltPartsBase firstNode, BoltPartsBase secondNode)
        {
            int result;
            if (firstNode != null && secondNode != null)
            {
                var defNameForCompare = _isTreeSortIgnoreCase
                    ? BoltPartsSpec.DefaultSpecName.ToUpper()
                    : BoltPartsSpec.DefaultSpecName;

                var nameFFN = _isTreeSortIgnoreCase ? firstNode.Name.ToUpper() : firstNode.Name;
                var nameTSN = _isTreeSortIgnoreCase ? secondNode.Name.ToUpper() : secondNode.Name;
                if (firstNode.ClassType == BoltPartsClassType.Spec && firstNode.ClassType == BoltPartsClassType.Spec)
                {
                    // Equal names return 0 at once, so the default-name checks below only run for
                    // two different names.
                    if (nameFFN.CompareTo(nameTSN) == 0)
                    {
                        return 0;
                    }

                    // These returns bypass the descending flip, so the default spec stays first in
                    // both sort directions.
                    if (nameFFN == defNameForCompare)
                    {
                        return -1;
                    }

                    if (nameTSN == defNameForCompare)
                    {
                        return 1;
                    }
                }


                if (_isTreeSortNatural)
                {
                    result = StringUtils.NaturalCompare(nameFFN, nameTSN, _treeSortDict);
                }
                else
                {
                    // Plain comparison goes character by character: "Spec10" comes before "Spec2"
                    // because '1' sorts before '2'.
                    result = nameFFN.CompareTo(nameTSN);
                }

                return _isTreeSortDescending ? -result : result;
            }
            

            // Null parts sort after real ones when ascending and before them when descending.
            if (firstNode != null)
            {
                return _isTreeSortDescending ? 1 : -1;
            }

            if (secondNode != null)
            {
                return _isTreeSortDescending ? -1 : 1;
            }

            return 0;
        }

        /// <summary>
        /// Chooses the in-place editor per cell from the part and column; a node without a part
        /// keeps the column's default editor.
        /// </summary>
        private void OnPartsTree_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            var part = e.Node.Tag as BoltPartsBase;
            if (part != null)
            {
                e.RepositoryItem = GetRepositoryItemEditor(part, e.Column);
            }
        }

        /// <summary>
        /// Adds an error or warning icon to the main column's cell. A part's own error shows the
        /// critical icon with its message. Otherwise HasErrors shows the warning image, with no
        /// message text.
        /// </summary>
        private void OnPartsTree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            bool warningVisible = false;
            string errorMessage = null;

            BoltPartsBase part = e.Node.Tag as BoltPartsBase;
            switch (part.ClassType)
            {
                case BoltPartsClassType.Spec:
                    var spec = part as BoltPartsSpec;
                    if (e.Column == _tlPartsTreeMainColumn)
                    {
                        if (spec.SpeceHasError)
                        {
                            errorMessage = spec.SpecErrorText;
                        }
                        else if (spec.HasErrors)
                        {
                            warningVisible = true;
                        }
                    }

                    break;
                case BoltPartsClassType.FlangeStandard:
                    var flangeStandard = part as BoltPartsFlangeStandard;
                    if (e.Column == _tlPartsTreeMainColumn)
                    {
                        if (flangeStandard.FlangeStandardeHasError)
                        {
                            errorMessage = flangeStandard.FlangeStandardErrorText;
                        }
                        else if (flangeStandard.HasErrors)
                        {
                            warningVisible = true;
                        }
                    }

                    break;
                case BoltPartsClassType.Joint:
                    var joint = part as BoltPartsJoint;
                    if (e.Column == _tlPartsTreeMainColumn)
                    {
                        if (joint.JointHasError)
                        {
                            errorMessage = joint.JointErrorText;
                        }
                        else if (joint.HasErrors)
                        {
                            warningVisible = true;
                        }
                    }

                    break;
                case BoltPartsClassType.PressureClass:
                    var pressure = part as BoltPartsPressure;
                    if (e.Column == _tlPartsTreeMainColumn)
                    {
                        if (pressure.PressureClassHasError)
                        {
                            errorMessage = pressure.PressureClassErrorText;
                        }
                        else if (pressure.HasErrors)
                        {
                            warningVisible = true;
                        }
                    }

                    break;
                case BoltPartsClassType.NominalDiameter:
                    var diameter = part as BoltPartsDiameter;
                    if (e.Column == _tlPartsTreeMainColumn)
                    {
                        if (diameter.NominalDiameterHasError)
                        {
                            errorMessage = diameter.NominalDiameterErrorText;
                        }
                        else if (diameter.HasErrors)
                        {
                            warningVisible = true;
                        }
                    }

                    break;
            }

            //Any error
            if (!string.IsNullOrEmpty(errorMessage) | warningVisible)
            {
                e.EditViewInfo.ErrorIconText = errorMessage;
                e.EditViewInfo.ShowErrorIcon = true;
                e.EditViewInfo.FillBackground = true;
                // The warning image wins whenever warningVisible is set; that only happens when no
                // own error was found.
                e.EditViewInfo.ErrorIcon = warningVisible
                    ? PlantToolsResources.Image_Warning_16x16
                    : DXErrorProvider.GetErrorIconInternal(ErrorType.Critical);
                // The view info is recalculated after the icon settings change, so the icon gets
                // room in the cell layout. e.Handled is not set, so default drawing still runs
                // with these settings.
                e.EditViewInfo.CalcViewInfo(e.Graphics);
            }
        }

        /// <summary>
        /// Colors each row from the part's state flags; customColor stays null here, and the two
        /// other flags are always false for this tree.
        /// </summary>
        private void OnPartsTree_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            BoltPartsBase part = e.Node.Tag as BoltPartsBase;
            if (part != null)
            {
                string customColor = null;
                PlantProjectSetup.SetRowCellStyle(e.Appearance, part.IsDeleted, !part.IsRemovable, part.IsNew,
                    part.IsFreshAdded, part.IsModified, false, false, customColor);
            }
        }

        private void UpdatePartsTreeColumnWidth()
        {
            // Called after focus is restored, so columns refit to the refreshed content.
            _tlPartsTree.BestFitColumns(true);
        }

        private void OnPartsTree_AfterExpand(object sender, NodeEventArgs e)
        {
        }

        private void OnPartsTree_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            PartsTree_BeforeExpand(e.Node);
        }

        /// <summary>
        /// Records the part's Guid as expanded and selects it. The Guid is recorded only on the
        /// first expansion. If the node reports children but has no child nodes yet, the tree is
        /// rebuilt so the children get created on demand.
        /// </summary>
        private void PartsTree_BeforeExpand(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            Guid guid = (node.Tag as BoltPartsBase).Guid;
            SelectedTreeData = node.Tag as BoltPartsBase;

            if (!_expandedTreeNodes.Contains(guid))
            {
                _expandedTreeNodes.Add(guid);
                if (node.HasChildren && node.Nodes.Count == 0)
                {
                    UpdateTreeData(false);
                }
            }
        }


        private void OnPartsTree_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            PartsTree_BeforeCollapse(e.Node);
        }

        /// <summary>
        /// Collapsing selects the part and removes its Guid, so later rebuilds no longer treat it
        /// as expanded.
        /// </summary>
        private void PartsTree_BeforeCollapse(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            Guid guid = (node.Tag as BoltPartsBase).Guid;
            SelectedTreeData = node.Tag as BoltPartsBase;
            if (_expandedTreeNodes.Contains(guid))
            {
                _expandedTreeNodes.Remove(guid);
            }
        }


        /// <summary>
        /// Draws the expand button with one of four images: expanded or collapsed when the part has
        /// its children loaded, and minus or plus when it does not.
        /// </summary>
        private void OnTreeList_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
        {
            BoltPartsBase part = e.Node.Tag as BoltPartsBase;
            bool hasChilds = part != null && part.HasChildsLoaded;
            Image image;
            if (e.Expanded)
            {
                image = hasChilds ? _nodeStateImgList.Images[TREESTATE_EXPANDED] : _nodeStateImgList.Images[TREESTATE_MINUS];
            }
            else
            {
                image = hasChilds ? _nodeStateImgList.Images[TREESTATE_COLLAPSED] : _nodeStateImgList.Images[TREESTATE_PLUS];
            }

            // The image is drawn over the whole button bounds, and e.Handled stops the default
            // button from being drawn over it.
            e.Graphics.FillRectangle(Brushes.Transparent, e.Bounds);
            var imageBounds = e.Bounds;
            e.Graphics.DrawImage(image, imageBounds);

            e.Handled = true;
        }
        #endregion

        #region View and Control Logic
        /// <summary>
        /// Finds the focused control by recursing depth-first through child controls. It returns
        /// true once one is stored, and if one is already stored it returns at once. So the first
        /// stored focus is kept until ClearStoredLastFocusedEditorControl runs.
        /// </summary>
        internal bool StoreLastFocusedEditorControl(Control obj = null)
        {
            if (_lastFocusedEditorControl != null)
            {
                return true;
            }

            if (obj == null)
            {
                obj = this;
            }

            // The stored field is already null at this point, so this resets the tree and grid
            // details from any earlier store.
            ClearStoredLastFocusedEditorControl();
            foreach (Control childObj in obj.Controls)
            {
                if (childObj.Focused)
                {
                    _lastFocusedEditorControl = childObj;

                    Control parent = childObj;
                    // Walks up to this form. If the focused control sits inside a TreeList or
                    // GridControl, the container and its focused cell are stored instead of the
                    // inner editor, because that editor is not kept when the tree or grid
                    // rebuilds. The walk breaks at the first container it finds, so at most one of
                    // the tree or grid details is set.
                    while (parent.Parent != this)
                    {
                        parent = parent.Parent;
                        if (parent is DevExpress.XtraTreeList.TreeList)
                        {
                            _lastFocusedEditorControlTreeList = parent as DevExpress.XtraTreeList.TreeList;
                            _lastFocusedEditorControlTreeListNode = _lastFocusedEditorControlTreeList.FocusedNode;
                            _lastFocusedEditorControlTreeListColumn = _lastFocusedEditorControlTreeList.FocusedColumn;
                            _lastFocusedEditorControl = _lastFocusedEditorControlTreeList;
                            break;
                        }

                        if (parent is DevExpress.XtraGrid.GridControl)
                        {
                            DevExpress.XtraGrid.GridControl gc = parent as DevExpress.XtraGrid.GridControl;
                            _lastFocusedEditorControlGridView = gc.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                            _lastFocusedEditorControlGridViewRowHandle = _lastFocusedEditorControlGridView.FocusedRowHandle;
                            _lastFocusedEditorControlGridViewColumn = _lastFocusedEditorControlGridView.FocusedColumn;
                            _lastFocusedEditorControl = gc;
                            break;
                        }
                    }

                    return true;
                }

                // Recursion reaches focused controls nested deeper than direct children.
                if (StoreLastFocusedEditorControl(childObj))
                {
                    return true;
                }
            }

            return false;
        }

        internal void ClearStoredLastFocusedEditorControl()
        {
            _lastFocusedEditorControl = null;

            _lastFocusedEditorControlTreeList = null;
            _lastFocusedEditorControlTreeListNode = null;
            _lastFocusedEditorControlTreeListColumn = null;

            _lastFocusedEditorControlGridView = null;
            // A row handle of -1 means that no grid row is stored.
            _lastFocusedEditorControlGridViewRowHandle = -1;
            _lastFocusedEditorControlGridViewColumn = null;
        }

        /// <summary>
        /// Puts focus back after a rebuild. It focuses the stored control and makes
        /// SelectedTreeNode the single selected and focused node. It then reopens the editor on the
        /// stored tree column or grid cell. Stored state is not cleared here.
        /// </summary>
        internal void RestoreLastFocusedEditorControl()
        {
            if (_lastFocusedEditorControl != null)
            {
                _lastFocusedEditorControl.Focus();

                TreeListNode nodeToSelect = SelectedTreeNode;
                // Selection is replaced rather than extended, so a multi-selection made before the
                // rebuild is not kept.
                _tlPartsTree.Selection.Set(new ArrayList() { nodeToSelect });
                _tlPartsTree.FocusedNode = nodeToSelect;

                // Show editor for tree list
                if (_lastFocusedEditorControlTreeList != null && _lastFocusedEditorControlGridView == null)
                {
                    _tlPartsTree.FocusedColumn = _lastFocusedEditorControlTreeListColumn;
                    _tlPartsTree.ShowEditor();
                }

                _tlPartsTree.Refresh();
                UpdatePartsTreeColumnWidth();

                // The grid case restores the saved row and column before opening its editor, so
                // the editor opens on the same cell as before.
                if (_lastFocusedEditorControlGridView != null)
                {
                    _lastFocusedEditorControlGridView.FocusedRowHandle = _lastFocusedEditorControlGridViewRowHandle;
                    _lastFocusedEditorControlGridView.FocusedColumn = _lastFocusedEditorControlGridViewColumn;
                    _lastFocusedEditorControlGridView.ShowEditor();
                }
            }
        }
        #endregion
    }
}
