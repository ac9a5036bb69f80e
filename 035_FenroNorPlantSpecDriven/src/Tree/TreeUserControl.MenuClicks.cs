/*
 * Handles the structure tree palette's menu, toolbar and popup clicks for the partial
 * TreeUserControl class. Most handlers read the selected data node, pass the work to _controller,
 * and turn any exception into a log entry plus an error dialog. Each catch block uses its own
 * numeric code. The expand and collapse handlers work directly on the DevExpress tree. The
 * _showContextMenuInEmptySpace flag chooses between all root nodes and the focused node, and every
 * one of these handlers clears that flag and _expanding in its finally block. The current-drawing
 * zoom maps a node to linked 3D row ids, looks for one that lives in the active drawing or a
 * resolved xref of it, and then asks the controller to zoom.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSpecDriven.Common;
using FenroNor.PlantSpecDriven.Update;
using FenroNor.PlantToolsAll.Palettes.Save;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnP3dObjects;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnIDProject;

using log4net;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
#endregion

namespace FenroNor.PlantSpecDriven.Tree
{
    /// <summary>
    /// Form to display PlantSpecDriven Status information
    /// </summary>
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        #region private members

        /// <summary>
        /// Method to handle click on P&ID and P3D location filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPidP3dLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The wait cursor is shown while the controller applies the filter, and the finally
            // block restores the default cursor even when the call throws. Here the error dialog
            // also receives the exception object, unlike in the link and zoom handlers.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsInPidAndP3d);
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1008,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Method to handle click on inconsistent location filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInconsisitentLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the same pattern as the P&ID-and-P3D filter handler. Only the filter value
            // passed and the error code 1009 differ.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsWithInconsistencies);
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1009,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Method to handle click on show inconsistencies button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInconsistenciesToolStripBtn_Click(object sender, EventArgs e)
        {
            // No wait cursor is used here. Any exception from the controller is logged and
            // reported with code 1010.
            try
            {
                _controller.ShowAllInconsistenciesClicked();
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1010,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Method for handling click on menu item to link P&ID object with 3D object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLinkWith3DObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The node is read outside the try block, so only the controller call is guarded. With
            // no selected data node the click does nothing.
            var node = GetSelectedDataNode();
            if (node != null)
            {
                try
                {
                    _controller.LinkWith3DObjectClicked(node);
                }
                catch (DLException dlException)
                {
                    // For data-link failures the dialog shows the exception's ErrorCode converted
                    // to text instead of its message, while the log keeps the full exception. Any
                    // other exception falls through to the general catch below with code 1012.
                    var dlStatus = dlException.ErrorCode;
                    var message = dlStatus.ToString();
                    Log.Error("[OnLinkWith3DObjectToolStripMenuItem_Click] - dl error", dlException);
                    PlantToolsCommon.GenericDialog.ShowError(1011,
                        PlantToolsResources.ErrorText, message);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[OnLinkWith3DObjectToolStripMenuItem_Click] - error", ex);
                    PlantToolsCommon.GenericDialog.ShowError(1012,
                        PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Method to handle open menu item clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The node lookup sits inside the try block here, unlike the link handler. A
                // failure while reading the selection is therefore also reported, with code 1013.
                var node = GetSelectedDataNode();
                if (node != null)
                {
                    // open nodes drawing
                    _controller.NodeOpenDrawingMenuClicked(node, false);
                }
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1013,
                    PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Method to handle openreadonly menu item clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenReadOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The second argument is true here and false in the plain open handler. Apart from
                // that, only the error code 1014 differs.
                var node = GetSelectedDataNode();
                if (node != null)
                {
                    // open readonly nodes drawing
                    _controller.NodeOpenDrawingMenuClicked(node, true);
                }
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1014,
                    PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Method to handle clicked event of run autopipe on all plgs menu entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRunAutoPipeOnAllPipeLineGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Because of the as-cast, this entry acts only when the selected node is a
            // DrawingDataNode. Any other node type yields null and the click is ignored without a
            // message.
            var node = GetSelectedDataNode() as DrawingDataNode;
            if (node != null)
            {
                try
                {
                    _controller.RunAutoPipeForAllPLGsClicked(node);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[OnRunAutoPipeOnAllPipeLineGroupsToolStripMenuItem_Click] - error", ex);
                    PlantToolsCommon.GenericDialog.ShowError(1015,
                        PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Method to handle clicked event of run autopipe for pipe line group menu entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRunAutoPipeForPipeLineGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only for a PipeLineGroupDataNode selection, and other node types are ignored
            // silently. Exceptions from the controller are logged and shown with code 1016.
            var node = GetSelectedDataNode() as PipeLineGroupDataNode;
            if (node != null)
            {
                try
                {
                    _controller.RunAutoPipeForPLGClicked(node);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[OnRunAutoPipeForPipeLineGroupToolStripMenuItem_Click] - error", ex);
                    PlantToolsCommon.GenericDialog.ShowError(1016,
                        PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Method for handling click on menu item to unlink P&ID object from 3D object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnlinkFrom3DObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mirrors the link handler. Data-link errors show their ErrorCode text with code 1017,
            // and all other exceptions show their message with code 1018.
            var node = GetSelectedDataNode();
            if (node != null)
            {
                try
                {
                    _controller.UnlinkFrom3DObjectClicked(node);
                }
                catch (DLException dlException)
                {
                    var dlStatus = dlException.ErrorCode;
                    var message = dlStatus.ToString();
                    Log.Error("[OnUnLinkFrom3DObjectToolStripMenuItem_Click] - dl error", dlException);
                    PlantToolsCommon.GenericDialog.ShowError(1017,
                        PlantToolsResources.ErrorText, message);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[OnUnLinkFrom3DObjectToolStripMenuItem_Click] - error", ex);
                    PlantToolsCommon.GenericDialog.ShowError(1018,
                        PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Calls Expand(false) on either every root node, when the empty-space flag is set, or only
        /// on the focused node. The recursive variant is OnExpandAllToolStripMenuItem_Click.
        /// </summary>
        private void OnExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // _expanding is true only while this handler runs. The finally block resets it,
                // together with the empty-space flag and the cursor, on every exit path, including
                // the early return below.
                _expanding = true;
                Cursor.Current = Cursors.WaitCursor;

                List<TreeListNode> nodesToExpand = new List<TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    // The loop copies all root nodes on its first pass and breaks at once. So the
                    // list is filled only when at least one root exists; with no roots it stays
                    // empty and nothing is expanded.
                    foreach (TreeListNode node in _treeList.Nodes)
                    {
                        nodesToExpand = new List<TreeListNode>(_treeList.Nodes);
                        break;
                    }
                }
                else
                {
                    // With no focused node there is nothing to expand. Returning from inside the
                    // try block still runs the finally block.
                    if (_treeList.FocusedNode == null)
                        return;

                    nodesToExpand = new List<TreeListNode>() { _treeList.FocusedNode };
                }

                foreach (TreeListNode node in nodesToExpand)
                {
                    node.Expand(false);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnExpandToolStripMenuItem_Click] - error", ex);
                PlantToolsCommon.GenericDialog.ShowError(1238,
                        PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _showContextMenuInEmptySpace = false;
                _expanding = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the empty-space flag first, so the shared expand-all handler takes its root-node
        /// branch. The flag is cleared afterwards even if the call throws.
        /// </summary>
        private void OnTreeExpandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _showContextMenuInEmptySpace = true;
                OnExpandAllToolStripMenuItem_Click(sender, e);
            }
            finally { _showContextMenuInEmptySpace = false; }
        }

        /// <summary>
        /// Expands whole subtrees. With the empty-space flag set, every root node is expanded
        /// recursively. Otherwise the focused node is opened first and then each of its direct
        /// children is expanded recursively, so the progress meter counts those children, not all
        /// descendants. Example: a focused node with 3 children sets a meter limit of 3 and
        /// advances once per child.
        /// </summary>
        private void OnExpandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _expanding = true;
                Cursor.Current = Cursors.WaitCursor;

                List<TreeListNode> nodesToExpand = new List<TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    nodesToExpand = new List<TreeListNode>(_treeList.Nodes);
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                        return;

                    _treeList.FocusedNode.Expand(false);
                    nodesToExpand = new List<TreeListNode>(_treeList.FocusedNode.Nodes);
                }

                // The meter is created only when there is at least one node, so an empty tree or a
                // focused leaf shows no meter. For a leaf, the focused node itself was still
                // expanded above.
                if (nodesToExpand.Count >= 1)
                {
                    using (var pm = new ProgressMeter())
                    {
                        // Stop sits in finally, so the meter ends even if ExpandAll throws. The
                        // exception then reaches the outer catch, which logs it and shows code
                        // 1019.
                        try
                        {
                            pm.SetLimit(nodesToExpand.Count);
                            pm.Start("PlantSpecDriven:");
                            foreach (TreeListNode node in nodesToExpand)
                            {
                                node.ExpandAll();
                                pm.MeterProgress();
                            }
                        }
                        finally
                        {
                            pm.Stop();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnExpandAllToolStripMenuItem_Click] - error", ex);
                PlantToolsCommon.GenericDialog.ShowError(1019,
                    PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _expanding = false;
                Cursor.Current = Cursors.Default;
                _showContextMenuInEmptySpace = false;
            }
        }

        /// <summary>
        /// Collapses either all root nodes or only the focused node, chosen by the same flag logic
        /// as the one-level expand handler. _expanding is set to false at the start and again in
        /// finally. The empty-space flag and the cursor are reset on every exit.
        /// </summary>
        private void OnCollapseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _expanding = false;
                Cursor.Current = Cursors.WaitCursor;

                List<TreeListNode> nodesToCollapse = new List<TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    // The list is filled with all roots only if at least one exists. Otherwise it
                    // stays empty and the loop below does nothing.
                    foreach (TreeListNode node in _treeList.Nodes)
                    {
                        nodesToCollapse = new List<TreeListNode>(_treeList.Nodes);
                        break;
                    }
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                        return;

                    nodesToCollapse = new List<TreeListNode>() { _treeList.FocusedNode };
                }

                foreach (TreeListNode node in nodesToCollapse)
                {
                    node.Collapse(false);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnCollapseToolStripMenuItem_Click] - error", ex);
                PlantToolsCommon.GenericDialog.ShowError(1239,
                        PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _showContextMenuInEmptySpace = false;
                _expanding = false;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets the empty-space flag so the shared collapse-all handler works on all root nodes,
        /// and resets it in finally.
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
        /// Recursive counterpart of the expand-all handler. With the empty-space flag set, every
        /// root is collapsed with all its descendants. Otherwise the focused node is collapsed and
        /// then each direct child's subtree is collapsed, one meter step per child. Errors are
        /// logged and shown with code 1020.
        /// </summary>
        private void OnCollapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _expanding = false;
                Cursor.Current = Cursors.WaitCursor;

                List<TreeListNode> nodesToCollapse = new List<TreeListNode>();
                if (_showContextMenuInEmptySpace)
                {
                    nodesToCollapse = new List<TreeListNode>(_treeList.Nodes);
                }
                else
                {
                    if (_treeList.FocusedNode == null)
                        return;

                    _treeList.FocusedNode.Collapse(false);
                    nodesToCollapse = new List<TreeListNode>(_treeList.FocusedNode.Nodes);
                }

                // As in expand-all, no meter is shown for an empty list, and Stop runs in finally
                // so the meter ends on error too.
                if (nodesToCollapse.Count >= 1)
                {
                    using (var pm = new ProgressMeter())
                    {
                        try
                        {
                            pm.SetLimit(nodesToCollapse.Count);
                            pm.Start("PlantSpecDriven:");
                            foreach (TreeListNode node in nodesToCollapse)
                            {
                                node.CollapseAll();
                                pm.MeterProgress();
                            }
                        }
                        finally
                        {
                            pm.Stop();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnCollapseAllToolStripMenuItem_Click] - error", ex);
                PlantToolsCommon.GenericDialog.ShowError(1020,
                    PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                _expanding = false;
                Cursor.Current = Cursors.Default;
                _showContextMenuInEmptySpace = false;
            }
        }

        /// <summary>
        /// Show a zoom onto pid object in model space
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnZoomOntoPIDObject_Click(object sender, EventArgs e)
        {
            // Only ObjectDataNode selections can be zoomed. With another node type or no
            // selection, the handler ends before the try block.
            var node = GetSelectedDataNode() as ObjectDataNode;
            if (node == null) return;

            try
            {
                _controller.ZoomOntoPIDObjectClicked(node);
            }
            catch (DLException dlException)
            {
                // Data-link errors report their ErrorCode text with code 1021. Other exceptions
                // report their message with code 1022.
                var dlStatus = dlException.ErrorCode;
                var message = dlStatus.ToString();
                Log.Error("[OnZoomOntoPIDObject_Click] - dl error", dlException);
                PlantToolsCommon.GenericDialog.ShowError(1021,
                    PlantToolsResources.ErrorText, message);
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnZoomOntoPIDObject_Click] - error", ex);
                PlantToolsCommon.GenericDialog.ShowError(1022,
                    PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Show a zoom onto P3D object in model space
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnZoomOntoP3DObject_Click(object sender, EventArgs e)
        {
            // Same flow as the P&ID zoom, but the controller is asked to zoom onto the P3D object.
            // The error codes are 1023 and 1024.
            var node = GetSelectedDataNode() as ObjectDataNode;
            if (node == null) return;

            try
            {
                _controller.ZoomOntoP3DObjectClicked(node);
            }
            catch (DLException dlException)
            {
                var dlStatus = dlException.ErrorCode;
                var message = dlStatus.ToString();
                Log.Error("[OnZoomOntoP3DObject_Click] - dl error", dlException);
                PlantToolsCommon.GenericDialog.ShowError(1023,
                    PlantToolsResources.ErrorText, message);
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnZoomOntoP3DObject_Click] - error", ex);
                PlantToolsCommon.GenericDialog.ShowError(1024,
                    PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// pass the context menu click event to the controller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateSpecDataInActiveDwgMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // PSDException is caught first and reported with its message only, using code
                // 1025. Every other exception goes to the general catch, whose dialog also
                // receives the exception object (code 1026).
                _controller.UpdateSpecDataInActiveDwgClicked();
            }
            catch (PSDException ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1025,
                    PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1026,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// pass the context menu click event to the controller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateSpecDataInProjectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Project-wide counterpart of the active-drawing update, with the same two catch
                // levels and codes 1027 and 1028.
                _controller.UpdateSpecDataInProjectClicked();
            }
            catch (PSDException ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1027, 
                    PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1028,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Method to handle click on show filtered out objects button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowFilteredOutObjectsBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter is reset before the controller receives the button's Checked state.
                // The tooltip is refreshed last, so it reflects the state just applied.
                ResetFilter();
                _controller.ShowFilteredOutObjects(_showFilteredOutObjectsBtn.Checked);
                UpdateShowFilteredOutObjectsToolTip();
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1029,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private void OnShowViewerToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Forwards the toggle button's current Checked state. IsViewerEnabled below reads
                // the same property.
                _controller.ShowViewer(_showViewerToolStripBtn.Checked);
            }
            catch (System.Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1244,
                    PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Works as a pair with the Closed handler below: KeepFocus is set when the popup opens and
        /// cleared when it closes.
        /// </summary>
        private void OnPlantSpecDrivenPalette_BeforePopup(object sender, EventArgs e)
        {
            // don't hide palette if input on popup
            Manager.KeepFocus = true;
        }

        private void OnPlantSpecDrivenPalette_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            // reset flag
            Manager.KeepFocus = false;
        }

        /// <summary>
        /// Show a zoom onto P3D object inside the current drawing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnZoomOntoP3DObjectCurrentDrawing_Click(object sender, EventArgs e)
        {
            try
            {
                // Looks for a P3D object linked to the selected node that lives in the active
                // drawing, either directly or inside one of its xrefs, and zooms onto the first
                // one found. If none is found, the click does nothing and no message is shown.
                var node = GetSelectedDataNode() as ObjectDataNode;
                if (node != null)
                {
                    var zoomFactor = 1.25;

                    ProjectManager projMgr = Manager.Instance.CurrentProjectManager;
                    DataLinksManager dlm = projMgr.PipingProjectPartManager.DataLinksManager;
                    
                    // docFound, correspondingP3DObject, correspondingP3DDoc and bt carry the
                    // search result past the loop. bt stays null when the object is in the active
                    // drawing itself, and holds the xref's block table record when the object is
                    // found through an xref.
                    bool docFound = false;
                    string correspondingP3DDwgFile = null;
                    int correspondingP3DObject = -1;
                    Document correspondingP3DDoc = null;
                    BlockTableRecord bt = null;
                    if (node != null)
                    {
                        List<int> correspondingP3DObjects;
                        // A P&ID node is mapped to its linked P3D row ids through the controller.
                        // Any other object node is treated as a P3D object, and its own row id,
                        // cast to int, is the only candidate.
                        if (node.IsPidObject)
                            correspondingP3DObjects = _controller.GetCorrespondingP3DObjects(node);
                        else
                            correspondingP3DObjects = new List<int>() { (int)node.PlantObjectId.RowId };

                        if (correspondingP3DObjects != null && correspondingP3DObjects.Count > 0)
                        {
                            foreach (int corId in correspondingP3DObjects)
                            {
                                // Takes the first non-empty drawing path among the plant object
                                // ids found for this row. The path is normalised with
                                // Path.GetFullPath so it can be compared with document and xref
                                // file names.
                                IEnumerable<PpObjectId> corPpIds = dlm.FindAcPpObjectIds(corId);
                                foreach (PpObjectId corPpId in corPpIds)
                                {
                                    correspondingP3DDwgFile = projMgr.PipingProjectPartManager.GetDrawingFilePath(corPpId.DwgId);
                                    if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                                    {
                                        correspondingP3DDwgFile = Path.GetFullPath(correspondingP3DDwgFile);
                                        break;
                                    }
                                }
                                if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                                {
                                    correspondingP3DDoc = Application.DocumentManager.MdiActiveDocument;
                                    // Paths are compared case-insensitively under current-culture
                                    // rules. The active document's xref graph is searched only
                                    // when its own path does not match, and that search also fills
                                    // bt.
                                    docFound = Path.GetFullPath(correspondingP3DDoc.Name).Equals(correspondingP3DDwgFile, StringComparison.CurrentCultureIgnoreCase);
                                    if (!docFound)
                                        docFound = IsCorrespondingDrawingXref(correspondingP3DDoc, correspondingP3DDwgFile, out bt);
                                }
                                // The first candidate found in the active drawing wins. On a miss
                                // the document is cleared, so it does not carry over as a result.
                                if (docFound)
                                {
                                    correspondingP3DObject = corId;
                                    break;
                                }
                                else
                                {
                                    correspondingP3DDoc = null;
                                }
                            }
                        }
                    }
                    if (docFound)
                    {
                        // The stored row id is converted back to a plant object id. The controller
                        // then receives it with the active document, bt and the 1.25 zoom factor.
                        var p3dObjId = dlm.RowIdToPlantObjectId(correspondingP3DObject);
                        _controller.ZoomOntoP3DObjectClicked(p3dObjId, correspondingP3DDoc, bt, zoomFactor);
                    }
                }
            }
            catch (DLException dlEx)
            {
                // Both catch blocks log the message followed by the error code in brackets, for
                // example ending in [1241]. For data-link errors, the dialog shows the ErrorCode
                // text instead of the message.
                var dlStatus = dlEx.ErrorCode;
                var message = dlStatus.ToString();
                var errorCode = 1241;
                Log.Error(string.Format("{0} [{1}]", dlEx.Message, errorCode), dlEx);
                PlantToolsCommon.GenericDialog.ShowError(errorCode,
                    PlantToolsResources.ErrorText, message);
            }
            catch (System.Exception ex)
            {
                var errorCode = 1242;
                Log.Error(string.Format("{0} [{1}]", ex.Message, errorCode), ex);
                PlantToolsCommon.GenericDialog.ShowError(errorCode,
                    PlantToolsResources.ErrorText, ex.Message);
            }
        }

        /// <summary>
        /// Runs the same candidate search as the current-drawing zoom handler, but without zooming,
        /// and returns whether a linked P3D object lies in the active drawing or one of its xrefs.
        /// When isP3dZoomableObjectCurrentDrawing is false, it returns false at once with a null
        /// path and -1. On success the out values hold the matching drawing path and row id. On
        /// failure the row id stays -1, while the path may still hold a drawing examined during the
        /// search.
        /// </summary>
        private bool CanP3dZoomPidObjectInsideCurrentDrawingBeEnabled(bool isP3dZoomableObjectCurrentDrawing, ObjectDataNode objectDataNode, out string correspondingP3DDwgFile, out int correspondingP3DObject)
        {
            var canBeEnabled = false;

            correspondingP3DDwgFile = null;
            correspondingP3DObject = -1;

            if (isP3dZoomableObjectCurrentDrawing)
            {
                ProjectManager projMgr = Manager.Instance.CurrentProjectManager;
                DataLinksManager dlm = projMgr.PipingProjectPartManager.DataLinksManager;

                List<int> correspondingP3DObjects;
                if (objectDataNode.IsPidObject)
                {
                    correspondingP3DObjects = _controller.GetCorrespondingP3DObjects(objectDataNode);
                }
                else
                {
                    correspondingP3DObjects = new List<int>() { (int)objectDataNode.PlantObjectId.RowId };
                }

                if (correspondingP3DObjects != null && correspondingP3DObjects.Count > 0)
                {
                    foreach (int corId in correspondingP3DObjects)
                    {
                        // As in the zoom handler, only the first non-empty drawing path of each
                        // candidate is used.
                        IEnumerable<PpObjectId> corPpIds = dlm.FindAcPpObjectIds(corId);
                        foreach (PpObjectId corPpId in corPpIds)
                        {
                            correspondingP3DDwgFile = projMgr.PipingProjectPartManager.GetDrawingFilePath(corPpId.DwgId);
                            if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                            {
                                correspondingP3DDwgFile = Path.GetFullPath(correspondingP3DDwgFile);
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(correspondingP3DDwgFile))
                        {
                            Document correspondingP3DDoc = Application.DocumentManager.MdiActiveDocument;
                            canBeEnabled = Path.GetFullPath(correspondingP3DDoc.Name).Equals(correspondingP3DDwgFile, StringComparison.CurrentCultureIgnoreCase);
                            if (!canBeEnabled)
                            {
                                // The xref block table record is discarded here, because only the
                                // yes/no answer is returned.
                                BlockTableRecord bt;
                                canBeEnabled = IsCorrespondingDrawingXref(correspondingP3DDoc, correspondingP3DDwgFile, out bt);
                            }
                        }

                        if (canBeEnabled)
                        {
                            correspondingP3DObject = corId;
                            break;
                        }
                    }
                }
            }
            return canBeEnabled;
        }

        /// <summary>
        /// Locks the document, resolves its xrefs and walks the host drawing's xref graph from its
        /// root. It looks for a resolved xref whose file name equals the given full path. On a
        /// match, the xref's block table record is returned through the out parameter; otherwise
        /// the out parameter is null.
        /// </summary>
        private bool IsCorrespondingDrawingXref(Document doc, string correspondingP3DDwgFile, out BlockTableRecord blockTableRecord)
        {
            var contains = false;

            blockTableRecord = null;
            using (doc.LockDocument())
            {
                Database xrefDb = doc.Database;
                using (var trans = xrefDb.TransactionManager.StartOpenCloseTransaction())
                {
                    // Only the first call uses the field's starting value as the second argument,
                    // and every later call passes true.
                    xrefDb.ResolveXrefs(true, _resolveNewXrefsOnly);
                    _resolveNewXrefsOnly = true; // next time only new xrefs have to be resolved
                    var hostXrefGraph = xrefDb.GetHostDwgXrefGraph(true);
                    var root = hostXrefGraph.RootNode;
                    contains = IsCorrespondingDrawingXref(root, trans, correspondingP3DDwgFile, out blockTableRecord);
                    // The transaction is aborted because the search only reads, so nothing is
                    // committed.
                    trans.Abort();
                }
            }

            return contains;
        }

        /// <summary>
        /// Depth-first search over the xref graph. Each resolved outgoing node is compared by its
        /// database file name, case-insensitively. On a mismatch the search recurses into that
        /// xref's own xrefs, so nested references are found too. Example: host A references B and B
        /// references C; searching for C compares B, recurses into B, matches C and returns C's
        /// block table record opened for read.
        /// </summary>
        private bool IsCorrespondingDrawingXref(GraphNode root, Transaction trans, string correspondingP3DDwgFile, out BlockTableRecord blockTableRecord)
        {
            var contains = false;

            blockTableRecord = null;
            for (int i = 0; i < root.NumOut; i++)
            {
                var node = root.Out(i) as XrefGraphNode;

                // Unresolved entries are skipped, and the search does not descend into them.
                if (node.XrefStatus == XrefStatus.Resolved)
                {
                    contains = node.Database.Filename.Equals(correspondingP3DDwgFile, StringComparison.CurrentCultureIgnoreCase);
                    if (!contains)
                    {
                        // The recursive call resets the out parameter, so after a miss
                        // blockTableRecord is null again and the loop moves on to the next
                        // sibling.
                        contains = IsCorrespondingDrawingXref(node, trans, correspondingP3DDwgFile, out blockTableRecord);
                        if (contains)
                            break;
                    } 
                    else
                    {
                        blockTableRecord = trans.GetObject(node.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;
                        break;
                    }
                }
            }
            return contains;
        }

        /// <summary>
        /// Reports the viewer toggle's Checked state, the same value that
        /// OnShowViewerToolStripBtn_Click passes to the controller.
        /// </summary>
        private bool IsViewerEnabled()
        {
            return _showViewerToolStripBtn.Checked;
        }

        #region Splitter Distance

        /// <summary>
        /// Saves the splitter position as a fraction of the container height, rounded to three
        /// decimals. For example, 300 pixels in an 800-pixel-high container gives 0.375, and 250 in
        /// 700 gives 0.357142…, rounded to 0.357.
        /// </summary>
        private void OnSplitContainerControl_SplitterPositionChanged(object sender, EventArgs e)
        {
            // While the splitter distance is being restored, position changes are not written back
            // to the registry.
            if (_restoringSplitterDistance)
                return;

            var containerControlHeight = _splitContainerControl.Height;
            // A zero or negative height would give an infinite or meaningless ratio, so nothing is
            // saved.
            if (containerControlHeight <= 0)
                return;

            var splitterPosition = _splitContainerControl.SplitterPosition;
            var relativeSplitterPosition = (double)splitterPosition / containerControlHeight;
            relativeSplitterPosition = Math.Round(relativeSplitterPosition, 3);

            // The value is stored as a fraction rather than in pixels, under the PSD application
            // name with the keys StructureTreePalette and RelativeSplitterDistance.
            RegistrySettings.SaveDoubleSetting(PlantToolsResources.ApplicationPSD_Name,
                "StructureTreePalette",
                "RelativeSplitterDistance",
                relativeSplitterPosition);
        }

        #endregion
        #endregion
    }
}
