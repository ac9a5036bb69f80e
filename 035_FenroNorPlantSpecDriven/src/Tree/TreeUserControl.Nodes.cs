/*
 * Builds the DevExpress tree lazily from the DataNode model and shows only nodes that pass the
 * object-location and catalog-status filters. A tree node is kept if it passes both filters or if
 * any descendant does. A tree node gets its children when its data node is explored:
 * DataNodeExplored calls CheckCreateChildNodes, which calls CreateTreeNode for each child, and
 * CreateTreeNode asks MustShowDataNode. _idToTreeNodeDict maps data-node identifiers to the tree
 * nodes created so far, and selection, expand-state save and restore all look nodes up through it.
 * _ignoreExploreEvents and _currentlyExploredNode suppress explore notifications that arrive while
 * children are being fetched. The same part also builds the location bitmaps and sets the toolbar
 * images, colors and localized texts.
 */
#region Header

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using log4net;

#endregion Header

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        #region Internal methods

        /// ------------------------------------------------------------------------------
        internal void DataNodeExplored(DataNode dataNode)
        {
            // While MustShowDataNode fetches children only to test the filters, any explore
            // notification is dropped, so no tree nodes are created for data it only inspects.
            if (_ignoreExploreEvents)
            {
                return;
            }

            // _currentlyExploredNode is set by CheckCreateChildNodes while it fetches that node's
            // children. A notification for the same node during that call is dropped, so its
            // children are not appended twice.
            if (_currentlyExploredNode == dataNode)
            {
                return;
            }

            // Only data nodes that already have a tree node are populated. Nodes that were
            // filtered out, or whose parent has not been filled yet, are ignored here.
            if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
            {
                TreeListNode node = _idToTreeNodeDict[dataNode.Identifier];
                try
                {
                    // Batches the AppendNode calls made by CreateTreeNode. The finally block ends
                    // the batch even if fetching children throws.
                    _treeList.BeginUnboundLoad();

                    // Does nothing if the tree node already has child nodes, so repeated
                    // notifications for the same node do not duplicate children.
                    CheckCreateChildNodes(node);
                }
                finally
                {
                    _treeList.EndUnboundLoad();
                }
            }

            // The repaint is skipped while _expanding is set.
            if (!_expanding)
            {
                _treeList.Invalidate();
            }
        }

        /// ------------------------------------------------------------------------------
        internal void SelectNode(DataNode node)
        {
            // A null node leaves the current selection unchanged.
            if (node == null)
            {
                return;
            }

            if (!_idToTreeNodeDict.ContainsKey(node.Identifier))
            {
                // Every path entry except the last is expanded, in list order. Entries with no
                // tree node yet are skipped. The target can only be found afterwards if these
                // expansions added it to _idToTreeNodeDict.
                List<DataNode> path = node.GetNodesPath();
                for (int i = 0; i < path.Count - 1; i++)
                {
                    DataNode n = path[i];
                    if (_idToTreeNodeDict.ContainsKey(n.Identifier))
                    {
                        _idToTreeNodeDict[n.Identifier].Expand();
                    }
                }
            }

            // If the node is still not in the dictionary, for example because the filters hide it,
            // nothing is focused.
            if (_idToTreeNodeDict.ContainsKey(node.Identifier))
            {
                TreeListNode n = _idToTreeNodeDict[node.Identifier];
                _treeList.FocusedNode = n;
                _treeList.Focus();
            }
        }

        /// ------------------------------------------------------------------------------
        internal void GetTreeExpandedAndSelectedNodes(out List<String> expandedNodes, out List<String> selectedNodePath)
        {
            expandedNodes = new List<String>();
            selectedNodePath = null;

            // Only top-level nodes start the walk. CollectExpandedNodes stops at collapsed nodes,
            // so an expanded node under a collapsed parent is not recorded.
            foreach (TreeListNode node in _treeList.Nodes)
            {
                CollectExpandedNodes(node, expandedNodes);
            }

            // selectedNodePath stays null when nothing is focused. SetTreeExpandedAndSelectedNodes
            // then leaves the focus alone.
            if (_treeList.FocusedNode != null)
            {
                // The cast relies on every tree node's Tag being the DataNode that CreateTreeNode
                // stored.
                DataNode dataNode = (DataNode)_treeList.FocusedNode.Tag;
                selectedNodePath = dataNode.GetIdentifierPath();
            }
        }

        /// ------------------------------------------------------------------------------
        internal void SetTreeExpandedAndSelectedNodes(List<String> expandedNodes, List<String> selectedNodePath)
        {
            try
            {
                // Suppresses repainting during the restore. The finally block runs EndUpdate on
                // every exit, including the early returns below and any exception.
                _treeList.BeginUpdate();

                if (expandedNodes != null)
                {
                    // The ids come from CollectExpandedNodes in pre-order, parents before
                    // children. Each parent is therefore explored and expanded before its
                    // descendants are looked up in _idToTreeNodeDict.
                    foreach (String id in expandedNodes)
                    {
                        // Identifiers the controller no longer finds are skipped silently.
                        DataNode node = _controller.FindTreeNode(id);
                        if (node != null)
                        {
                            // Explore comes before the dictionary lookup. A node whose tree node
                            // does not exist after exploring is not expanded.
                            node.Explore();
                            if (_idToTreeNodeDict.ContainsKey(node.Identifier))
                            {
                                _idToTreeNodeDict[node.Identifier].Expand();
                            }
                        }
                    }
                }

                if (selectedNodePath != null)
                {
                    // The selection is resolved from the full identifier path rather than a single
                    // identifier.
                    DataNode selectedNode = _controller.FindTreeNode(selectedNodePath);
                    if (selectedNode == null)
                    {
                        // Returning here still runs the finally block. The expansions already
                        // applied stay in place.
                        return;
                    }

                    if (!_idToTreeNodeDict.ContainsKey(selectedNode.Identifier))
                    {
                        return;
                    }

                    TreeListNode node = _idToTreeNodeDict[selectedNode.Identifier];
                    _treeList.FocusedNode = node;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a partial restore leaves the tree as far as
                // it got.
                Log.Error("[SetTreeExpandedAndSelectedNodes] - ex", ex);
            }
            finally
            {
                _treeList.EndUpdate();
            }
        }

        /// ------------------------------------------------------------------------------
        internal void UpdateObjectLocationBitmaps()
        {
            // The old bitmaps are captured before CreateObjectLocationBitmaps overwrites the
            // fields that hold them.
            List<Bitmap> bitmaps = new List<Bitmap>
                                       {
                                           _objectLocationAllBmp ,
                                           _objectLocationPIDBmp,
                                           _objectLocationP3DBmp,
                                           _objectLocationPIDP3DBmp,
                                           _objectLocationInconsistentBmp ,
                                           _inconsistentiesBmp
                                       };

            CreateObjectLocationBitmaps();
            UpdateToolbarObjectLocationImages();
            // The toolbar images are reassigned and the tree is refreshed before the old bitmaps
            // are disposed, so no control is left showing a disposed image.
            _treeList.Refresh();

            foreach (Bitmap b in bitmaps)
            {
                // The null-conditional covers fields that have not been created yet.
                b?.Dispose();
            }
        }

        #endregion Internal methods

        #region Private methods

        /// ------------------------------------------------------------------------------
        private void ResetFilter()
        {
            // An empty string is the reset value for _lastActiveFilter.
            _lastActiveFilter = String.Empty;
        }

        /// ------------------------------------------------------------------------------
        private void UpdateColorScheme()
        {
            _colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            // Any exception in this block is swallowed. A failure partway leaves the remaining
            // controls with their previous colors and skin.
            try
            {
                _treeList.UpdateColorTheme(_colorScheme);

                _toolStrip.BackColor = _colorScheme.BackColor();
                _rightToolStrip.BackColor = _colorScheme.BackColor();
                _settingsToolStripDropDownBtn.BackColor = _colorScheme.BackColor();

                _splitContainerControl.LookAndFeel.SkinName = _colorScheme.GetSkinName();
                // UseDefaultLookAndFeel is turned off so the SkinName set on the previous line
                // applies to this control instead of the application-wide default.
                _splitContainerControl.LookAndFeel.UseDefaultLookAndFeel = false;
                _splitContainerControl.BackColor = _colorScheme.BackColor();

                _splitContainerControl.Panel1.BackColor = _colorScheme.BackColor();
                _splitContainerControl.Panel2.BackColor = _colorScheme.BackColor();

                _viewerPanel.LookAndFeel.SkinName = _colorScheme.GetSkinName();
                _viewerPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            }
            catch (Exception)
            {
            }
        }

        /// ------------------------------------------------------------------------------
        private void UpdateToolbarObjectLocationImages()
        {
            // White is used as the transparent color key for each generated bitmap assigned here.
            _inconsistenciesToolStripBtn.Image = _inconsistentiesBmp;
            _inconsistenciesToolStripBtn.ImageTransparentColor = Color.White;

            _objectLocationToolStripDropDownBtn.ImageTransparentColor = Color.White;

            // The filter falls back to All when no model is loaded.
            SetObjectLocationFilter(_controller.Model?.TreeObjectLocationFilter ?? TreeObjectLocationFilter.All);

            _allToolStripMenuItem.Image = _objectLocationAllBmp;
            _allToolStripMenuItem.ImageTransparentColor = Color.White;
            _pidLocationToolStripMenuItem.Image = _objectLocationPIDBmp;
            _pidLocationToolStripMenuItem.ImageTransparentColor = Color.White;
            _p3dLocationToolStripMenuItem.Image = _objectLocationP3DBmp;
            _p3dLocationToolStripMenuItem.ImageTransparentColor = Color.White;
            _pidp3dLocationToolStripMenuItem.Image = _objectLocationPIDP3DBmp;
            _pidp3dLocationToolStripMenuItem.ImageTransparentColor = Color.White;
            _inconsisitentLocationToolStripMenuItem.Image = _objectLocationInconsistentBmp;
            _inconsisitentLocationToolStripMenuItem.ImageTransparentColor = Color.White;
        }

        /// ------------------------------------------------------------------------------
        private Boolean IsObjectLocationFilteredIn(ObjectLocation objLocation)
        {
            // With no model loaded, every location passes.
            if (_controller.Model == null)
            {
                return true;
            }

            switch (_controller.Model.TreeObjectLocationFilter)
            {
                case TreeObjectLocationFilter.All:
                    return true;
                case TreeObjectLocationFilter.ObjectsInPidOnly:
                    return objLocation == ObjectLocation.PidOnly;
                case TreeObjectLocationFilter.ObjectsInP3dOnly:
                    return objLocation == ObjectLocation.P3dOnly;
                case TreeObjectLocationFilter.ObjectsInPidAndP3d:
                    // ObjectsInPidAndP3d matches only Consistent objects. Inconsistent objects
                    // pass only under ObjectsWithInconsistencies.
                    return objLocation == ObjectLocation.Consistent;
                case TreeObjectLocationFilter.ObjectsWithInconsistencies:
                    return objLocation == ObjectLocation.Inconsistent;
                default:
                    // A filter value not listed here throws rather than showing or hiding nodes
                    // silently.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// ------------------------------------------------------------------------------
        private Boolean IsObjectCatalogStatusFilteredIn(CatalogDataStatus catalogDataStatus)
        {
            // With no model loaded, every status passes.
            if (_controller.Model == null)
            {
                return true;
            }

            // CatalogDataStatus.Unknown passes only the All filter. For example, the
            // NotAvailableNotAssigned filter with status Unknown returns false.
            switch (_controller.Model.CatalogDataStatusFilter)
            {
                case CatalogDataStatusFilter.All:
                    return true;

                case CatalogDataStatusFilter.ObjectsWithAssignedCatalogData:
                    return catalogDataStatus == CatalogDataStatus.Assigned;

                case CatalogDataStatusFilter.ObjectsWithNotAvailableCatalogData:
                    return catalogDataStatus == CatalogDataStatus.NotAvailable;

                case CatalogDataStatusFilter.ObjectsWithNotAssignedCatalogData:
                    return catalogDataStatus == CatalogDataStatus.NotAssigned;

                case CatalogDataStatusFilter.ObjectsWithNotAvailableNotAssignedCatalogData:
                    return catalogDataStatus == CatalogDataStatus.NotAssigned || catalogDataStatus == CatalogDataStatus.NotAvailable;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// ------------------------------------------------------------------------------
        private Boolean MustShowDataNode(DataNode node)
        {
            // With no model loaded, every node is shown and no children are inspected.
            if (_controller.Model == null)
            {
                return true;
            }

            Boolean filteredInOnLocation = true;
            // The location test applies only to ObjectDataNode. Any other node passes it.
            ObjectDataNode odn = node as ObjectDataNode;
            if (odn != null)
            {
                filteredInOnLocation = IsObjectLocationFilteredIn(odn.ObjectLocation);
            }

            Boolean filteredInOnCatalogDataStatus = true;
            // The catalog-status test applies only to InlineObjectDataNode. Any other node passes
            // it.
            InlineObjectDataNode iodn = node as InlineObjectDataNode;
            if (iodn != null)
            {
                filteredInOnCatalogDataStatus = IsObjectCatalogStatusFilteredIn(iodn.CatalogDataStatus);
            }

            Boolean filteredIn = filteredInOnLocation && filteredInOnCatalogDataStatus;

            // Nodes that pass both tests return without fetching children. Non-object nodes always
            // return here.
            if (filteredIn)
            {
                return true;
            }

            #region SELECT SUB ITEMS -> FILTERED IN

            // A node that fails the filters is still shown if any descendant passes, searched
            // depth-first and stopping at the first match. For example, with the PidOnly filter, a
            // P3dOnly object with one PidOnly child is shown. In the worst case the whole subtree
            // is fetched.
            try
            {
                _ignoreExploreEvents = true;
                List<DataNode> childen = node.GetChildren();
                if (childen != null && childen.Count > 0)
                {
                    foreach (DataNode child in childen)
                    {
                        Boolean visible = MustShowDataNode(child);
                        if (visible)
                        {
                            return true;
                        }
                    }
                }
            }
            finally
            {
                _ignoreExploreEvents = false;
            }

            #endregion

            // Reached only when the node failed the filters and no descendant passed, so this
            // returns false.
            return filteredIn;
        }

        /// ------------------------------------------------------------------------------
        private void CheckCreateChildNodes(TreeListNode treeNode)
        {
            // A null tree node means the top level, filled from the model's root node. This path
            // expects _controller.Model to be set.
            if (treeNode == null)
            {
                List<DataNode> children = _controller.Model.GetRootNode().GetChildren();
                if (children != null && children.Count > 0)
                {
                    foreach (DataNode child in children)
                    {
                        CreateTreeNode(child, null);
                    }
                }
            }
            else
            {
                // Only an empty tree node is filled. If every child was filtered out, the node
                // stays empty and its children are fetched again on the next call.
                if (treeNode.Nodes.Count == 0)
                {
                    DataNode node = (DataNode)treeNode.Tag;
                    try
                    {
                        // Marks the node so that DataNodeExplored ignores notifications for it
                        // while its children are fetched. The finally block clears the mark even
                        // on an exception.
                        _currentlyExploredNode = node;

                        List<DataNode> children = node.GetChildren();
                        if (children != null && children.Count > 0)
                        {
                            foreach (DataNode newChild in children)
                            {
                                CreateTreeNode(newChild, treeNode);
                            }
                        }
                    }
                    finally
                    {
                        _currentlyExploredNode = null;
                    }
                }
            }
        }

        /// ------------------------------------------------------------------------------
        private TreeListNode CreateTreeNode(DataNode dataNode, TreeListNode parentNode)
        {
            // Filtered-out nodes get no tree node and no dictionary entry. Callers ignore the null
            // result.
            if (!MustShowDataNode(dataNode))
            {
                return null;
            }

            TreeListNode node = _treeList.AppendNode(new Object[] { dataNode.Name }, parentNode);
            // Every node is given an expand button before its children exist, because children are
            // created lazily. A node that turns out to have no visible children still shows the
            // button.
            node.HasChildren = true;
            node.Tag = dataNode;
            // The indexer overwrites any entry with the same identifier, so the last tree node
            // created for an identifier wins.
            _idToTreeNodeDict[dataNode.Identifier] = node;

            return node;
        }

        /// ------------------------------------------------------------------------------
        private void UpdateShowDwgsInTreeTooltip()
        {
            // The tooltip follows the button's Checked state and must be called again after
            // Checked changes.
            _showDwgsInTreeToolStripBtn.ToolTipText = _showDwgsInTreeToolStripBtn.Checked
                                                          ? PlantToolsResources.HideDrawingInTreeMenu
                                                          : PlantToolsResources.ShowDwgsInTreeTool;
        }

        /// ------------------------------------------------------------------------------
        private void UpdateShowPLSToolTip()
        {
            // Like the drawings tooltip, this text depends on Checked at the time of the call.
            _showPLSToolStripBtn.ToolTipText = _showPLSToolStripBtn.Checked
                                                   ? PlantToolsResources.HidePipeLineSegmentsTreeMenu
                                                   : PlantToolsResources.ShowPLSTool;
        }

        /// ------------------------------------------------------------------------------
        private void UpdateShowFilteredOutObjectsToolTip()
        {
            // Like the drawings tooltip, this text depends on Checked at the time of the call.
            _showFilteredOutObjectsBtn.ToolTipText = _showFilteredOutObjectsBtn.Checked
                                                         ? PlantToolsResources.HideFilteredOutObjectsTooltip
                                                         : PlantToolsResources.ShowFilteredOutObjectsTooltip;
        }

        /// ------------------------------------------------------------------------------
        private void UpdateShowViewerToolTip()
        {
            // Like the drawings tooltip, this text depends on Checked at the time of the call.
            _showViewerToolStripBtn.ToolTipText = _showViewerToolStripBtn.Checked
                                                      ? PlantToolsResources.OPCManager_DisablePreview
                                                      : PlantToolsResources.OPCManager_EnablePreview;
        }

        /// ------------------------------------------------------------------------------
        private void UpdateShowViewerImage()
        {
            // The icon switches with Checked in the same way as the tooltips.
            _showViewerToolStripBtn.Image = _showViewerToolStripBtn.Checked
                                                ? PlantToolsResources.PreviewDrawingEnabled
                                                : PlantToolsResources.PreviewDrawingDisabled;

            _showViewerToolStripBtn.ImageTransparentColor = Color.White;
        }

        /// ------------------------------------------------------------------------------
        private Image GetPIDP3DStatusImage(DataNode dataNode)
        {
            // Only ObjectDataNode has a location status. Other nodes get no image.
            ObjectDataNode oNode = dataNode as ObjectDataNode;
            if (oNode == null)
            {
                return null;
            }

            // The returned bitmaps are the shared fields, not copies. They are replaced and
            // disposed by UpdateObjectLocationBitmaps.
            switch (oNode.ObjectLocation)
            {
                case ObjectLocation.PidOnly:
                    return _objectLocationPIDBmp;
                case ObjectLocation.P3dOnly:
                    return _objectLocationP3DBmp;
                case ObjectLocation.Consistent:
                    return _objectLocationPIDP3DBmp;
                case ObjectLocation.Inconsistent:
                    return _objectLocationInconsistentBmp;
                default:
                    // A location value not listed here throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// ------------------------------------------------------------------------------
        private static Image GetObjectClassImage(DataNode dataNode)
        {
            // Non-object nodes yield null. The flip below then does not apply.
            Image objectClassImage = (dataNode as ObjectDataNode)?.Image;

            // IsReducerFlipped is defined in DataNode itself but only implemented as usefull in ObjectDataNode.
            // However by definining it in DataNode we avoid casts to ObjectDaraNode when we need the information.
            // If the object is not an ObjectDataNode the function should return false.
            if (dataNode.IsReducer && objectClassImage != null && dataNode.IsReducerFlipped)
            {
                // The shared image is cloned before flipping so the original is not mirrored for
                // other nodes. Each call for a flipped reducer returns a new Image.
                Image clone = (Image)objectClassImage.Clone();
                clone.RotateFlip(RotateFlipType.RotateNoneFlipX);
                return clone;
            }

            return objectClassImage;
        }

        /// ------------------------------------------------------------------------------
        private static Image GetNodeCatalogDataStatusImage(DataNode dataNode)
        {
            // Only inline objects carry a catalog status. Every other node gets no catalog image.
            InlineObjectDataNode iodn = dataNode as InlineObjectDataNode;
            if (iodn == null)
            {
                return null;
            }

            switch (iodn.CatalogDataStatus)
            {
                case CatalogDataStatus.Unknown:
                    return PlantToolsResources.Tree_CatalogStatusUnknown;
                case CatalogDataStatus.NotAvailable:
                    return PlantToolsResources.Tree_NoCatalogDataAvailable;
                case CatalogDataStatus.NotAssigned:
                    return PlantToolsResources.Tree_NoCatalogDataAssigned;
                case CatalogDataStatus.Assigned:
                    return PlantToolsResources.Tree_CatalogDataAssignedImage;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// ------------------------------------------------------------------------------
        private static void CollectExpandedNodes(TreeListNode node, List<String> expandedNodes)
        {
            // A collapsed node ends the walk for its whole subtree.
            if (!node.Expanded)
            {
                return;
            }

            // The parent's identifier is added before its children's, giving the pre-order that
            // SetTreeExpandedAndSelectedNodes depends on.
            expandedNodes.Add(((DataNode)node.Tag).Identifier);
            foreach (TreeListNode child in node.Nodes)
            {
                CollectExpandedNodes(child, expandedNodes);
            }
        }

        /// ------------------------------------------------------------------------------
        private void Localize()
        {
            // All texts are read from PlantToolsResources each time, so calling this again applies
            // the current language.
            _deleteToolStripMenuItem.Text = PlantToolsResources.Delete_Menu;
            _placeToolStripMenuItem.Text = PlantToolsResources.Insert_Menu;
            _assignCatalogDataToolStripMenuItem.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;
            _showInconsistenciesToolStripMenuItem.Text = PlantToolsResources.Show_inconsistencies_Menu;

            _propertiesToolStripMenuItem.Text = PlantToolsResources.Properties_Menu;
            _linkWith3DObjectToolStripMenuItem.Text = PlantToolsResources.Link_with_3D_object;
            _allToolStripMenuItem.Text = PlantToolsResources.AllToolMenu;
            _pidLocationToolStripMenuItem.Text = PlantToolsResources.ObjectLocationPID;
            _p3dLocationToolStripMenuItem.Text = PlantToolsResources.ObjectLocationP3D;
            _pidp3dLocationToolStripMenuItem.Text = PlantToolsResources.ObjectLocationPIDP3D;
            _inconsisitentLocationToolStripMenuItem.Text = PlantToolsResources.ObjectLocationInconsistent;
            _refreshToolStripBtn.ToolTipText = PlantToolsResources.RefreshToolTip;
            _inconsistenciesToolStripBtn.ToolTipText = PlantToolsResources.InconsistenciesToolBtn;
            _updateSpecDataDwgMenuItem.Text = PlantToolsResources.UpdateSpecDataInDrawing;
            _updateSpecDataInProjectMenuItem.Text = PlantToolsResources.UpdateSpecDataInProject;
            _treeSettingsToolStripMenuItem.Text = PlantToolsResources.TreeSettings;
            _editACPRelationshipTypesMenuItem.Text = PlantToolsResources.EditACPRelationshipTypesMenuItem;
            _deleteOrphanNPOsToolStripMenuItem.Text = PlantToolsResources.DeleteOrphanNPOsMenuItem;
            _currentDrawingToolStripMenuItem.Text = PlantToolsResources.CurrentDrawingMenu;
            _projectToolStripMenuItem.Text = PlantToolsResources.ProjectMenu;
            _pidToolStripMenuItem.Text = PlantToolsResources.PidMenu;
            _p3dToolStripMenuItem.Text = PlantToolsResources.P3dMenu;
            _attribFlowTaskListBtn.ToolTipText = PlantToolsResources.AttribFlowTaskListBtn;
            _showDwgsInTreeToolStripBtn.ToolTipText = PlantToolsResources.ShowDwgsInTreeTool;
            _expandCollapseToolStripDropDownBtn.ToolTipText = PlantToolsResources.ExpandCollapseToolTip;
            _openToolStripMenuItem.Text = PlantToolsResources.DwgContext_Open;
            _openReadOnlyToolStripMenuItem.Text = PlantToolsResources.DwgContext_OpenReadOnly;
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Text = PlantToolsResources.RunAutoPipeOnAllPLGsMenuItem;
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Text = PlantToolsResources.RunAutoPipeForPLGMenuItem;
            _unlinkFrom3DObjectToolStripMenuItem.Text = PlantToolsResources.Unlinkfrom3DObjectMenuItem;

            _nodeExpandToolStripMenuItem.Text = PlantToolsResources.ExpandToolMenuItem;
            _nodeExpandAllToolStripMenuItem.Text = PlantToolsResources.ExpandTreeAllToolMenuItem;
            _nodeCollapseToolStripMenuItem.Text = PlantToolsResources.CollapseToolMenuItem;
            _nodeCollapseAllToolStripMenuItem.Text = PlantToolsResources.CollapseTreeAllToolMenuItem;

            _expandAllToolStripMenuItem.Text = PlantToolsResources.ExpandAllToolMenuItem;
            _collapseAllToolStripMenuItem.Text = PlantToolsResources.CollapseAllToolMenuItem;
            _expandTreeAllToolStripMenuItem.Text = PlantToolsResources.ExpandTreeAllToolMenuItem;
            _collapseTreeAllToolStripMenuItem.Text = PlantToolsResources.CollapseTreeAllToolMenuItem;

            _zoomOntoP3DObject.Text = PlantToolsResources.Menu_ZoomOntoP3DObject;
            _zoomOntoP3DObjectCurrentDrawing.Text = PlantToolsResources.Menu_ZoomOntoP3DObjectCurrentDrawing;
            _zoomOntoPIDObject.Text = PlantToolsResources.Menu_ZoomOntoPIDSymbol;

            _catalogStatusAllMenuItem.Text = PlantToolsResources.AllToolMenu;
            _catalogStatusAssignedMenuItem.Text = PlantToolsResources.Tree_CatalogStatusFilter_Assigned;
            _catalogStatusNotAvailableMenuItem.Text = PlantToolsResources.Tree_CatalogStatusFilter_NotAvailable;
            _catalogStatusNotAssignedMenuItem.Text = PlantToolsResources.Tree_CatalogStatusFilter_NotAssigned;
            _catalogStatusNotAvailableNotAssignedMenuItem.Text = PlantToolsResources.Tree_CatalogStatusFilter_NotAvailableNotAssigned;

            // Tooltips that depend on a Checked state are recomputed last. This overrides the
            // fixed tooltip set above for the drawings button.
            UpdateShowPLSToolTip();
            UpdateShowFilteredOutObjectsToolTip();
            UpdateShowDwgsInTreeTooltip();
            UpdateShowViewerToolTip();
        }

        /// ------------------------------------------------------------------------------
        private void OnCurrentLanguageChanged(Object sender, EventArgs e)
        {
            // Reapplies every text when the language changes.
            Localize();
        }

        /// ------------------------------------------------------------------------------
        private void CreateObjectLocationBitmaps()
        {
            // Every bitmap is built from the current palette settings.
            PaletteSettings paletteSettings = SettingsManager.Instance.PaletteSettingsConfiguration;

            // The fields are overwritten without disposing their previous values.
            // UpdateObjectLocationBitmaps keeps the old ones and disposes them afterwards.
            _objectLocationAllBmp = ObjectLocationBitmapCreator.CreateObjectLocationAllBitmap(paletteSettings);
            _objectLocationPIDBmp = ObjectLocationBitmapCreator.CreateObjectLocationPIDBitmap(paletteSettings);
            _objectLocationP3DBmp = ObjectLocationBitmapCreator.CreateObjectLocationP3DBitmap(paletteSettings);
            _objectLocationPIDP3DBmp = ObjectLocationBitmapCreator.CreateObjectLocationPIDP3DBitmap(paletteSettings);
            _objectLocationInconsistentBmp = ObjectLocationBitmapCreator.CreateObjectLocationInconsistentBitmap(paletteSettings);
            _inconsistentiesBmp = ObjectLocationBitmapCreator.CreateObjectLocationInconsistenciesBitmap(paletteSettings);
        }

        #endregion Private methods
    }
}
