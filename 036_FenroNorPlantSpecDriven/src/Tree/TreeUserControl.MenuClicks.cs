/*
 * Handles the context-menu and toolbar clicks of the spec-driven tree. Most handlers read the
 * selected data node or a button's checked state and pass the request to _controller. Any
 * exception is logged and shown in an error dialog, and where a handler sets the wait cursor, a
 * finally block restores it. The expand and collapse handlers work directly on the DevExpress tree
 * list: the _showContextMenuInEmptySpace flag picks either all root nodes or the focused node, and
 * _expanding is held during the work. The current-drawing zoom and its companion check use the
 * DataLinksManager to find a Plant 3D object whose drawing is the active document or one of its
 * xrefs.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnIDObjects;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Exception = System.Exception;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        #region Event Handlers
        /// <summary>
        /// Switches the tree's data source to the current drawing. The wait cursor is set inside
        /// try, so the finally block resets it even when the controller throws.
        /// </summary>
        private void OnCurrentDrawingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetModelDataSource(TreeDataModelSource.CurrentDrawing);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1004, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The five location-filter handlers share one shape: only the TreeObjectLocationFilter
        /// value and the error code differ, and the filtering itself is done by the controller.
        /// </summary>
        private void OnAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.All);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1005, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnPidLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsInPidOnly);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1006, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnP3dLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsInP3dOnly);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1007, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnPidP3dLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsInPidAndP3d);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1008, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnInconsisitentLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsWithInconsistencies);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1009, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Unlike the filter handlers, no wait cursor is set here, so the cursor stays as it is
        /// while the controller runs.
        /// </summary>
        private void OnInconsistenciesToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.ShowAllInconsistenciesClicked();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1010, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The type pattern also rejects a null selection, so with nothing selected the click does
        /// nothing and shows no message.
        /// </summary>
        private void OnLinkWith3DObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GetSelectedDataNode() is DataNode node)
            {
                try
                {
                    _controller.LinkWith3DObjectClicked(node);
                }
                catch (Autodesk.ProcessPower.DataLinks.DLException dlEx)
                {
                    // DataLinks errors are reported by their ErrorCode text instead of their
                    // message. C# requires this more specific catch to stay ahead of the general
                    // Exception catch.
                    string strDlException = dlEx.ErrorCode.ToString();
                    Log.Error("[OnLinkWith3DObjectToolStripMenuItem_Click] - dl error", dlEx);

                    GenericDialog.ShowError(1011, PlantToolsResources.ErrorText, strDlException);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnLinkWith3DObjectToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(1012, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Open and open-read-only differ only in the boolean handed to NodeOpenDrawingMenuClicked:
        /// false here, true in the read-only handler.
        /// </summary>
        private void OnOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A null selection skips the controller call and shows no message.
                DataNode selectedNode = GetSelectedDataNode();
                if (selectedNode != null)
                {
                    _controller.NodeOpenDrawingMenuClicked(selectedNode, false);
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1013, PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        private void OnOpenReadOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataNode selectedNode = GetSelectedDataNode();
                if (selectedNode != null)
                {
                    _controller.NodeOpenDrawingMenuClicked(selectedNode, true);
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1014, PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Only a DrawingDataNode selection runs the all-groups action. Any other node type, or no
        /// selection, falls through silently.
        /// </summary>
        private void OnRunAutoPipeOnAllPipeLineGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GetSelectedDataNode() is DrawingDataNode node)
            {
                try
                {
                    _controller.RunAutoPipeForAllPLGsClicked(node);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnRunAutoPipeOnAllPipeLineGroupsToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(1015, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Acts only when the selection is a PipeLineGroupDataNode; other selections are ignored
        /// without a message.
        /// </summary>
        private void OnRunAutoPipeForPipeLineGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GetSelectedDataNode() is PipeLineGroupDataNode node)
            {
                try
                {
                    _controller.RunAutoPipeForPLGClicked(node);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnRunAutoPipeForPipeLineGroupToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(1016, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Mirrors the link handler, including the separate DataLinks catch that reports the error
        /// code text.
        /// </summary>
        private void OnUnlinkFrom3DObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GetSelectedDataNode() is DataNode node)
            {
                try
                {
                    _controller.UnlinkFrom3DObjectClicked(node);
                }
                catch (Autodesk.ProcessPower.DataLinks.DLException dlEx)
                {
                    string strDlException = dlEx.ErrorCode.ToString();
                    Log.Error("[OnUnLinkFrom3DObjectToolStripMenuItem_Click] - dl error", dlEx);

                    GenericDialog.ShowError(1017, PlantToolsResources.ErrorText, strDlException);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnUnLinkFrom3DObjectToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(1018, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Expands by one level, either every root node when the menu was opened on empty space or
        /// just the focused node.
        /// </summary>
        private void OnExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // _expanding stays true for the whole operation and is cleared in finally,
                // including on the early return below.
                _expanding = true;
                Cursor.Current = Cursors.WaitCursor;

                List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    // Each pass replaces the list with a full copy of the root nodes. After the
                    // loop it holds all roots, or it stays empty when the tree has none.
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _treeList.Nodes)
                    {
                        _ = node;
                        nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(_treeList.Nodes);
                    }
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                    {
                        // Returning here still runs the finally block, which clears both flags and
                        // restores the cursor.
                        return;
                    }
                    nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>() { _treeList.FocusedNode };
                }
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
                {
                    node.Expand(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnExpandToolStripMenuItem_Click] - error", ex);
                GenericDialog.ShowError(1238, PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                // Resetting the empty-space flag here makes it a one-shot setting: the next menu
                // action works on the focused node unless something sets the flag again.
                _showContextMenuInEmptySpace = false;
                _expanding = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Tree-wide variant: it forces empty-space mode so the shared handler works on all root
        /// nodes. The finally block resets the flag even though the callee also resets it.
        /// </summary>
        private void OnTreeExpandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _showContextMenuInEmptySpace = true;
                OnExpandAllToolStripMenuItem_Click(sender, e);
            }
            finally
            {
                _showContextMenuInEmptySpace = false;
            }
        }

        /// <summary>
        /// Recursive expand. In empty-space mode each root node is fully expanded. Otherwise the
        /// focused node is opened one level and each of its direct children is fully expanded, so
        /// the progress meter counts children rather than the focused node.
        /// </summary>
        private void OnExpandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _expanding = true;
                Cursor.Current = Cursors.WaitCursor;

                List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(_treeList.Nodes);
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                    {
                        return;
                    }
                    // Opening the focused node first makes its children visible before each one is
                    // expanded recursively.
                    _treeList.FocusedNode.Expand(false);
                    nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(_treeList.FocusedNode.Nodes);
                }
                // The meter is created only when there is work. For example, a focused node with 3
                // children sets the limit to 3 and advances it three times, while a leaf gives a
                // count of 0 and skips the meter.
                if (nodes.Count >= 1)
                {
                    using (ProgressMeter meter = new ProgressMeter())
                    {
                        try
                        {
                            meter.SetLimit(nodes.Count);
                            meter.Start("PlantSpecDriven:");
                            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
                            {
                                node.ExpandAll();
                                meter.MeterProgress();
                            }
                        }
                        finally
                        {
                            // Stop runs in finally so the meter ends even when ExpandAll throws;
                            // the outer catch then logs and shows the error.
                            meter.Stop();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnExpandAllToolStripMenuItem_Click] - error", ex);
                GenericDialog.ShowError(1019, PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _expanding = false;
                Cursor.Current = Cursors.Default;
                _showContextMenuInEmptySpace = false;
            }
        }

        /// <summary>
        /// Collapses by one level, using the same node selection as the single-level expand
        /// handler. _expanding is set false both at the start and in finally.
        /// </summary>
        private void OnCollapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _expanding = false;
                Cursor.Current = Cursors.WaitCursor;

                List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _treeList.Nodes)
                    {
                        _ = node;
                        nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(_treeList.Nodes);
                    }
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                    {
                        return;
                    }
                    nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>() { _treeList.FocusedNode };
                }
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
                {
                    node.Collapse(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnCollapseToolStripMenuItem_Click] - error", ex);
                GenericDialog.ShowError(1239, PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _showContextMenuInEmptySpace = false;
                _expanding = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Tree-wide collapse: it sets the empty-space flag so the shared handler collapses every
        /// root node recursively, and it clears the flag again afterwards.
        /// </summary>
        private void OnTreeCollapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _showContextMenuInEmptySpace = true;
                OnCollapseAllToolStripMenuItem_Click(sender, e);
            }
            finally
            {
                _showContextMenuInEmptySpace = false;
            }
        }

        /// <summary>
        /// Recursive collapse. In empty-space mode each root node is collapsed all the way down.
        /// Otherwise the focused node is collapsed first, then each of its direct children is
        /// collapsed recursively and counted by the meter.
        /// </summary>
        private void OnCollapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _expanding = false;
                Cursor.Current = Cursors.WaitCursor;

                List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(_treeList.Nodes);
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                    {
                        return;
                    }
                    // Collapsing the children after their parent leaves them collapsed when the
                    // focused node is opened again.
                    _treeList.FocusedNode.Collapse(false);
                    nodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(_treeList.FocusedNode.Nodes);
                }
                if (nodes.Count >= 1)
                {
                    using (ProgressMeter meter = new ProgressMeter())
                    {
                        try
                        {
                            meter.SetLimit(nodes.Count);
                            meter.Start("PlantSpecDriven:");
                            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode no in nodes)
                            {
                                no.CollapseAll();
                                meter.MeterProgress();
                            }
                        }
                        finally
                        {
                            meter.Stop();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnCollapseAllToolStripMenuItem_Click] - error", ex);
                GenericDialog.ShowError(1020, PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _expanding = false;
                Cursor.Current = Cursors.Default;
                _showContextMenuInEmptySpace = false;
            }
        }

        /// <summary>
        /// A selection that is not an ObjectDataNode, or no selection, returns before the try
        /// block, so nothing is logged or shown.
        /// </summary>
        private void OnZoomOntoPIDObject_Click(object sender, EventArgs e)
        {
            if (GetSelectedDataNode() is not ObjectDataNode node)
            {
                return;
            }

            try
            {
                _controller.ZoomOntoPIDObjectClicked(node);
            }
            catch (Autodesk.ProcessPower.DataLinks.DLException dlEx)
            {
                string strDlException = dlEx.ErrorCode.ToString();
                Log.Error("[OnZoomOntoPIDObject_Click] - dl error", dlEx);

                GenericDialog.ShowError(1021, PlantToolsResources.ErrorText, strDlException);
            }
            catch (Exception ex)
            {
                Log.Error("[OnZoomOntoPIDObject_Click] - error", ex);
                GenericDialog.ShowError(1022, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Has the same structure as the P&amp;ID zoom handler; only the controller call, the log
        /// text and the error codes differ.
        /// </summary>
        private void OnZoomOntoP3DObject_Click(object sender, EventArgs e)
        {
            if (GetSelectedDataNode() is not ObjectDataNode node)
            {
                return;
            }

            try
            {
                _controller.ZoomOntoP3DObjectClicked(node);
            }
            catch (Autodesk.ProcessPower.DataLinks.DLException dlEx)
            {
                string strDlException = dlEx.ErrorCode.ToString();
                Log.Error("[OnZoomOntoP3DObject_Click] - dl error", dlEx);

                GenericDialog.ShowError(1023, PlantToolsResources.ErrorText, strDlException);
            }
            catch (Exception ex)
            {
                Log.Error("[OnZoomOntoP3DObject_Click] - error", ex);
                GenericDialog.ShowError(1024, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// PSDException is caught first and shown with only its message. Any other exception is
        /// shown with the exception object passed to the dialog as well.
        /// </summary>
        private void OnUpdateSpecDataInActiveDwgMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.UpdateSpecDataInActiveDwgClicked();
            }
            catch (FenroNor.PlantProjectConfig.Exceptions.PSDException unEx)
            {
                GenericDialog.ShowError(1025, PlantToolsResources.ErrorText, unEx.Message);
                Log.Error(unEx.Message, unEx);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1026, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Project-wide counterpart of the active-drawing update, with the same two-level exception
        /// handling.
        /// </summary>
        private void OnUpdateSpecDataInProjectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.UpdateSpecDataInProjectClicked();
            }
            catch (FenroNor.PlantProjectConfig.Exceptions.PSDException unEx)
            {
                GenericDialog.ShowError(1027, PlantToolsResources.ErrorText, unEx.Message);
                Log.Error(unEx.Message, unEx);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1028, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// ResetFilter runs before the controller call, and the tooltip update runs last, after the
        /// controller has applied the button's new checked state.
        /// </summary>
        private void OnShowFilteredOutObjectsBtn_Click(object sender, EventArgs e)
        {

            try
            {
                ResetFilter();
                _controller.ShowFilteredOutObjects(_showFilteredOutObjectsBtn.Checked);
                UpdateShowFilteredOutObjectsToolTip();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1029, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The button's current Checked value is passed straight to the controller, with no cursor
        /// change.
        /// </summary>
        private void OnShowViewerToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.ShowViewer(_showViewerToolStripBtn.Checked);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1244, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private void OnPlantSpecDrivenPalette_BeforePopup(object sender, EventArgs e)
        {
            // KeepFocus is set while the palette's popup is open and cleared by the Closed handler
            // below. The two handlers must stay paired, or the flag stays set.
            Manager.KeepFocus = true;
        }

        private void OnPlantSpecDrivenPalette_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            Manager.KeepFocus = false;
        }

        /// <summary>
        /// Zooms onto the Plant 3D object tied to the selected node, but only when that object lies
        /// in the active drawing or in a drawing it references as an xref. Otherwise the click does
        /// nothing and shows no message.
        /// </summary>
        private void OnZoomOntoP3DObjectCurrentDrawing_Click(object sender, EventArgs e)
        {
            try
            {
                // A null or non-object selection returns inside try, with no zoom and no message.
                if (GetSelectedDataNode() is not ObjectDataNode node)
                {
                    return;
                }

                // The zoom factor is passed to the controller unchanged at the end.
                double factor = 1.25;
                ProjectManager projMgr = Manager.Instance.CurrentProjectManager;
                Autodesk.ProcessPower.DataLinks.DataLinksManager dlMgr = projMgr.PipingProjectPartManager.DataLinksManager;

                bool currentDrawingContainsZoomableObject = false;
                string correspondingP3DDwgFile = null;
                // -1 means no matching object has been found yet. It is used only after the flag
                // below becomes true.
                int correspondingP3dObjectId = -1;
                Autodesk.AutoCAD.ApplicationServices.Document doc = null;
                Autodesk.AutoCAD.DatabaseServices.BlockTableRecord btr = null;

                // For a P&ID node the controller supplies the linked Plant 3D row ids. For any
                // other node the node's own row id is used, cast to int.
                if (node is not null and ObjectDataNode objectDataNode)
                {
                    // Find the corresponding Plant3D Object of the P&ID selected Object by using the DataLinksManager
                    List<int> objectIds;
                    if (objectDataNode.IsPidObject)
                    {
                        objectIds = _controller.GetCorrespondingP3DObjects(objectDataNode);
                    }
                    else
                    {
                        objectIds = new List<int>
                        {
                            (int)objectDataNode.PlantObjectId.RowId
                        };
                    }

                    // check the corresponding Plant3D Objects if they are placed in the current drawing
                    if (objectIds is not null && objectIds.Count > 0)
                    {
                        // Candidates are tried in order and the first one whose drawing matches
                        // wins. Example: for ids [12, 40], where 12 lies in another drawing that
                        // is not an xref and 40 lies in the active drawing, the loop sets
                        // correspondingP3dObjectId to 40.
                        foreach (int p3dId in objectIds)
                        {
                            // First find the drawing name and then check if active document is the same
                            foreach (Autodesk.ProcessPower.DataLinks.PpObjectId ppObject in dlMgr.FindAcPpObjectIds(p3dId))
                            {
                                // Takes the first non-empty drawing path among the object's
                                // AutoCAD ids. Converting it to a full path puts it in the same
                                // form as the active document's path for the comparison below.
                                correspondingP3DDwgFile = projMgr.PipingProjectPartManager.GetDrawingFilePath(ppObject.DwgId);
                                if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                                {
                                    correspondingP3DDwgFile = Path.GetFullPath(correspondingP3DDwgFile);
                                    break;
                                }
                            }

                            // Only a candidate whose drawing path was resolved is compared with
                            // the active document.
                            if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                            {
                                // check if the correspondingP3DDwgFile is the active document or an XRef of the active document
                                doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                                // The comparison ignores case under the current culture, so paths
                                // that differ only in letter case count as the same drawing.
                                currentDrawingContainsZoomableObject = Path.GetFullPath(doc.Name).Equals(correspondingP3DDwgFile, StringComparison.CurrentCultureIgnoreCase);
                                if (!currentDrawingContainsZoomableObject)
                                {
                                    // The xref check also outputs the block table record, which is
                                    // later passed to the controller together with the document.
                                    currentDrawingContainsZoomableObject = IsCorrespondingDrawingXref(doc, correspondingP3DDwgFile, out btr);
                                }
                            }

                            if (currentDrawingContainsZoomableObject)
                            {
                                correspondingP3dObjectId = p3dId;
                                break;
                            }

                            // Clears doc for a candidate that did not match, so a later match sets
                            // it again.
                            doc = null;
                        }
                    }
                }

                if (currentDrawingContainsZoomableObject)
                {
                    // Converts the chosen row id back to a PlantObjectId, then asks the controller
                    // to zoom with the document, block table record and factor found above.
                    PlantObjectId p3dObjectId = dlMgr.RowIdToPlantObjectId(correspondingP3dObjectId);
                    _controller.ZoomOntoP3DObjectClicked(p3dObjectId, doc, btr, factor);
                }
            }
            catch (Autodesk.ProcessPower.DataLinks.DLException dlEx)
            {
                string strDlException = dlEx.ErrorCode.ToString();
                // The error code is both appended to the log message and shown in the dialog.
                int errorCode = 1241;
                Log.Error($"{dlEx.Message} [{errorCode}]", dlEx);

                GenericDialog.ShowError(errorCode, PlantToolsResources.ErrorText, strDlException);
            }
            catch (Exception ex)
            {
                int errorCode = 1242;
                Log.Error($"{ex.Message} [{errorCode}]", ex);

                GenericDialog.ShowError(errorCode, PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Runs the same search as the current-drawing zoom but does not zoom. It returns true and
        /// sets correspondingP3DObject to the first matching row id when the active drawing or one
        /// of its xrefs holds the object. When the flag argument is false, it returns false at once
        /// with a null path and -1.
        /// </summary>
        private bool CanP3dZoomPidObjectInsideCurrentDrawingBeEnabled(
            bool isP3dZoomableObjectCurrentDrawing,
            ObjectDataNode objectDataNode,
            out string correspondingP3DDwgFile,
            out int correspondingP3DObject)
        {
            bool zoomingPossibleForCurrentDrawing = false;
            correspondingP3DDwgFile = null;
            correspondingP3DObject = -1;

            if (isP3dZoomableObjectCurrentDrawing)
            {
                ProjectManager projMgr = Manager.Instance.CurrentProjectManager;
                Autodesk.ProcessPower.DataLinks.DataLinksManager dlMgr = projMgr.PipingProjectPartManager.DataLinksManager;

                // Find the corresponding Plant3D Object of the P&ID selected Object by using the DataLinksManager
                List<int> objectIds;
                if (objectDataNode.IsPidObject)
                {
                    objectIds = _controller.GetCorrespondingP3DObjects(objectDataNode);
                }
                else
                {
                    objectIds = new List<int>
                    {
                        (int)objectDataNode.PlantObjectId.RowId
                    };
                }

                // check the corresponding Plant3D Objects if they are placed in the current drawing
                if (objectIds is not null && objectIds.Count > 0)
                {
                    // The block table record from the xref check stays local; only the path and
                    // the row id leave through the out parameters.
                    foreach (int p3dId in objectIds)
                    {
                        // First find the drawing name and then check if active document is the same
                        foreach (Autodesk.ProcessPower.DataLinks.PpObjectId ppObject in dlMgr.FindAcPpObjectIds(p3dId))
                        {
                            correspondingP3DDwgFile = projMgr.PipingProjectPartManager.GetDrawingFilePath(ppObject.DwgId);
                            if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                            {
                                correspondingP3DDwgFile = Path.GetFullPath(correspondingP3DDwgFile);
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                        {
                            // check if the correspondingP3DDwgFile is the active document or an XRef of the active document
                            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                            zoomingPossibleForCurrentDrawing = Path.GetFullPath(doc.Name).Equals(correspondingP3DDwgFile, StringComparison.CurrentCultureIgnoreCase);
                            if (!zoomingPossibleForCurrentDrawing)
                            {
                                zoomingPossibleForCurrentDrawing = IsCorrespondingDrawingXref(doc, correspondingP3DDwgFile, out Autodesk.AutoCAD.DatabaseServices.BlockTableRecord btr);
                            }
                        }

                        if (zoomingPossibleForCurrentDrawing)
                        {
                            correspondingP3DObject = p3dId;
                            break;
                        }
                    }
                }
            }

            return zoomingPossibleForCurrentDrawing;
        }
        #endregion
    }
}
