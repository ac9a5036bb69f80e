/*
 * Shows the bolt-part configuration as a five-level DevExpress TreeList (spec, flange standard,
 * joint, pressure class, nominal diameter) and keeps the form's selection state in step with it.
 * UpdateTreeData rebuilds every node from BoltParts, but creates children only under nodes whose
 * Guid is in _expandedTreeNodes; collapsed nodes only get HasChildren set, so the expand button
 * still shows. After a rebuild it re-selects the previously selected item by Guid, or a freshly
 * added item, and then refreshes buttons, the detail grid and editor focus. The focus and
 * selection handlers update SelectedTreeData, clear fresh-added flags and enforce that a
 * multi-selection shares one parent, showing a timed status-bar message otherwise. The
 * _isTreeRefreshing and _removeNodeFromSelectionInProgress flags stop these handlers from reacting
 * to changes the code makes itself.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

using Resources = FenroNor.PlantToolResources.Resources;
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        #region Tree Part

        /// <summary>
        /// Rebuilds the whole tree and returns whether the bolt part selector should be shown. The
        /// return value starts as "there is at least one spec", but each expanded spec that has a
        /// FlangeStandards collection overwrites it with its own "has flange standards" result. So
        /// with two expanded specs, the later one in sort order decides.
        /// </summary>
        private bool UpdateTreeData(bool restoreFocusedControl = false)
        {
            // The stored editor is cleared on every refresh. With restoreFocusedControl a new one
            // is recorded, so RestoreLastFocusedEditorControl at the end has something to return
            // to. Without it there is nothing to restore, and the tree's own editor is opened
            // instead further down.
            this.ClearStoredLastFocusedEditorControl();
            if (restoreFocusedControl)
            {
                this.StoreLastFocusedEditorControl(null);
            }

            bool showBoltPartSelector = false;

            TreeListNode firstFreshAddedNode = null;

            // The Guid is captured before Nodes.Clear destroys the nodes, because the rebuilt
            // nodes can only be matched to the old selection by Guid. It is Guid.Empty when
            // nothing is selected.
            Guid selectedTreeDataGuid = this.SelectedTreeData != null
                ? this.SelectedTreeData.Guid
                : Guid.Empty;

            // While this flag is set, OnPartsTree_FocusedNodeChanged ignores focus changes caused
            // by clearing, appending and refocusing nodes. BeginUpdate holds back repainting until
            // the EndUpdate below.
            this._isTreeRefreshing = true;
            this._tlPartsTree.BeginUpdate();
            this._tlPartsTree.Nodes.Clear();                                           
            if (this.BoltParts != null)
            {
                // Guarantees that a spec with the default name exists. Both of its flags are
                // cleared, so it is not treated as a user addition and does not take the selection
                // as a fresh-added item would.
                if (this.BoltParts.Specs == null ||
                    !this.BoltParts.SpecNamesList.Contains(BoltPartsSpec.DefaultSpecName))
                {                    
                    BoltPartsSpec spec = this.BoltParts.AddSpec(BoltPartsSpec.DefaultSpecName, Resources.PlantToolsResources.DefaultSpecComment);                    
                    spec.IsNew = false;
                    spec.IsFreshAdded = false;
                }

                showBoltPartSelector = this.BoltParts.SpecsList.Count > 0;

                //  Specs
                List<BoltPartsSpec> specs; 

                specs = this.BoltParts.SpecsList;

                // Items marked IsDeleted are hidden unless ShowMarkedForRemovedTreeNodes is on.
                // The same filter is repeated at every level below.
                if (!ShowMarkedForRemovedTreeNodes)
                {
                    specs = this.BoltParts.SpecsList.Where(o => o.IsDeleted == false)
                                                    .ToList();    
                }

                _treeSortDict = new Dictionary<string, string[]>();

                // Each level is sorted through TreeCompare before its nodes are appended, so node
                // order follows that comparison rather than the order of the data lists.
                specs.Sort(delegate (BoltPartsSpec first, BoltPartsSpec second) { return TreeCompare(first, second); });


                foreach (BoltPartsSpec spec in specs)
                {
                    
                    // A root node (parent null) whose one cell is the display name. The spec
                    // object is stored as the node Tag, which is how every handler in this form
                    // reads the data back from a node.
                    TreeListNode specNode = this._tlPartsTree.AppendNode(new object[] { spec.DisplayName },
                                                                         null,
                                                                         spec);
                    // Matches the previous selection by Guid or picks a fresh-added item. Later
                    // matches overwrite earlier ones, so the deepest and last match in traversal
                    // order becomes the node that gets selected.
                    if ((spec.Guid == selectedTreeDataGuid) || spec.IsFreshAdded)
                    {
                        firstFreshAddedNode = specNode;

                        if (spec.IsFreshAdded)
                        {
                            this.PartsTree_BeforeExpand(specNode);
                        }
                    }

                    //  Expand last expanded node ?
                    bool isTreeNodeExpanded = _expandedTreeNodes
                                                .Contains(spec.Guid);

                    // Children are built only for nodes the user had expanded. If a spec is
                    // collapsed, no child nodes are created and the else branch sets HasChildren
                    // instead, so the expand arrow still appears.
                    if (isTreeNodeExpanded && spec.FlangeStandards != null)
                    {                        
                        showBoltPartSelector = spec.FlangeStandardsList.Count > 0;

                        List<BoltPartsFlangeStandard> flangeStandards; 

                        flangeStandards = spec.FlangeStandardsList;

                        if (!ShowMarkedForRemovedTreeNodes)
                        {
                            flangeStandards = spec.FlangeStandardsList.Where(o => o.IsDeleted == false)
                                                                      .ToList();
                        }

                        _treeSortDict = new Dictionary<string, string[]>();

                        flangeStandards.Sort(delegate (BoltPartsFlangeStandard first, BoltPartsFlangeStandard second) { return TreeCompare(first, second); });

                        foreach (BoltPartsFlangeStandard flangeStandard in flangeStandards)
                        {
                            // Flange standard nodes fill two columns: the base name and the
                            // culture info key.
                            TreeListNode flangeStandardNode = this._tlPartsTree.AppendNode(new object[] { flangeStandard.FlangeStandardBaseName,
                                                                                                          flangeStandard.FlangeStandardCultureInfoKey },
                                                                                           specNode,
                                                                                           flangeStandard);

                            if ((flangeStandard.Guid == selectedTreeDataGuid) || 
                                flangeStandard.IsFreshAdded)
                            {
                                firstFreshAddedNode = flangeStandardNode;

                                if (flangeStandard.IsFreshAdded)
                                {
                                    this.PartsTree_BeforeExpand(flangeStandardNode);
                                }
                            }

                            //  Expand last expanded node ?
                            bool isTreeNodeExpanded2 = _expandedTreeNodes
                                                        .Contains(flangeStandard.Guid);

                            if (isTreeNodeExpanded2 && flangeStandard.Joints != null)
                            {                                
                                List<BoltPartsJoint> joints;

                                joints = flangeStandard.JointsList;

                                if (!ShowMarkedForRemovedTreeNodes)
                                {
                                    joints = flangeStandard.JointsList.Where(o => o.IsDeleted == false)
                                                                      .ToList();
                                }
                                _treeSortDict = new Dictionary<string, string[]>();
                                joints.Sort(delegate (BoltPartsJoint first, BoltPartsJoint second) { return TreeCompare(first, second); });
                                                                                                                              
                                foreach (BoltPartsJoint joint in joints)
                                {
                                    // Joint nodes fill four columns: name, both end conditions and
                                    // the lug-set flag.
                                    TreeListNode jointNode = this._tlPartsTree.AppendNode(new object[] { joint.Name,
                                                                                                         joint.EndCondition1,
                                                                                                         joint.EndCondition2,
                                                                                                         joint.IsLugSet},
                                                                                          flangeStandardNode,
                                                                                          joint);

                                    if ((joint.Guid == selectedTreeDataGuid) || joint.IsFreshAdded)
                                    {
                                        firstFreshAddedNode = jointNode;

                                        if (joint.IsFreshAdded)
                                        {
                                            this.PartsTree_BeforeExpand(jointNode);
                                        }
                                    }

                                    //  Expand last expanded node ?
                                    bool isTreeNodeExpanded3 = _expandedTreeNodes
                                                                .Contains(joint.Guid);

                                    if (isTreeNodeExpanded3 && joint.PressureClasses != null)
                                    {                                        
                                        List<BoltPartsPressure> pressureClasses;

                                        pressureClasses = joint.PressureClassesList;

                                        if (!ShowMarkedForRemovedTreeNodes)
                                        {
                                            pressureClasses = joint.PressureClassesList.Where(o => o.IsDeleted == false)
                                                                                       .ToList();
                                        }
                                        _treeSortDict = new Dictionary<string, string[]>();
                                        pressureClasses.Sort(delegate (BoltPartsPressure first, BoltPartsPressure second) { return TreeCompare(first, second); });
                          
                                        foreach (BoltPartsPressure pressureClass in pressureClasses)
                                        {
                                            TreeListNode pressureNode = this._tlPartsTree.AppendNode(new object[] { pressureClass.Pressure },
                                                                                                     jointNode,
                                                                                                     pressureClass);

                                            if ((pressureClass.Guid == selectedTreeDataGuid) || pressureClass.IsFreshAdded)
                                            {
                                                firstFreshAddedNode = pressureNode;

                                                if (pressureClass.IsFreshAdded)
                                                {
                                                    this.PartsTree_BeforeExpand(pressureNode);
                                                }
                                            }

                                            //  Expand last expanded node ?
                                            bool isTreeNodeExpanded4 = _expandedTreeNodes
                                                                        .Contains(pressureClass.Guid);

                                            if (isTreeNodeExpanded4 && pressureClass.NominalDiameters != null)
                                            {                                                
                                                List<BoltPartsDiameter> nominalDiameters;

                                                nominalDiameters = pressureClass.NominalDiameters;

                                                if (!ShowMarkedForRemovedTreeNodes)
                                                {
                                                    nominalDiameters = pressureClass.NominalDiameters.Where(o => o.IsDeleted == false)
                                                                                                      .ToList();
                                                }
                                                _treeSortDict = new Dictionary<string, string[]>();
                                                nominalDiameters.Sort(delegate (BoltPartsDiameter first, BoltPartsDiameter second) { return TreeCompare(first, second); });

                                                foreach (BoltPartsDiameter nominalDiameter in nominalDiameters)
                                                {
                                                    TreeListNode nominalDiameterNode = this._tlPartsTree.AppendNode(new object[] { nominalDiameter.NominalDiameterKey },
                                                                                                                    pressureNode,
                                                                                                                    nominalDiameter);

                                                    if ((nominalDiameter.Guid == selectedTreeDataGuid) || nominalDiameter.IsFreshAdded)
                                                    {
                                                        firstFreshAddedNode = nominalDiameterNode;

                                                        if (pressureClass.IsFreshAdded)
                                                        {
                                                            this.PartsTree_BeforeExpand(nominalDiameterNode);
                                                        }
                                                    }
                                                }
                                                // Expanded is assigned only after all children are
                                                // appended. In this branch the value is always true,
                                                // because the branch is entered only for expanded
                                                // nodes.
                                                pressureNode.Expanded = isTreeNodeExpanded4;
                                            }
                                            else if (pressureNode.HasChildren == false)
                                            {
                                                // Only a node that has no child nodes gets
                                                // HasChildren from the data. This lets a collapsed
                                                // pressure class still show an expand button.
                                                pressureNode.HasChildren = pressureClass.HasChildren;
                                            }
                                        }
                                        jointNode.Expanded = isTreeNodeExpanded3;
                                    }
                                    else if (jointNode.HasChildren == false)
                                    {
                                        jointNode.HasChildren = joint.HasChildren;
                                    }
                                }
                                flangeStandardNode.Expanded = isTreeNodeExpanded2;
                            }
                            else if (flangeStandardNode.HasChildren == false)
                            {
                                flangeStandardNode.HasChildren = flangeStandard.HasChildren;
                            }
                        }                        
                        specNode.Expanded = isTreeNodeExpanded;
                    }
                    else if (specNode.HasChildren == false)
                    {
                        specNode.HasChildren = spec.HasChildren;
                    }
                }

                // If nothing matched the old selection and no item is fresh-added, focus falls
                // back to the first root node.
                if (firstFreshAddedNode == null)
                {
                    firstFreshAddedNode = this._tlPartsTree.Nodes.FirstNode;
                }

                // The setter only moves FocusedNode. Because _isTreeRefreshing is still set, the
                // focus handler does not update SelectedTreeData, so it is assigned explicitly
                // from the node Tag on the next line.
                this.SelectedTreeNode = firstFreshAddedNode;

                this.SelectedTreeData = firstFreshAddedNode.Tag as BoltPartsBase;                
            }
            else
            {
                this.SelectedTreeData = null;
            }

            this._tlPartsTree.EndUpdate();

            // The editor is not opened in three cases: during a drag out of this tree, when no
            // node was chosen, or when focus is to return to the stored editor. Otherwise the
            // chosen node becomes the only selected node and its first visible column is opened
            // for editing.
            if (!this._draggingFromPartsTree && (firstFreshAddedNode != null) && (!restoreFocusedControl))
            {
                this._tlPartsTree.Selection.Set(new ArrayList() { firstFreshAddedNode });
                this._tlPartsTree.FocusedColumn = this._tlPartsTree.VisibleColumns[0];
                this._tlPartsTree.ShowEditor();
            }

            // This runs after EndUpdate so the column width is measured on the finished tree. The
            // actions then refresh buttons and the detail grid for the new SelectedTreeData, and
            // focus is restored last so the earlier steps do not take it away again.
            this.UpdatePartsTreeColumnWidth();
            this.PartsTree_FocusedNodeChangedActions();
            this.RestoreLastFocusedEditorControl();

            // The flag is cleared only at the very end, so focus events raised by the steps above
            // are still ignored.
            this._isTreeRefreshing = false;

            return showBoltPartSelector;
        }
        /// <summary>
        /// Once the selection has moved to a different item, the last fresh-added item loses its
        /// IsFreshAdded flag. The next UpdateTreeData then stops forcing the selection back to it.
        /// It reads SelectedTreeData.Guid whenever _lastFreshAddedTreeNode is set.
        /// </summary>
        private void ResetFreshAddedTreeNode()
        {
            if (this._lastFreshAddedTreeNode != null && 
                this.SelectedTreeData.Guid != this._lastFreshAddedTreeNode.Guid)
            {
                this._lastFreshAddedTreeNode.IsFreshAdded = false;
            }
        }
    
        #endregion

        #region Public Properties

        /// <summary>
        /// Hidden from designer serialization, so the form designer never writes this data into
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltParts BoltParts
        {
            get
            {
                // The data is loaded lazily from the SettingsManager singleton on first read.
                // Assigning null through the setter makes the next read load it again from the
                // settings.
                if (this._boltParts == null)
                {
                    this._boltParts = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts;
                }
                return this._boltParts;
            }
            set { this._boltParts = value; }
        }

        /// <summary>
        /// Returns the Tag objects of the selected nodes, in selection order. A node is included
        /// when either its HasDeleted or its IsDeleted value passes the filter. With both arguments
        /// false, every selected node is returned.
        /// </summary>
        private List<BoltPartsBase> GetSelectedDefinitions(bool onlyNotDeleted = false, bool onlyDeleted = false)
        {
            List<BoltPartsBase> selectedValues = new List<BoltPartsBase>();
            List<Guid> guids = new List<Guid>();

            foreach (TreeListNode node in this._tlPartsTree.Selection)
            {
                BoltPartsBase selectedNodeTag = node.Tag as BoltPartsBase;

                if (!guids.Contains(selectedNodeTag.Guid))
                {
                    guids.Add(selectedNodeTag.Guid);
                }

                // Worked example: with onlyDeleted true and onlyNotDeleted false, an item with
                // IsDeleted true passes the second clause and is added. An item with both
                // HasDeleted and IsDeleted false fails both clauses and is skipped.
                if ((!onlyDeleted || selectedNodeTag.HasDeleted) && (!onlyNotDeleted || selectedNodeTag.HasDeleted == false) ||
                    (!onlyDeleted || selectedNodeTag.IsDeleted) && (!onlyNotDeleted || selectedNodeTag.IsDeleted == false))
                {
                    selectedValues.Add(selectedNodeTag);
                }
            }
            return selectedValues;
        }

        /// <summary>
        /// A plain backing field with no side effects. Moving the tree focus is done separately
        /// through SelectedTreeNode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltPartsBase SelectedTreeData
        {
            get
            {
                return this._selectedTreeData;
            }
            set
            {
                this._selectedTreeData = value;
            }
        }
        /// <summary>
        /// The getter looks up the node whose DataGuidKey field equals the selected data's Guid, so
        /// it finds the node again after a rebuild. If there is no match or no data, it falls back
        /// to the focused node and may return null. The setter only changes FocusedNode.
        /// </summary>
        private TreeListNode SelectedTreeNode
        {
            get
            {
                TreeListNode selectedNode = this.SelectedTreeData != null
                    ? this._tlPartsTree.FindNodeByFieldValue(BoltPartsBase.DataGuidKey, SelectedTreeData.Guid)
                    : null;

                if (selectedNode == null)
                {
                    selectedNode = this._tlPartsTree.FocusedNode;
                }

                if (selectedNode != null)
                {
                    return selectedNode;
                }

                return null;
            }
            set
            {
                this._tlPartsTree.FocusedNode = value;
            }
        }
        #endregion

        #region Tree Event Handler

        /// <summary>
        /// Focus changes are ignored while the tree is being rebuilt and when there is no new node;
        /// UpdateTreeData performs the same actions itself.
        /// </summary>
        private void OnPartsTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (!this._isTreeRefreshing &&
                (e.Node != null))
            {
                this.SelectedTreeData = e.Node.Tag as BoltPartsBase; 
                // This must run after SelectedTreeData is updated, because it compares the
                // fresh-added item's Guid with the new selection.
                ResetFreshAddedTreeNode();
                // The single part chosen for the previous node is cleared before the grid is
                // refreshed for the new node.
                this.CurrentSelectedSinglePart = null;
                this.PartsTree_FocusedNodeChangedActions();
            }
        }
        /// <summary>
        /// Shared by the focus handler and UpdateTreeData, so both refresh the top buttons and the
        /// detail grid in the same way.
        /// </summary>
        private void PartsTree_FocusedNodeChangedActions()
        {
            this.UpdateTreeTopButtonsState();
            this.UpdateBoltDetailGridData(false);
        }

        /// <summary>
        /// Enforces that every selected node has the same parent. The first node in the selection
        /// enumeration sets the reference ParentGuid. For example, if two joints under standard A
        /// are selected first and then one joint under standard B, the B joint is removed from the
        /// selection and the info message is shown.
        /// </summary>
        private void OnPartsTree_SelectionChanged(object sender, EventArgs e)
        {
            // Any earlier message is hidden first, so a valid selection leaves the status bar
            // empty.
            this.ShowInvalidSelctionMessage(null);

            TreeList tl = sender as TreeList;
            if (tl.Selection.Count > 0)
            {
                Guid invalidParentGuid = Guid.Empty;
                bool invalidGuidFlag = false;
                List<TreeListNode> invalidNodes = new List<TreeListNode>();

                foreach (TreeListNode node in tl.Selection)
                {
                    Guid parentGuid = (node.Tag as BoltPartsBase).ParentGuid;

                    if (invalidGuidFlag == false)
                    {
                        invalidParentGuid = parentGuid;
                        invalidGuidFlag = true;
                    }
                    else if (invalidParentGuid != parentGuid)
                    {
                        invalidNodes.Add(node);
                    }
                }

                if (invalidNodes.Count > 0)
                {
                    this.ShowInvalidSelctionMessage(Resources.PlantToolsResources.BoltCalculationSetup_BoltParts_InvalidSelection_Info);
                }

                // The flag makes ShowInvalidSelctionMessage return early during the removals. A
                // nested call therefore cannot hide the message that was just shown.
                this._removeNodeFromSelectionInProgress = true;
                foreach (TreeListNode node in invalidNodes)
                {
                    tl.Selection.Remove(node);
                }
                this._removeNodeFromSelectionInProgress = false;
                this._selectedBoltParts = null;
            }
            
            this.UpdateTreeTopButtonsState();
        }

        /// <summary>
        /// Shows a message in the status bar and hides it again after
        /// _statusStripLabelTimerInterval. A null or empty message hides it at once. While a
        /// selection removal is in progress, the call does nothing at all.
        /// </summary>
        private void ShowInvalidSelctionMessage(string outMsg)
        {
            if (this._removeNodeFromSelectionInProgress)
            {
                return;
            }

            if (string.IsNullOrEmpty(outMsg))
            {
                this.HideInvalidSelctionMessage();
                return;
            }

            // A new timer is created for every message. Enabled set to true already starts it; the
            // Elapsed handler is attached after the label is filled.
            this._statusStripLabelTimer = new System.Timers.Timer()
            {
                Interval = this._statusStripLabelTimerInterval,
                SynchronizingObject = this,
                Enabled = true
            };

            this.StatusStripLabel.Caption = outMsg;
            this.StatusStripLabel.ImageOptions.Image = Resources.PlantToolsResources.Image_Information_16x16;
            this.StatusStripLabel.Visibility = BarItemVisibility.Always;

            // SynchronizingObject makes System.Timers.Timer raise Elapsed on the UI thread, so
            // this handler reaches the status bar item from the UI thread.
            this._statusStripLabelTimer.Elapsed += (s, en) =>
            {
                this.HideInvalidSelctionMessage();
            };
            this._statusStripLabelTimer.Start();
        }

        /// <summary>
        /// Works only while a running timer exists: it stops and disposes the timer, drops the
        /// reference, then clears and hides the label. If there is no running timer, the label is
        /// left as it is.
        /// </summary>
        private void HideInvalidSelctionMessage()
        {
            if (this._statusStripLabelTimer != null && this._statusStripLabelTimer.Enabled)
            {
                this._statusStripLabelTimer.Stop();
                this._statusStripLabelTimer.Dispose();
                this._statusStripLabelTimer = null;

                this.StatusStripLabel.Caption = null;
                this.StatusStripLabel.ImageOptions.Image = null;
                this.StatusStripLabel.Visibility = BarItemVisibility.Never;
            }
        }

        #endregion

        /// <summary>
        /// True when any spec reports HasDeleted. It returns false when SpecsList is null, and it
        /// uses the lazily loaded BoltParts property.
        /// </summary>
        public bool HasDeleted
        {
            get
            {
                if (this.BoltParts.SpecsList != null)
                {
                    return BoltParts.SpecsList.Where(o => o.HasDeleted).ToList().Count > 0;
                }
                return false;
            }
        }
    }
}
