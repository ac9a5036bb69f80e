using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.Utils;
using System.Collections.Generic;

namespace FenroNor.PlantSpecDriven.Tree
{
	/// <summary>
	/// Contains the splitter with 
	/// the tree user control in
	/// Panel 1 and the Preview User 
	/// control in Panel 2
	/// </summary>
	internal partial class TreeUserControl : XtraUserControlWithHelp
	{
		/// <summary>
		/// Adds a data node to the tree view.
		/// We will not delete data nodes because 
		/// we do not reuse data nodes, i.e. if 
		/// a data node is gone, it is gone forever 
		/// </summary>
		/// <param name="newDataNode"></param>
		internal void AddDataNode(DataNode newDataNode)
		{
			try
			{
				_treeList.BeginUnboundLoad();
				TreeListNode newTreeNode;

				// A node without a parent, or directly below the model's root node, becomes a root
				// node. A parent missing from the dictionary creates the node when it is expanded.
				if (newDataNode.ParentNode != null && _idToTreeNodeDict.ContainsKey(newDataNode.ParentNode.Identifier))
				{
					TreeListNode parentTreeNode = _idToTreeNodeDict[newDataNode.ParentNode.Identifier];
					newTreeNode = CreateTreeNode(newDataNode, parentTreeNode);
				}
				else if (newDataNode.ParentNode == null || (_controller.Model != null && newDataNode.ParentNode.Identifier == _controller.Model.GetRootNode().Identifier))
				{
					newTreeNode = CreateTreeNode(newDataNode, null);
				}
			}
			finally
			{
				_treeList.EndUnboundLoad();
			}
		}

		/// <summary>
		/// Updates the data node name
		/// </summary>
		/// <param name="dataNode"></param>
		internal void UpdateDataNodeName(DataNode dataNode)
		{
			if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
			{
				// Column 0 holds the name as set in CreateTreeNode. Invalidate repaints so the new
				// text shows.
				_idToTreeNodeDict[dataNode.Identifier][0] = dataNode.Name;
				_treeList.Invalidate();
			}
		}

		/// <summary>
		/// Updates the data node catalog data status
		/// </summary>
		/// <param name="dataNode"></param>
		internal void UpdateDataNodeCatalogDataStatus(DataNode dataNode)
		{
			// The status image is derived from the data node when painting, so a repaint is enough
			// and no cell value changes.
			if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
			{
				_treeList.Invalidate();
			}
		}

		/// <summary>
		/// Updates the data node object location.
		/// </summary>
		/// <param name="dataNode"></param>
		internal void UpdateDataNodeObjectLocation(DataNode dataNode)
		{
			if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
			{
				_treeList.Invalidate();
			}
		}

		/// <summary>
		/// Updates the data node filtered status.
		/// </summary>
		/// <param name="dataNode"></param>
		internal void UpdateDataNodeFilteredStatus(DataNode dataNode)
		{
			if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
			{
				TreeListNode curNode = _idToTreeNodeDict[dataNode.Identifier];
				// Only the first column is refreshed, which is the one that shows the filtered
				// state.
				_treeList.RefreshCell(curNode, _treeList.Columns[0]);
			}
		}

		internal void ReSortedDataNode(DataNode dataNode)
		{
			if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
			{
				// The node named by dataNode is treated as the parent whose children are re-sorted
				// by the tree's first sort column. The false argument leaves descendants below
				// that level unsorted.
				TreeListNode parentNode = _idToTreeNodeDict[dataNode.Identifier];
				var sortColumn = _treeList.GetSortColumn(0);
				parentNode.Sort(sortColumn, sortColumn.SortOrder, false);
			}
		}

		/// <summary>
		/// This method is used to explore 
		/// data node and create the corresponding
		/// structure of the tree view depending 
		/// on the current filter values etc.
		/// </summary>
		/// <param name="dataNode"></param>
		internal void DataNodeExplored(DataNode dataNode)
		{
			if (_ignoreExploreEvents)
			{
				return;
			}

			// CheckCreateChildNodes sets this while it reads children of the node, so an explore
			// event for that same node is dropped instead of re-entering and creating child nodes
			// twice.
			if (_currentlyExploredNode == dataNode)
			{
				// This might happen if an 
				// expansion of the parent 
				// node shows this node as 
				// well and later the node
				// expansion for that specific
				// node is executed
				return;
			}

			if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
			{
				TreeListNode curNode = _idToTreeNodeDict[dataNode.Identifier];

				try
				{
					_treeList.BeginUnboundLoad();

					// Check create child nodes
					CheckCreateChildNodes(curNode);
				}
				finally
				{
					_treeList.EndUnboundLoad();
				}
			}

			// While an expansion is in progress, the expansion itself repaints, so a repaint here
			// is skipped.
			if (!_expanding)
			{
				_treeList.Invalidate();
			}
		}

