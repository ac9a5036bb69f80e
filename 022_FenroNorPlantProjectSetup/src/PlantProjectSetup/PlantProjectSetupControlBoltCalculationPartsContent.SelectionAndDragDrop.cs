/*
 * Turns the bolt-parts tree's selection into a list of diameters, handles the tree's Excel export
 * and import menu items, and lets the user drag parts within the tree. The tree has five levels:
 * spec, flange standard, joint, pressure class and nominal diameter. Each node's Tag holds the
 * matching BoltPartsBase object. SelectedBoltParts turns whatever mix of levels is selected into
 * one flat, duplicate-free list of diameters and caches it in _selectedBoltParts.
 * InitPartsContentDragAndDrop wires the drag handlers: BeforeDragNode starts the drag, DragOver
 * picks copy, move or none and resets _extendChildren, and DragDrop applies the change and
 * refreshes the tree.
 */
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltParts;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : FenroNor.PlantToolsCommon.XtraFormWithHelpButton
    {
        /// <summary>
        /// Diameters covered by the current tree selection: diameters selected directly, plus every
        /// diameter under any selected ancestor that is still counted as a whole.
        /// </summary>
        public List<BoltPartsDiameter> SelectedBoltParts
        {
            get
            {
                // The list is built only on the first read. Later reads return the same list until
                // _selectedBoltParts is set back to null, so selection changes made after that are
                // not seen here.
                if (_selectedBoltParts == null)
                {
                    _selectedBoltParts = new List<BoltPartsDiameter>();

                    // These lists hold ancestors that were selected as nodes themselves. Each one
                    // may later be dropped, or expanded down to all its diameters.
                    List<BoltPartsSpec> selectedSpecs = new List<BoltPartsSpec>();
                    List<BoltPartsFlangeStandard> selectedFlangeStandards = new List<BoltPartsFlangeStandard>();
                    List<BoltPartsJoint> selectedJoints = new List<BoltPartsJoint>();
                    List<BoltPartsPressure> selectedPressures = new List<BoltPartsPressure>();

                    // Directly selected diameters are grouped here by spec, flange standard, joint
                    // and pressure class. This lets the second pass count, at each level, how many
                    // children have at least one selected diameter.
                    Dictionary<BoltPartsSpec, Dictionary<BoltPartsFlangeStandard, Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>>> selection =
                        new Dictionary<BoltPartsSpec, Dictionary<BoltPartsFlangeStandard, Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>>>();
                    foreach (TreeListNode selectedNode in _tlPartsTree.Selection)
                    {
                        // Each selected node's Tag is expected to be a BoltPartsBase. Its
                        // ClassType picks the branch, and Contains keeps each list free of
                        // repeats.
                        BoltPartsBase boltPart = selectedNode.Tag as BoltPartsBase;
                        switch (boltPart.ClassType)
                        {
                            case BoltPartsClassType.Spec:
                                {
                                    BoltPartsSpec boltPartsSpec = selectedNode.Tag as BoltPartsSpec;
                                    if (!selectedSpecs.Contains(boltPartsSpec))
                                    {
                                        selectedSpecs.Add(boltPartsSpec);
                                    }
                                }
                                break;
                            case BoltPartsClassType.FlangeStandard:
                                {
                                    BoltPartsFlangeStandard boltPartsFlangeStandard = selectedNode.Tag as BoltPartsFlangeStandard;
                                    if (!selectedFlangeStandards.Contains(boltPartsFlangeStandard))
                                    {
                                        selectedFlangeStandards.Add(boltPartsFlangeStandard);
                                    }
                                }
                                break;
                            case BoltPartsClassType.Joint:
                                {
                                    BoltPartsJoint boltPartsJoint = selectedNode.Tag as BoltPartsJoint;
                                    if (!selectedJoints.Contains(boltPartsJoint))
                                    {
                                        selectedJoints.Add(boltPartsJoint);
                                    }
                                }
                                break;
                            case BoltPartsClassType.PressureClass:
                                {
                                    BoltPartsPressure boltPartsPressure = selectedNode.Tag as BoltPartsPressure;
                                    if (!selectedPressures.Contains(boltPartsPressure))
                                    {
                                        selectedPressures.Add(boltPartsPressure);
                                    }
                                }
                                break;
                            case BoltPartsClassType.NominalDiameter:
                                {
                                    BoltPartsDiameter boltPartsDiameter = selectedNode.Tag as BoltPartsDiameter;
                                    // The four-step Parent chain is expected to be complete for
                                    // every diameter, from pressure class up to spec.
                                    BoltPartsPressure boltPartsPressure = boltPartsDiameter.Parent;
                                    BoltPartsJoint boltPartsJoint = boltPartsPressure.Parent;
                                    BoltPartsFlangeStandard boltPartsFlangeStandard = boltPartsJoint.Parent;
                                    BoltPartsSpec boltPartsSpec = boltPartsFlangeStandard.Parent;

                                    Dictionary<BoltPartsFlangeStandard, Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>> dicBoltPartsSpec = null;
                                    // Each level uses get-or-create, so diameters that share
                                    // ancestors end up in the same inner collections.
                                    if (selection.ContainsKey(boltPartsSpec))
                                    {
                                        dicBoltPartsSpec = selection[boltPartsSpec];
                                    }
                                    else
                                    {
                                        dicBoltPartsSpec = new Dictionary<BoltPartsFlangeStandard, Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>>();
                                        selection[boltPartsSpec] = dicBoltPartsSpec;
                                    }

                                    Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>> dicBoltPartsFlangeStandard = null;
                                    if (dicBoltPartsSpec.ContainsKey(boltPartsFlangeStandard))
                                    {
                                        dicBoltPartsFlangeStandard = dicBoltPartsSpec[boltPartsFlangeStandard];
                                    }
                                    else
                                    {
                                        dicBoltPartsFlangeStandard = new Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>();
                                        dicBoltPartsSpec[boltPartsFlangeStandard] = dicBoltPartsFlangeStandard;
                                    }

                                    Dictionary<BoltPartsPressure, List<BoltPartsDiameter>> dicBoltPartsJoint = null;
                                    if (dicBoltPartsFlangeStandard.ContainsKey(boltPartsJoint))
                                    {
                                        dicBoltPartsJoint = dicBoltPartsFlangeStandard[boltPartsJoint];
                                    }
                                    else
                                    {
                                        dicBoltPartsJoint = new Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>();
                                        dicBoltPartsFlangeStandard[boltPartsJoint] = dicBoltPartsJoint;
                                    }

                                    List<BoltPartsDiameter> lstDiameteres = null;
                                    if (dicBoltPartsJoint.ContainsKey(boltPartsPressure))
                                    {
                                        lstDiameteres = dicBoltPartsJoint[boltPartsPressure];
                                    }
                                    else
                                    {
                                        lstDiameteres = new List<BoltPartsDiameter>();
                                        dicBoltPartsJoint[boltPartsPressure] = lstDiameteres;
                                    }

                                    // The same diameter can appear only once per pressure class
                                    // even if it shows up twice in the selection.
                                    if (!lstDiameteres.Contains(boltPartsDiameter))
                                    {
                                        lstDiameteres.Add(boltPartsDiameter);
                                    }
                                }
                                break;
                        }
                    }

                    // Second pass: it adds the directly selected diameters to the result, then
                    // drops any selected ancestor whose child count differs from the number of its
                    // children holding selected diameters. A dropped ancestor contributes only the
                    // diameters picked under it, not all of them.
                    foreach (KeyValuePair<BoltPartsSpec, Dictionary<BoltPartsFlangeStandard, Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>>> keyValuePairSpec in selection)
                    {
                        foreach (KeyValuePair<BoltPartsFlangeStandard, Dictionary<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>>> keyValuePairFlangeStandard in keyValuePairSpec.Value)
                        {
                            foreach (KeyValuePair<BoltPartsJoint, Dictionary<BoltPartsPressure, List<BoltPartsDiameter>>> keyValuePairJoint in keyValuePairFlangeStandard.Value)
                            {
                                foreach (KeyValuePair<BoltPartsPressure, List<BoltPartsDiameter>> keyValuePairPressure in keyValuePairJoint.Value)
                                {
                                    foreach (BoltPartsDiameter boltPartsDiameter in keyValuePairPressure.Value)
                                    {
                                        if (!_selectedBoltParts.Contains(boltPartsDiameter))
                                        {
                                            _selectedBoltParts.Add(boltPartsDiameter);
                                        }

                                        // Example: pressure class P has diameters D1, D2 and D3.
                                        // If P and D1 are selected, 3 ≠ 1, so P is removed and
                                        // only D1 is returned. If only P is selected, P never
                                        // enters this dictionary, stays selected and later expands
                                        // to D1–D3.
                                        BoltPartsPressure partPressure = keyValuePairPressure.Key;
                                        if (selectedPressures.Contains(partPressure))
                                        {
                                            if (partPressure.NominalDiameters.Count != keyValuePairPressure.Value.Count)
                                            {
                                                selectedPressures.Remove(partPressure);
                                            }
                                        }
                                    }

                                    // This check sits inside the pressure loop, so it runs once
                                    // per pressure entry. Repeating it changes nothing after the
                                    // first removal.
                                    BoltPartsJoint partJoint = keyValuePairJoint.Key;
                                    if (selectedJoints.Contains(partJoint))
                                    {
                                        if (partJoint.PressureClasses.Count != keyValuePairJoint.Value.Count)
                                        {
                                            selectedJoints.Remove(partJoint);
                                        }
                                    }
                                }

                                // The count compares joints holding selected diameters with all
                                // joints of the flange standard. It does not check whether every
                                // diameter beneath is selected.
                                BoltPartsFlangeStandard partFlangeStandard = keyValuePairFlangeStandard.Key;
                                if (selectedFlangeStandards.Contains(partFlangeStandard))
                                {
                                    if (partFlangeStandard.Joints.Count != keyValuePairFlangeStandard.Value.Count)
                                    {
                                        selectedFlangeStandards.Remove(partFlangeStandard);
                                    }
                                }
                            }

                            // A spec with one flange standard passes this test as soon as any
                            // diameter beneath it is selected. It then stays and expands to
                            // everything under it.
                            BoltPartsSpec partSpec = keyValuePairSpec.Key;
                            if (selectedSpecs.Contains(partSpec))
                            {
                                if (partSpec.FlangeStandards.Count != keyValuePairSpec.Value.Count)
                                {
                                    selectedSpecs.Remove(partSpec);
                                }
                            }
                        }
                    }

                    // The expansion runs top-down in a set order. Flange standards added by a spec
                    // are then expanded by the next loop, and so on down to diameters.
                    foreach (BoltPartsSpec boltPartsSpec in selectedSpecs)
                    {
                        foreach (BoltPartsFlangeStandard boltPartsFlangeStandard in boltPartsSpec.FlangeStandards)
                        {
                            if (!selectedFlangeStandards.Contains(boltPartsFlangeStandard))
                            {
                                selectedFlangeStandards.Add(boltPartsFlangeStandard);
                            }
                        }
                    }

                    foreach (BoltPartsFlangeStandard boltPartsFlangeStandard in selectedFlangeStandards)
                    {
                        foreach (BoltPartsJoint boltPartsJoint in boltPartsFlangeStandard.Joints)
                        {
                            if (!selectedJoints.Contains(boltPartsJoint))
                            {
                                selectedJoints.Add(boltPartsJoint);
                            }
                        }
                    }

                    // Joints added here include those reached only through a selected spec or
                    // flange standard. Their pressure classes are then treated as selected.
                    foreach (BoltPartsJoint boltPartsJoint in selectedJoints)
                    {
                        foreach (BoltPartsPressure boltPartsPressure in boltPartsJoint.PressureClasses)
                        {
                            if (!selectedPressures.Contains(boltPartsPressure))
                            {
                                selectedPressures.Add(boltPartsPressure);
                            }
                        }
                    }

                    // Last step: every remaining selected pressure class adds all its diameters.
                    // Contains skips diameters already added in the second pass.
                    foreach (BoltPartsPressure boltPartsPressure in selectedPressures)
                    {
                        foreach (BoltPartsDiameter boltPartsDiameter in boltPartsPressure.NominalDiameters)
                        {
                            if (!_selectedBoltParts.Contains(boltPartsDiameter))
                            {
                                _selectedBoltParts.Add(boltPartsDiameter);
                            }
                        }
                    }
                }
                // The result can be empty but is never null, for example when nothing is selected.
                return _selectedBoltParts;
            }
        }


        #region Menu for parts export/import
        /// <summary>
        /// The export object is created with this form and no reference to it is kept here.
        /// </summary>
        private void OnTreeList_Popup_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            new BoltPartsExcelExport(this);
        }

        /// <summary>
        /// The import object is likewise created with this form and not kept.
        /// </summary>
        private void OnTreeList_Popup_Import_ItemClick(object sender, ItemClickEventArgs e)
        {
            new BoltPartsExcelImport(this);
        }
        #endregion



        #region Drag&Drop Bolt Parts
        /// <summary>
        /// Must be called before dragging works. It enables drop on the tree, allows several nodes
        /// to be dragged at once, and keeps nodes from expanding while dragged over.
        /// </summary>
        public void InitPartsContentDragAndDrop()
        {
            _tlPartsTree.AllowDrop = true;
            _tlPartsTree.OptionsDragAndDrop.DragNodesMode = DragNodesMode.Multiple;
            _tlPartsTree.OptionsDragAndDrop.InsertNodesInSelectionOrder = false;
            _tlPartsTree.OptionsDragAndDrop.ExpandNodeOnDrag = false;

            // Each handler is removed before it is added, so calling this method more than once
            // still leaves one subscription per event.
            _tlPartsTree.DragOver -= OnPartsContent_DragOver;
            _tlPartsTree.DragOver += OnPartsContent_DragOver;

            _tlPartsTree.DragDrop -= OnPartsContent_DragDrop;
            _tlPartsTree.DragDrop += OnPartsContent_DragDrop;

            _tlPartsTree.BeforeDragNode -= OnPartsContent_BeforeDragNode;
            _tlPartsTree.BeforeDragNode += OnPartsContent_BeforeDragNode;
        }

        /// <summary>
        /// Starts the drag itself and reports whether dragging is allowed for the current
        /// selection.
        /// </summary>
        private bool PartsContent_StartDragging(TreeList treeList)
        {
            bool allow = false;
            // This flag is only ever reset to false here.
            _draggingFromPartsTree = false;
            if (treeList.Selection != null && treeList.Selection.Count > 0)
            {
                // Only the first selected node is checked. A selection that starts with a spec
                // cannot be dragged, but mixed selections that start lower are allowed.
                allow = (treeList.Selection[0].Tag as BoltPartsBase).ClassType != BoltPartsClassType.Spec;

                if (allow)
                {
                    // The TreeListSelection object itself is the drag data.
                    // PartsContent_GetDragNodes reads it back by that type.
                    treeList.DoDragDrop(treeList.Selection, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
            return allow;
        }

        private void OnPartsContent_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            // CanDrag receives the outcome of starting the drag here.
            e.CanDrag = PartsContent_StartDragging(sender as TreeList);
        }

        private TreeListSelection PartsContent_GetDragNodes(IDataObject data)
        {
            // This returns null when the data holds no TreeListSelection. DragOver checks
            // GetDataPresent before calling it, but DragDrop does not.
            return data.GetData(typeof(TreeListSelection)) as TreeListSelection;
        }

        /// <summary>
        /// A drop is allowed only onto a node of the same class as the dragged part's parent, and
        /// only a different one than its current parent. For example, a diameter can go only under
        /// another pressure class. Holding Ctrl makes it a move; otherwise it is a copy. If these
        /// rules are not met, e.Effect is set to none.
        /// </summary>
        private void OnPartsContent_DragOver(object sender, DragEventArgs e)
        {
            // Only drags that carry a TreeListSelection are handled; any other drag data leaves
            // e.Effect as it came in.
            if (e.Data.GetDataPresent(typeof(TreeListSelection)))
            {
                TreeList treeList = sender as TreeList;
                // The parent of the first dragged node sets the allowed target for the whole
                // selection.
                BoltPartsBase boltPartParent = ((PartsContent_GetDragNodes(e.Data))[0].Tag as BoltPartsBase).Parent;

                // e.X and e.Y are screen coordinates, so they are turned into tree client
                // coordinates before the hit test.
                TreeListHitInfo hitInfo = treeList.CalcHitInfo(treeList.PointToClient(new System.Drawing.Point(e.X, e.Y)));
                // Effect starts as None, so any target that fails a later test refuses the drop.
                e.Effect = DragDropEffects.None;
                if (hitInfo.HitInfoType == HitInfoType.Cell)
                {
                    BoltPartsBase dropNodeBoltPart = hitInfo.Node.Tag as BoltPartsBase;
                    if (dropNodeBoltPart.ClassType == boltPartParent.ClassType && dropNodeBoltPart.Guid != boltPartParent.Guid)
                    {
                        // This is an equality test. With Ctrl+Shift held, ModifierKeys is not
                        // Keys.Control, so the drop becomes a copy.
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            e.Effect = DragDropEffects.Move;
                            // _extendChildren is set to false in both cases. DragDrop passes it to
                            // CopyTo.
                            _extendChildren = false;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Copy;
                            _extendChildren = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the effect chosen in DragOver to the node under the drop point, then refreshes
        /// the tree and raises the change notification.
        /// </summary>
        private void OnPartsContent_DragDrop(object sender, DragEventArgs e)
        {
            // The hit test is repeated at the drop point. Only a drop on a cell whose node carries
            // a BoltPartsBase goes on.
            TreeListHitInfo hitInfo = _tlPartsTree.CalcHitInfo(_tlPartsTree.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            if (hitInfo.HitInfoType == HitInfoType.Cell)
            {
                TreeListNode dropNode = hitInfo.Node;
                if (null != dropNode)
                {
                    BoltPartsBase dropNodeBoltPart = dropNode.Tag as BoltPartsBase;
                    if (null != dropNodeBoltPart)
                    {
                        // The previous cursor is saved so the finally block can restore it, even
                        // if copying throws.
                        Cursor cursor = _tlPartsTree.Cursor;
                        _tlPartsTree.Cursor = Cursors.WaitCursor;
                        try
                        {
                            bool draggedSuccessful = false;
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                TreeListSelection selectedNodes = PartsContent_GetDragNodes(e.Data);
                                bool allowDuplicates = false;

                                // The duplicate check runs once for the whole selection (false
                                // means copy) and sets allowDuplicates by ref for each CopyTo
                                // call. If it returns false, nothing is copied.
                                if (PartsContentDragDrop_CheckDuplicates(selectedNodes, dropNodeBoltPart, false, ref allowDuplicates))
                                {
                                    bool result = false;
                                    foreach (TreeListNode treeListNode in selectedNodes)
                                    {
                                        BoltPartsBase selectedBoltPart = treeListNode.Tag as BoltPartsBase;
                                        // Each dragged part is copied under the drop target.
                                        // result reports whether this copy succeeded.
                                        selectedBoltPart.CopyTo(dropNodeBoltPart, out result, true, allowDuplicates, _extendChildren);

                                        // With |=, one successful copy is enough to make
                                        // draggedSuccessful true.
                                        draggedSuccessful |= result;
                                    }
                                }
                            }
                            else if (e.Effect == DragDropEffects.Move)
                            {
                                TreeListSelection selectedNodes = PartsContent_GetDragNodes(e.Data);
                                bool allowDuplicates = false;

                                // The same duplicate check runs with true to mark this as a move.
                                if (PartsContentDragDrop_CheckDuplicates(selectedNodes, dropNodeBoltPart, true, ref allowDuplicates))
                                {
                                    bool result = false;
                                    foreach (TreeListNode treeListNode in selectedNodes)
                                    {
                                        BoltPartsBase selectedBoltPart = treeListNode.Tag as BoltPartsBase;
                                        selectedBoltPart.CopyTo(dropNodeBoltPart, out result, true, allowDuplicates, _extendChildren);
                                        if (result)
                                        {
                                            // A moved source is only marked deleted after its copy
                                            // succeeded. Failed copies leave the source in place.
                                            selectedBoltPart.SetIsDeleted(true, true);
                                            draggedSuccessful = true;
                                        }
                                    }
                                }
                            }

                            // The drop target is recorded by Guid in _expandedTreeNodes, which is
                            // created on first use and kept free of duplicates, before
                            // UpdateTreeData refreshes the tree.
                            Guid guid = dropNodeBoltPart.Guid;
                            if (null == _expandedTreeNodes)
                            {
                                _expandedTreeNodes = new List<Guid>();
                            }
                            if (!_expandedTreeNodes.Contains(guid))
                            {
                                _expandedTreeNodes.Add(guid);
                            }

                            // The refresh and the notification below run after every drop that
                            // reaches here, whatever the copy or move produced.
                            UpdateTreeData(false);

                            RaiseNotifyHasChangesEvent();
                        }
                        finally
                        {
                            // Restores the cursor saved before the wait cursor was shown.
                            _tlPartsTree.Cursor = cursor;
                        }
                    }
                }
            }
        }
        #endregion

    }
}
