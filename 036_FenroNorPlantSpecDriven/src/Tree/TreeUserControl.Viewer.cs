/*
 * Keeps an embedded PlantViewControl in the lower split panel in step with the focused tree node:
 * it shows a drawing, zooms to a placed object, or clears the view. Focus changes, drawing events
 * and refresh requests all go through HandleFocusedNode, which first checks the toolbar toggle.
 * The splitter position is stored in the registry as a fraction of the control height. A guard
 * flag stops the restored position from being saved again. Separately, a recursive walk of the
 * xref graph finds whether a given drawing is attached to the current one, directly or through
 * nested xrefs.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantExpressTools;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataLinks;

namespace FenroNor.PlantSpecDriven.Tree;

internal partial class TreeUserControl : XtraUserControlWithHelp
{
    /// <summary>
    /// Checks whether a given Plant 3D drawing file is referenced within the current Plant draw file,
    /// directly or indirectly through an xref chain.
    /// </summary>
    /// <param name="doc">The AutoCAD document representing the source Plant draw file.</param>
    /// <param name="correspondingP3DDwgFile">The full path of the Plant 3D drawing file to check.</param>
    /// <param name="blockTableRecord">
    /// When successful, contains the block table record for the matching xref entry in the current drawing.
    /// </param>
    /// <returns><c>true</c> if the Plant 3D drawing is referenced by the current drawing; otherwise <c>false</c>.</returns>
    private bool IsCorrespondingDrawingXref(Autodesk.AutoCAD.ApplicationServices.Document doc, string correspondingP3DDwgFile, out BlockTableRecord blockTableRecord)
    {
        // The out record stays null on every path where the recursive walk finds no match.
        var retValue = false;
        blockTableRecord = null;

        // The document lock covers both the xref resolve and the graph walk, because AutoCAD
        // requires a lock when the database is touched from outside a command.
        using (doc.LockDocument())
        {
            var db = doc.Database;

            using var transAc = db.TransactionManager.StartOpenCloseTransaction();
            // After the first call the field is set to true, so every later call resolves only
            // newly added xrefs instead of reloading all of them.
            db.ResolveXrefs(true, _resolveNewXrefsOnly);
            _resolveNewXrefsOnly = true;

            // xref Graph of the current drawing
            var rootNode = db.GetHostDwgXrefGraph(true).RootNode;
            // Starts the depth-first search at the host drawing's root node.
            retValue = IsCorrespondingDrawingXref(rootNode, transAc,  correspondingP3DDwgFile, out blockTableRecord);
            // The transaction is only used for reading, so it is aborted rather than committed.
            transAc.Abort();
        }
        
        return retValue;
    }

    /// <summary>
    /// Recursively checks whether a specific Plant 3D drawing file is referenced in the xref tree.
    /// </summary>
    /// <param name="root">The current xref graph node being evaluated.</param>
    /// <param name="trans">The active AutoCAD transaction used to retrieve xref block records.</param>
    /// <param name="correspondingP3DDwgFile">The full path of the target Plant 3D drawing file.</param>
    /// <param name="blockTableRecord">
    /// When successful, contains the block table record corresponding to the matching xref.
    /// </param>
    /// <returns>
    /// <c>true</c> if the target Plant 3D drawing is found within the xref tree; otherwise <c>false</c>.
    /// </returns>
    private bool IsCorrespondingDrawingXref(GraphNode root, Transaction trans, string correspondingP3DDwgFile, out BlockTableRecord blockTableRecord)
    {
        var retValue = false;
        blockTableRecord = null;

        // Each outgoing edge is an xref attached to this node. The search goes depth-first and
        // stops at the first match.
        for (var i = 0; i < root.NumOut; i++)
        {
            // The cast assumes every child of the graph is an XrefGraphNode.
            var xrefGraphNode = root.Out(i) as XrefGraphNode;

            // Unresolved xrefs are skipped together with everything below them, so a match under
            // an unloaded or missing xref is never found.
            if (xrefGraphNode.XrefStatus != XrefStatus.Resolved)
            {
                continue;
            }

            // Compares full paths without regard to case, so paths differing only in letter case
            // count as the same file.
            retValue = xrefGraphNode.Database.Filename.Equals(correspondingP3DDwgFile, StringComparison.CurrentCultureIgnoreCase);
            if (retValue == false)
            {
                // On a miss in a subtree, the recursive call resets the out record to null and the
                // loop moves on to the next sibling. On a hit, the record from the deeper level is
                // passed back unchanged.
                retValue = IsCorrespondingDrawingXref(xrefGraphNode, trans, correspondingP3DDwgFile, out blockTableRecord);
                if (retValue)
                {
                    break;
                }
                continue;
            }

            // Opens the matching xref's block record for read through the caller's transaction.
            blockTableRecord = trans.GetObject(xrefGraphNode.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;
            break;
        }
        return retValue;
    }
    
    private bool IsViewerEnabled()
    {
        return _showViewerToolStripBtn.Checked;
    }

    /// <summary>
    /// Saves the position as a fraction, so it still fits when the palette is later shown at a
    /// different height.
    /// </summary>
    private void OnSplitContainerControl_SplitterPositionChanged(object sender, EventArgs e)
    {
        // While ApplyRelativeSplitterDistance sets the position itself, the handler must not write
        // that value back.
        if (_restoringSplitterDistance)
        {
            return;
        }

        // A zero height would make the division below yield infinity or NaN, so nothing is saved.
        if (_splitContainerControl.Height <= 0)
        {
            return;
        }

        // Example: position 300 in a height of 800 gives 0.375. A raw 0.3746 is rounded to 0.375.
        double relativeSplitterDistance = (double)_splitContainerControl.SplitterPosition / _splitContainerControl.Height;
        relativeSplitterDistance = Math.Round(relativeSplitterDistance, 3);

        RegistrySettings.SaveDoubleSetting(
            PlantToolsResources.ApplicationPSD_Name,
            "StructureTreePalette",
            "RelativeSplitterDistance",
            relativeSplitterDistance);
    }

    private void ApplyRelativeSplitterDistance(double relativeSplitterDistance)
    {
        if (_splitContainerControl.Height <= 0)
        {
            return;
        }

        // Only values strictly between 0 and 1 are applied, so a stored value can never collapse
        // either panel.
        if (relativeSplitterDistance <= 0 || relativeSplitterDistance >= 1)
        {
            return;
        }

        // Example: 0.375 × 800 = 300. With 0.001 × 400 = 0.4, the result rounds to 0 and is
        // rejected below.
        var splitterPosition = (int)Math.Round(relativeSplitterDistance * _splitContainerControl.Height);
        if (splitterPosition <= 0 || splitterPosition >= _splitContainerControl.Height)
        {
            return;
        }

        try
        {
            // The flag is set before the assignment because changing SplitterPosition raises the
            // changed handler. The finally block clears it even if the assignment throws.
            _restoringSplitterDistance = true;
            _splitContainerControl.SplitterPosition = splitterPosition;
        }
        finally
        {
            _restoringSplitterDistance = false;
        }
    }

    private void SetPreviewPanelVisibility()
    {
        if (!IsViewerEnabled())
        {
            // The view is cleared before the panel is hidden, so no stale drawing remains when the
            // panel is shown again.
            ClearView();
            _splitContainerControl.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
            return;
        }

        _splitContainerControl.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
        // On enabling, the viewer is filled at once from the currently focused node. The
        // null-conditional allows for the tree not yet existing.
        HandleFocusedNode(_treeList?.FocusedNode);
    }
    
    private void InitializeViewControl()
    {
        _viewControl = new PlantViewControl
        {
            Dock = DockStyle.Fill
        };
        _viewerPanel.Controls.Add(_viewControl);
    }

    private void OnTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
        HandleFocusedNode(e.Node);
    }

    /// <summary>
    /// Reacts only to events for the drawing that belongs to the current selection. Events for any
    /// other drawing are ignored.
    /// </summary>
    internal void HandleViewerDrawingEvent(DrawingEventArgs e)
    {
        if (e == null)
        {
            return;
        }

        if (IsViewerEnabled() == false)
        {
            return;
        }

        // -1 means no drawing can be tied to the selection, so the view is cleared.
        int selectedDwgId = GetSelectedViewerDwgId();
        if (selectedDwgId == -1)
        {
            ClearView();
            return;
        }

        if (e.DwgId != selectedDwgId)
        {
            return;
        }

        if (e.Type == DrawingEventType.Close ||
            e.Type == DrawingEventType.ClosingAborted)
        {
            ClearView();
            return;
        }

        // A save of the shown drawing reloads the view. Event types other than save, close and
        // aborted closing are ignored.
        if (e.Type == DrawingEventType.Save)
        {
            HandleFocusedNode(_treeList?.FocusedNode);
        }
    }

    /// <summary>
    /// Uses the same choice as ShowObjectInViewer: a placed object with a viewer id gives that
    /// object's drawing, and anything else falls back to the nearest ancestor drawing.
    /// </summary>
    private int GetSelectedViewerDwgId()
    {
        var node = GetSelectedDataNode();

        if (node == null)
        {
            return -1;
        }

        if (node is DrawingDataNode drawingNode)
        {
            return drawingNode.DwgId;
        }

        if (node is ObjectDataNode objectNode)
        {
            if (objectNode.PlantObjectId.IsPlaced)
            {
                PpObjectId? ppObjectId = _controller?.GetPpObjectIdForViewer(objectNode);

                if (ppObjectId.HasValue)
                {
                    return ppObjectId.Value.DwgId;
                }
            }
        }

        return GetParentDrawingDwgId(node);
    }

    /// <summary>
    /// Walks ParentNode links upward from the node itself and returns -1 when no drawing ancestor
    /// exists.
    /// </summary>
    private static int GetParentDrawingDwgId(DataNode node)
    {
        DataNode current = node;

        while (current != null)
        {
            if (current is DrawingDataNode drawingNode)
            {
                return drawingNode.DwgId;
            }

            current = current.ParentNode;
        }

        return -1;
    }

    private void HandleFocusedNode(TreeListNode node)
    {
        if (IsViewerEnabled() == false)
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
            // The finally block resets the cursor to Arrow, not to whatever cursor was set before.
            Cursor.Current = Cursors.WaitCursor;

            switch (dataNode.NodeType)
            {
                case DataNodeType.Drawing:
                    ShowDrawingForNode((DrawingDataNode)dataNode);
                    break;
                
                // The cast assumes every node of these types is an ObjectDataNode.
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
                    ShowObjectInViewer((ObjectDataNode)dataNode);
                    break;

                // Any other node type has nothing to show, so the view is cleared.
                default:
                    ClearView();
                    break;
            }
        }
        catch (Exception ex)
        {
            // Viewer failures are logged and the view cleared. They are not rethrown to the tree's
            // event source.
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
        if (IsViewerEnabled() == false)
        {
            return;
        }

        _viewControl?.TryShowDrawing(drawingNode.DwgId);
    }

    private void ShowObjectInViewer(ObjectDataNode objectNode)
    {
        if (IsViewerEnabled() == false)
        {
            ClearView();
            return;
        }

        // Objects with no id, or not yet placed in a drawing, fall back to showing their parent
        // drawing.
        if (objectNode.PlantObjectId.IsNull || objectNode.PlantObjectId.IsPlaced == false)
        {
            ShowParentDrawing(objectNode);
            return;
        }

        PpObjectId? ppObjectId = _controller?.GetPpObjectIdForViewer(objectNode);

        if (ppObjectId.HasValue)
        {
            _viewControl?.TryZoomToObject(ppObjectId.Value);
            return;
        }

        // When the controller gives no viewer id, or is itself null, the parent drawing is shown
        // instead.
        ShowParentDrawing(objectNode);
    }

    /// <summary>
    /// Same upward walk as GetParentDrawingDwgId, but it shows the first drawing found, or clears
    /// the view if there is none.
    /// </summary>
    private void ShowParentDrawing(DataNode dataNode)
    {
        DataNode current = dataNode;

        while (current != null)
        {
            if (current is DrawingDataNode drawingNode)
            {
                _viewControl?.TryShowDrawing(drawingNode.DwgId);
                return;
            }

            current = current.ParentNode;
        }

        ClearView();
    }

    private void ClearView()
    {
        _viewControl?.ClearView();
    }

    /// <summary>
    /// Lets code outside the control clear the viewer without going through node handling.
    /// </summary>
    internal void ClearDrawingViewer()
    {
        ClearView();
    }

    /// <summary>
    /// Re-reads the focused node, so the viewer also respects the current toggle state.
    /// </summary>
    internal void RefreshDrawingViewer()
    {
        HandleFocusedNode(_treeList?.FocusedNode);
    }

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The view is cleared before disposal. Setting the field to null afterwards turns the
            // null-conditional calls elsewhere into no-ops.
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