		/// <summary>
		/// This method is used to expand the 
		/// data node in the tree view control 
		/// and to select it
		/// </summary>
		/// <param name="node"></param>
		internal void SelectNode(DataNode node)
		{
			if (node == null)
			{
				return;
			}

			// A node without a tree node yet may sit under collapsed ancestors. Expanding each
			// ancestor in path order, root first, creates the next level so the following lookup
			// can find it. The last path entry is the node itself and is skipped.
			if (!_idToTreeNodeDict.ContainsKey(node.Identifier))
			{
				List<DataNode> pathList = node.GetNodesPath();

				for (int i = 0; i < pathList.Count - 1; i++)
				{
					DataNode curNode = pathList[i];
					if (_idToTreeNodeDict.ContainsKey(curNode.Identifier))
					{
						_idToTreeNodeDict[curNode.Identifier].Expand();
					}
				}
			}

			// The node may still be absent, for example when it is filtered out, and then nothing
			// is selected.
			if (_idToTreeNodeDict.ContainsKey(node.Identifier))
			{
				TreeListNode selectedNode = _idToTreeNodeDict[node.Identifier];
				_treeList.FocusedNode = selectedNode;
				_treeList.Focus();
			}
		}

		/// <summary>
		/// Returns the expanded nodes and the currently 
		/// selected node path. This enables the user 
		/// to restore the tree below the selected node
		/// from memento
		/// </summary>
		/// <param name="expandedNodes"></param>
		/// <param name="selectedNodePath"></param>
		internal void GetTreeExpandedAndSelectedNodes(out List<string> expandedNodes, out List<string> selectedNodePath)
		{
			expandedNodes = new List<string>();
			selectedNodePath = null;

			foreach (TreeListNode curNode in _treeList.Nodes)
			{
				CollectExpandedNodes(curNode, expandedNodes);
			}

			TreeListNode selectedTreeNode = _treeList.FocusedNode;

			if (selectedTreeNode != null)
			{
				DataNode selectedNode = (DataNode)selectedTreeNode.Tag;
				selectedNodePath = selectedNode.GetIdentifierPath();
			}
		}

		/// <summary>
		/// Collects the expanded tree nodes
		/// </summary>
		/// <param name="node"></param>
		/// <param name="expandedNodes"></param>
		private static void CollectExpandedNodes(TreeListNode node, List<string> expandedNodes)
		{
			// Descent stops at collapsed nodes, so expanded nodes below a collapsed ancestor are
			// not recorded and are not restored.
			if (!node.Expanded)
			{
				return;
			}

			DataNode curNode = (DataNode)node.Tag;
			expandedNodes.Add(curNode.Identifier);

			foreach (TreeListNode subNode in node.Nodes)
			{
				CollectExpandedNodes(subNode, expandedNodes);
			}
		}


		/// <summary>
		/// Restores the expanded tree nodes and the currently selected node path in the tree control.
		/// This enables the user to restore the tree below the selected node from memento.
		/// </summary>
		internal void SetTreeExpandedAndSelectedNodes(List<string> expandedNodes, List<string> selectedNodePath)
		{
			try
			{
				_treeList.BeginUpdate();

				if (expandedNodes != null)
				{
					foreach (string curExpandedNode in expandedNodes)
					{
						// Order matters: each identifier is explored before its tree node is
						// expanded, and parents must come before children, as CollectExpandedNodes
						// produces them, so each child's tree node exists when it is reached.
						DataNode expandedDataNode = _controller.FindTreeNode(curExpandedNode);

						if (expandedDataNode != null)
						{
							expandedDataNode.Explore();

							if (_idToTreeNodeDict.ContainsKey(expandedDataNode.Identifier))
							{
								_idToTreeNodeDict[expandedDataNode.Identifier].Expand();
							}
						}
					}
				}

				if (selectedNodePath != null)
				{
					DataNode selectedNode = _controller.FindTreeNode(selectedNodePath);

					// These returns leave through finally, so EndUpdate still runs and the
					// expansions above are kept.
					if (selectedNode == null)
					{
						return;
					}

					if (!_idToTreeNodeDict.ContainsKey(selectedNode.Identifier))
					{
						return;
					}

					TreeListNode selectedTreeNode = _idToTreeNodeDict[selectedNode.Identifier];
					_treeList.FocusedNode = selectedTreeNode;
				}
			}
			catch (Exception ex)
			{
                Log.Error("[SetTreeExpandedAndSelectedNodes] - ex", ex);
            }
			finally
			{
				_treeList.EndUpdate();
			}
		}

