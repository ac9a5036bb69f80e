/*
 * Drives the drawing preview beside the tree: when the focused node changes, a drawing event
 * arrives or a refresh is requested, the focused node is resolved to a drawing or a placed plant
 * object and shown in a PlantViewControl docked in the viewer panel. HandleFocusedNode is the
 * shared path. It shows a whole drawing, zooms to an object, or falls back to the nearest ancestor
 * drawing, and clears the view when nothing fits or an error occurs. IsViewerEnabled gates every
 * path, and when it is false the second split panel is hidden. The splitter can also be restored
 * from a fraction of the container height, using a flag shared with size-change handling.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantExpressTools;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataLinks;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantSpecDriven.Tree
{
    partial class TreeUserControl : XtraUserControlWithHelp
    {
        /// <summary>
        /// Converts a fraction of the container height into pixels, for example 0.25 of a 400-pixel
        /// height gives 100. A fraction at or outside 0 and 1, or a container with no height yet,
        /// leaves the splitter where it is.
        /// </summary>
        private void ApplyRelativeSplitterDistance(double relativeSplitterDistance)
        {
            // Check that the distance is reasonable
            if (_splitContainerControl.Height <= 0 ||
                relativeSplitterDistance <= 0 ||
                relativeSplitterDistance >= 1)
            {
                return;
            }

            // Calculate the absolute distance
            int absoluteSplitterDistance = (int)Math.Round(relativeSplitterDistance * _splitContainerControl.Height);

            // Check that the distance is reasonable
            if (absoluteSplitterDistance <= 0 ||
                absoluteSplitterDistance >= _splitContainerControl.Height)
            {
                // Rounding can still land on a bound for fractions very close to 0 or 1, for
                // example 0.001 of 400 rounds to 0, so the pixel value is checked again.
                return;
            }

            // When _splitContainerControl.SplitterPosition is set, the handler on Base_SizeChanged
            // triggers and calculates it differently. That's why we need this flag.
            try
            {
                _restoringSplitterDistance = true;

                _splitContainerControl.SplitterPosition = absoluteSplitterDistance;
            }
            finally
            {
                // Runs even if setting the position throws, so the flag is never left set for
                // later size changes.
                _restoringSplitterDistance = false;
            }
        }

        /// <summary>
        /// Keeps the second panel in step with IsViewerEnabled. Hiding it also clears the view so
        /// no stale drawing remains loaded.
        /// </summary>
        private void SetPreviewPanelVisibility()
        {
            if (!IsViewerEnabled())
            {
                ClearView();

                _splitContainerControl.PanelVisibility =
                    SplitPanelVisibility.Panel1;

                return;
            }

            _splitContainerControl.PanelVisibility =
                SplitPanelVisibility.Both;

            // Re-apply the currently focused object, so that upon activation of the drawing viewer we already see its contents
            HandleFocusedNode(_treeList?.FocusedNode);
        }

        /// <summary>
        /// Creates the viewer and docks it to fill the panel. All later viewer calls use
        /// null-conditional access, so they do nothing before this runs or after Dispose.
        /// </summary>
        private void InitializeViewControl()
        {
            _viewControl = new PlantViewControl
            {
                Dock = DockStyle.Fill
            };

            _viewerPanel.Controls.Add(_viewControl);
        }

        private void OnTreeList_FocusedNodeChanged(
            object sender,
            FocusedNodeChangedEventArgs e)
        {
            HandleFocusedNode(e.Node);
        }

        /// <summary>
        /// Handles drawing lifecycle events only for the drawing currently shown for the selection.
        /// Close and BeforeSave clear the view, AfterSave reloads it through HandleFocusedNode, and
        /// other event types change nothing.
        /// </summary>
        internal void HandleViewerDrawingEvent(DrawingEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (!IsViewerEnabled())
            {
                return;
            }

            int selectedViewerDwgId = GetSelectedViewerDwgId();

            // -1 means no drawing could be resolved for the selection.
            if (selectedViewerDwgId == -1)
            {
                ClearView();
                return;
            }

            // Only react to drawing events that belong to the currently displayed/selected drawing.
            if (e.DwgId != selectedViewerDwgId)
            {
                return;
            }

            // Clear current view:
            if (e.Type == DrawingEventType.Close || e.Type == DrawingEventType.BeforeSave)
            {
                ClearView();
                return;
            }

            // Show/update current drawing:
            if (e.Type == DrawingEventType.AfterSave)
            {
                HandleFocusedNode(_treeList?.FocusedNode);
            }
        }
        
        /// <summary>
        /// Picks the drawing id in the same order ShowObjectInViewer picks what to display. A
        /// drawing node gives its own id, and a placed object gives the id of the controller's
        /// PpObjectId. Otherwise the nearest drawing ancestor is used, or -1 when there is none.
        /// </summary>
        private int GetSelectedViewerDwgId()
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode == null)
            {
                return -1;
            }

            if (dataNode is DrawingDataNode drawingDataNode)
            {
                return drawingDataNode.DwgId;
            }

            if (dataNode is ObjectDataNode objectDataNode)
            {
                if (objectDataNode.PlantObjectId.IsPlaced)
                {
                    PpObjectId? ppObjectId =
                        _controller?.GetPpObjectIdForViewer(objectDataNode);

                    if (ppObjectId is not null)
                    {
                        return ppObjectId.Value.DwgId;
                    }
                }
            }

            return GetParentDrawingDwgId(dataNode);
        }

        /// <summary>
        /// Starts at the node itself, so a drawing node yields its own id before any parent is
        /// checked.
        /// </summary>
        private static int GetParentDrawingDwgId(DataNode node)
        {
            for (DataNode cur = node; cur != null; cur = cur.ParentNode)
            {
                if (cur is DrawingDataNode d)
                {
                    return d.DwgId;
                }
            }

            return -1;
        }
        

        /// <summary>
        /// Every exit without a usable DataNode clears the view, so the pane never keeps content
        /// from a previously focused node.
        /// </summary>
        private void HandleFocusedNode(TreeListNode node)
        {
            if (!IsViewerEnabled())
            {
                ClearView();
                return;
            }

            if (node == null)
            {
                ClearView();
                return;
            }

            if (node.Tag is not DataNode dataNode)
            {
                ClearView();
                return;
            }

            try
            {
                // The finally block restores the arrow cursor even when loading throws.
                Cursor.Current = Cursors.WaitCursor;

                switch (dataNode.NodeType)
                {
                    case DataNodeType.Drawing:
                        ShowDrawingForNode((DrawingDataNode)dataNode);
                        break;

                    case DataNodeType.PipeLineGroup:
                    case DataNodeType.PipeLineSegment:
                    case DataNodeType.InlineAsset:
                    case DataNodeType.InlineInstrument:
                    case DataNodeType.P3DPipeLineGroup:
                    case DataNodeType.P3DPart:
                    case DataNodeType.Equipment:
                    case DataNodeType.Nozzle:
                    case DataNodeType.P3DEquipment:
                    case DataNodeType.P3DNozzle:
                        // These node types are cast to ObjectDataNode. A failing cast lands in the
                        // catch below like any other viewer error.
                        ShowObjectInViewer((ObjectDataNode)dataNode);
                        break;

                    default:
                        ClearView();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the view cleared instead of propagating into the tree's
                // focus event.
                Log.Error("HandleFocusedNode - viewer error", ex);
                ClearView();
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void ShowDrawingForNode(DrawingDataNode drawingNode)
        {
            if (!IsViewerEnabled())
            {
                return;
            }

            _viewControl?.TryShowDrawing(drawingNode.DwgId);
        }

        private void ShowObjectInViewer(ObjectDataNode objectNode)
        {
            if (!IsViewerEnabled())
            {
                ClearView();
                return;
            }

            // A null or unplaced object has nothing to zoom to, so the nearest ancestor drawing is
            // shown instead.
            if (objectNode.PlantObjectId.IsNull || !objectNode.PlantObjectId.IsPlaced)
            {
                ShowParentDrawing(objectNode);
                return;
            }

            PpObjectId? ppObjectId = _controller?.GetPpObjectIdForViewer(objectNode);
            if (ppObjectId is not null)
            {
                _viewControl?.TryZoomToObject(ppObjectId.Value);
                return;
            }

            // Reached when there is no controller or it returns no id for the object.
            ShowParentDrawing(objectNode);
        }

        /// <summary>
        /// Walks up from the node itself and shows the first drawing found. The view is cleared
        /// when no ancestor is a drawing.
        /// </summary>
        private void ShowParentDrawing(DataNode dataNode)
        {
            for (DataNode cur = dataNode; cur != null; cur = cur.ParentNode)
            {
                if (cur is DrawingDataNode d)
                {
                    _viewControl?.TryShowDrawing(d.DwgId);
                    return;
                }
            }

            ClearView();
        }

        private void ClearView()
        {
            _viewControl?.ClearView();
        }

        internal void ClearDrawingViewer()
        {
            ClearView();
        }

        /// <summary>
        /// Re-runs the same path as a focus change for the currently focused node.
        /// </summary>
        internal void RefreshDrawingViewer()
        {
            HandleFocusedNode(_treeList?.FocusedNode);
        }

        /// <summary>
        /// Clears the viewer before disposing it and nulls the field, so any later viewer call
        /// through the null-conditional access does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _viewControl?.ClearView();
                _viewControl?.Dispose();
                _viewControl = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