		/// <summary>
		/// The stored object location image in the tree is not updated by changes in the preferences settings dialog.
		/// </summary>
		internal void UpdateObjectLocationBitmaps()
		{
			// The old bitmaps are captured before they are replaced and disposed only after the
			// refresh, so the tree and toolbar never paint with a disposed image.
			List<Bitmap> disposableBitmapList = new List<Bitmap> { _objectLocationAllBmp, _objectLocationPIDBmp, _objectLocationP3DBmp, _objectLocationPIDP3DBmp, _objectLocationInconsistentBmp, _inconsistentiesBmp };

			CreateObjectLocationBitmaps();
			UpdateToolbarObjectLocationImages();

			// Refresh, not Invalidate, so the tree repaints with the new bitmaps before the old
			// ones are disposed.
			_treeList.Refresh();

			foreach (Bitmap curBmp in disposableBitmapList)
			{
				curBmp?.Dispose();
			}

		}

		/// <summary>
		/// We need to reset this filter because 
		/// a user might have changed the data 
		/// and then has reopened the tree
		/// </summary>
		private void ResetFilter()
		{
			_lastActiveFilter = string.Empty;
		}

		private void UpdateColorScheme()
		{
			_colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();

			// Any failure while applying the scheme is swallowed, so the panel keeps partly
			// applied colours instead of failing to open.
			try
			{
				_treeList.UpdateColorTheme(_colorScheme);
				_toolStrip.BackColor = _colorScheme.BackColor();
				_rightToolStrip.BackColor = _colorScheme.BackColor();
				_settingsToolStripDropDownBtn.BackColor = _colorScheme.BackColor();
				_splitContainerControl.LookAndFeel.SkinName = _colorScheme.GetSkinName();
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

		/// <summary>
		/// The object location image for the tree may have been changed by changes in the preferences settings, we need to update the toolstrip images as well.
		/// </summary>
		private void UpdateToolbarObjectLocationImages()
		{
			_inconsistenciesToolStripBtn.Image = _inconsistentiesBmp;
			_inconsistenciesToolStripBtn.ImageTransparentColor = Color.White;
			_objectLocationToolStripDropDownBtn.ImageTransparentColor = Color.White;
			// With no model the toolbar shows the All location filter, matching
			// IsObjectLocationFilteredIn, which treats a missing model as all objects shown.
			SetObjectLocationFilter(_controller.Model == null ? TreeObjectLocationFilter.All : _controller.Model.TreeObjectLocationFilter);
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

		private bool IsObjectLocationFilteredIn(ObjectLocation objLocation)
		{
			if (_controller.Model == null)
			{
				return true;
			}

			switch (_controller.Model.TreeObjectLocationFilter)
			{
				case TreeObjectLocationFilter.All:
					return true;

				case TreeObjectLocationFilter.ObjectsInPidOnly:
					return objLocation == ObjectLocation.ObjectInPID;

				case TreeObjectLocationFilter.ObjectsInP3dOnly:
					return objLocation == ObjectLocation.ObjectInP3D;

				case TreeObjectLocationFilter.ObjectsInPidAndP3d:
					return objLocation == ObjectLocation.ObjectInPIDAndP3D;

				case TreeObjectLocationFilter.ObjectsWithInconsistencies:
					return objLocation == ObjectLocation.Inconsistent;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private bool IsObjectCatalogStatusFilteredIn(CatalogDataStatus catalogDataStatus)
		{
			if (_controller.Model == null)
			{
				return true;
			}

			switch (_controller.Model.CatalogDataStatusFilter)
			{
				case CatalogDataStatusFilter.All:
					return true;

				case CatalogDataStatusFilter.ObjectsWithAssignedCatalogData:
					return catalogDataStatus == CatalogDataStatus.CatalogDataAssigned;

				case CatalogDataStatusFilter.ObjectsWithNotAvailableCatalogData:
					return catalogDataStatus == CatalogDataStatus.NoCatalogDataAvailable;

				case CatalogDataStatusFilter.ObjectsWithNotAssignedCatalogData:
					return catalogDataStatus == CatalogDataStatus.NoCatalogDataAssigned;

				case CatalogDataStatusFilter.ObjectsWithNotAvailableNotAssignedCatalogData:
					return catalogDataStatus == CatalogDataStatus.NoCatalogDataAssigned || catalogDataStatus == CatalogDataStatus.NoCatalogDataAvailable;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// A node is shown when it passes both the location filter and the catalog-status filter,
		/// or when any descendant does. Only ObjectDataNode is tested for location and only
		/// InlineObjectDataNode for catalog status, so other node kinds pass those checks. With no
		/// model, everything is shown.
		/// </summary>
		private bool MustShowDataNode(DataNode node)
		{
			if (_controller.Model == null)
			{
				return true;
			}

			// Check whether we have to filter this node out because of the object location
			bool mustShowDueToObjectLocation = true;
			if (node is ObjectDataNode curObjectNode)
			{
				mustShowDueToObjectLocation = IsObjectLocationFilteredIn(curObjectNode.ObjectLocation);
			}

			// Check whether we have to filter this node out because of the catalog data status
			bool mustShowDueToCatalogDataStatus = true;
			if (node is InlineObjectDataNode curInlineObjectNode)
			{
				mustShowDueToCatalogDataStatus = IsObjectCatalogStatusFilteredIn(curInlineObjectNode.CatalogDataStatus);
			}

			// Filtering rules for compound objects:
			// A compound is shown if the compound is matching the filter,
			// or at minimum one child does

			// We do not need to check children if the node itself is filtered in
			if (mustShowDueToObjectLocation && mustShowDueToCatalogDataStatus)
			{
				return true;
			}

			// We must check children if there are any       
			try
			{
				_ignoreExploreEvents = true;

				List<DataNode> children = node.GetChildren();

				if (children != null && children.Count > 0)
				{
					foreach (DataNode curChild in children)
					{
						if (MustShowDataNode(curChild))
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

			// Only reached when the node itself failed a filter and no child passed, so this
			// always returns false.
			return mustShowDueToObjectLocation && mustShowDueToCatalogDataStatus;
		}

		/// <summary>
		/// Creates the tree nodes for the child nodes of the 
		/// parent node
		/// </summary>
		/// <param name="treeNode"></param>
		private void CheckCreateChildNodes(TreeListNode treeNode)
		{
			// A null tree node means the root: the top-level children of the model's root node are
			// created as root tree nodes. Here the model is expected to be non-null.
			if (treeNode == null)
			{
				List<DataNode> childNodes = _controller.Model.GetRootNode().GetChildren();

				if (childNodes != null && childNodes.Count > 0)
				{
					foreach (DataNode curNode in childNodes)
					{
						CreateTreeNode(curNode, null);
					}
				}
			}
			else
			{
				// Children are created once per tree node. A node that already has tree children
				// is never rebuilt here, so a filter change needs the tree to be recreated.
				if (treeNode.Nodes.Count != 0)
				{
					return;
				}

				DataNode dataNode = (DataNode)treeNode.Tag;

				try
				{
					// Marks the node being explored for DataNodeExplored. It is cleared in
					// finally, including the early return for no children.
					_currentlyExploredNode = dataNode;
					List<DataNode> childNodes = dataNode.GetChildren();

					if (childNodes == null || childNodes.Count <= 0)
					{
						return;
					}

					foreach (DataNode curNode in childNodes)
					{
						CreateTreeNode(curNode, treeNode);
					}
				}
				finally
				{
					_currentlyExploredNode = null;
				}
			}
		}

		/// <summary>
		/// Creates the tree node for a given
		/// data node and with a suitable parent node
		/// </summary>
		/// <param name="dataNode"></param>
		/// <param name="parentNode"></param>
		/// <returns></returns>
		private TreeListNode CreateTreeNode(DataNode dataNode, TreeListNode parentNode)
		{
			if (!MustShowDataNode(dataNode))
			{
				return null;
			}

			// HasChildren is set for every node so the expand button shows before the children are
			// loaded. Leaves keep the button until an expansion finds no children.
			TreeListNode newNode = _treeList.AppendNode(new object[] { dataNode.Name }, parentNode);
			newNode.HasChildren = true;
			newNode.Tag = dataNode;
			// The dictionary maps identifiers to tree nodes and later entries overwrite earlier
			// ones. Filtered-out nodes get no entry, so lookups for them are skipped throughout
			// this class.
			_idToTreeNodeDict[dataNode.Identifier] = newNode;
			return newNode;
		}

		private void UpdateShowDwgsInTreeTooltip()
		{
			_showDwgsInTreeToolStripBtn.ToolTipText = _showDwgsInTreeToolStripBtn.Checked
			? PlantToolsResources.HideDrawingInTreeMenu
			: PlantToolsResources.ShowDwgsInTreeTool;
		}

		private void UpdateShowPLSToolTip()
		{
			_showPLSToolStripBtn.ToolTipText = _showPLSToolStripBtn.Checked
			? PlantToolsResources.HidePipeLineSegmentsTreeMenu
			: PlantToolsResources.ShowPLSTool;
		}

		private void UpdateShowFilteredOutObjectsToolTip()
		{
			_showFilteredOutObjectsBtn.ToolTipText = _showFilteredOutObjectsBtn.Checked
				? PlantToolsResources.HideFilteredOutObjectsTooltip
				: PlantToolsResources.ShowFilteredOutObjectsTooltip;
		}

		private void UpdateShowViewerToolTip()
		{
			_showViewerToolStripBtn.ToolTipText = _showViewerToolStripBtn.Checked
			? PlantToolsResources.OPCManager_DisablePreview
			: PlantToolsResources.OPCManager_EnablePreview;
		}

		private void UpdateShowViewerImage()
		{
			_showViewerToolStripBtn.Image = _showViewerToolStripBtn.Checked
			? PlantToolsResources.PreviewDrawingEnabled
			: PlantToolsResources.PreviewDrawingDisabled;
			_showViewerToolStripBtn.ImageTransparentColor = Color.White;
		}

		private Image GetPIDP3DStatusImage(DataNode dataNode)
		{
			// Only object nodes carry a location image. An unknown location value throws, as do
			// unknown values in the filter switches.
			if (!(dataNode is ObjectDataNode curObjectNode))
			{
				return null;
			}

			switch (curObjectNode.ObjectLocation)
			{
				case ObjectLocation.ObjectInPID:
					return _objectLocationPIDBmp;

				case ObjectLocation.ObjectInP3D:
					return _objectLocationP3DBmp;

				case ObjectLocation.ObjectInPIDAndP3D:
					return _objectLocationPIDP3DBmp;

				case ObjectLocation.Inconsistent:
					return _objectLocationInconsistentBmp;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static Image GetObjectClassImage(DataNode dataNode)
		{
			// Reducers default is reducing to the right
			// If a reducer is flipped, we need to change 
			// the image accordingly
			Image image = (dataNode as ObjectDataNode)?.Image;

			// The catalog image points right. A flipped reducer gets a mirrored clone so the
			// shared image is not changed; each such call makes a new image.
			if (dataNode.IsReducer && image != null && dataNode.IsReducerFlipped)
			{
				Image clonedImage = (Image)image.Clone();
				clonedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
				return clonedImage;
			}

			return image;
		}

		private static Image GetNodeCatalogDataStatusImage(DataNode dataNode)
		{
			// Only inline object nodes carry a catalog-status image. Other nodes get no image.
			if (!(dataNode is InlineObjectDataNode objectNode))
			{
				return null;
			}

			switch (objectNode.CatalogDataStatus)
			{
				case CatalogDataStatus.Unknown:
					return PlantToolsResources.Tree_CatalogStatusUnknown;

				case CatalogDataStatus.NoCatalogDataAvailable:
					return PlantToolsResources.Tree_NoCatalogDataAvailable;

				case CatalogDataStatus.NoCatalogDataAssigned:
					return PlantToolsResources.Tree_NoCatalogDataAssigned;

				case CatalogDataStatus.CatalogDataAssigned:
					return PlantToolsResources.Tree_CatalogDataAssignedImage;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Localize simple user interface elements of this panel.
		/// </summary>
		private void Localize()
		{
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

			// These tooltips depend on each button's checked state, so they are set after the
			// fixed texts, overriding the unconditional drawings tooltip set above.
			UpdateShowPLSToolTip();
			UpdateShowFilteredOutObjectsToolTip();
			UpdateShowDwgsInTreeTooltip();
			UpdateShowViewerToolTip();
		}

		/// <summary>
		/// Menu texts are applied again whenever the language changes, so the toggle tooltips
		/// follow each button's current checked state.
		/// </summary>
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}
	}
}
