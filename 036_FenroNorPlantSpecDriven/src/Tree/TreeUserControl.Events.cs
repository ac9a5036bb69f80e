/*
 * Event handlers for a tree list control that pass user actions (expanding a node,
 * double-clicking, right-clicking, toolbar buttons and context menu items) to a controller object
 * and turn its failures into log entries and dialogs. The tree list handlers read the DataNode or
 * ObjectDataNode stored in each node's Tag to decide what to do, how to sort and how to style a
 * cell. MouseDown focuses the node under the pointer before MouseUp opens the context menu, and
 * the menu handlers then act on the node returned by GetSelectedDataNode. The right-click handler
 * sets _showContextMenuInEmptySpace just before the menu is shown. Most handlers share one
 * pattern: show a wait cursor, call the controller, then catch DrawingClosedException as
 * information and DLException or any other exception as an error.
 */
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using Autodesk.ProcessPower.DataLinks;
using DevExpress.XtraTreeList;
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.DevExpressUtils;
using log4net;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        /// <summary>
        /// Runs just before a node opens, so its children can be built on demand instead of all at
        /// once.
        /// </summary>
        private void OnTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // The wait cursor is set outside the try. Every exception is caught below, so the
            // reset after the finally block runs on both the success path and the error path.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // BeginUnboundLoad is paired with EndUnboundLoad in the finally block, so the tree
                // list leaves load mode even when building the children throws.
                _treeList.BeginUnboundLoad();
                // Child creation is delegated to CheckCreateChildNodes, which is given the node
                // that is about to expand.
                CheckCreateChildNodes(e.Node);
            }
            catch (Exception ex)
            {
                Log.Error("[OnTreeView_BeforeExpand]", ex);
                // Unlike most handlers here, this one passes the control itself to the error
                // dialog.
                GenericDialog.ShowError(TreeEventId.TreeeviewBeforeExpandError, this, PlantToolsResources.ErrorText, ex.Message, ex);
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// DoubleClick's EventArgs carry no position, so the hit test uses the current screen
        /// position of the mouse converted to tree list client coordinates.
        /// </summary>
        private void OnTreeList_DoubleClick(object sender, EventArgs e)
        {
            TreeListHitInfo hitInfo = _treeList.CalcHitInfo(_treeList.PointToClient(Control.MousePosition));
            // A double click on empty space (Node is null) or on a node whose Tag is not a
            // DataNode gives null, and the handler then does nothing.
            DataNode dataNode = hitInfo.Node?.Tag as DataNode;
            if (dataNode == null)
            {
                return;
            }

            try
            {
                // A drawing node is collapsed (with argument false) before the controller handles
                // the double click.
                if (dataNode.NodeType == DataNodeType.Drawing)
                {
                    hitInfo.Node.Collapse(false);
                }
                _controller.NodeDoubleClicked(dataNode);
            }
            catch (DrawingClosedException dClEx)
            {
                GenericDialog.ShowInfo(TreeEventId.TreeviewDoubleClick, dClEx.Message);
                Log.Error(dClEx.Message, dClEx);
            }
            catch (DLException dlEx)
            {
                string error;
                // NoLink gets a fixed English text that asks for a project audit. Any other status
                // shows its enum name, produced by ToString.
                if (dlEx.ErrorCode == DLStatus.NoLink)
                {
                    error = "Object does not exist in the drawing. Audit project.";
                }
                else
                {
                    error = dlEx.ErrorCode.ToString();
                }

                Log.Error("[OnTreeView_NodeMouseDoubleClick] - dl error", dlEx);
                GenericDialog.ShowError(TreeEventId.TreeviewDoubleClick, PlantToolsResources.ErrorText, error, dlEx);
            }
            catch (Exception ex)
            {
                Log.Error("[OnTreeView_NodeMouseDoubleClick] - error", ex);
                // The message is prefixed with the handler tag, so the dialog shows which handler
                // failed.
                GenericDialog.ShowError(TreeEventId.TreeviewDoubleClick, PlantToolsResources.ErrorText, "[OnTreeView_NodeMouseDoubleClick] - " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Only the right button opens the context menu. It opens at the release point, converted
        /// from client to screen coordinates.
        /// </summary>
        private void OnTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The flag defaults to true (empty space) and is cleared only when the hit test
                // finds a node. It is set before Show, so it is current when the menu opens.
                _showContextMenuInEmptySpace = true;
                // MouseEventArgs.Location is already in client coordinates, so no PointToClient
                // conversion is needed here.
                TreeListHitInfo hitInfo = _treeList.CalcHitInfo(e.Location);
                if (hitInfo.Node != null)
                {
                    _showContextMenuInEmptySpace = false;
                }
                _treeNodeContextMenuStrip.Show(_treeList.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Runs for every mouse button. A right press therefore moves the focus to the node under
        /// the pointer before MouseUp shows the menu, and the menu items act on that node.
        /// </summary>
        private void OnTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = _treeList.CalcHitInfo(_treeList.PointToClient(Control.MousePosition));
            if (hitInfo.Node != null)
            {
                // Pressing on empty space leaves the focus where it was.
                _treeList.FocusedNode = hitInfo.Node;
            }
        }

        /// <summary>
        /// Custom comparison for sorting. It applies rules in order: folders against drawings, then
        /// equipment groups against everything else, then the optional flow order by SortIndex with
        /// flanges first on ties, and finally a culture-aware text comparison. If either Tag is not
        /// a DataNode, e.Result is left unchanged.
        /// </summary>
        private void OnTreeList_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            DataNode dataNode1 = e.Node1.Tag as DataNode;
            DataNode dataNode2 = e.Node2.Tag as DataNode;
            if (dataNode1 != null && dataNode2 != null)
            {
                // With ascending order, comparing a drawing with a folder gives 1, and with
                // descending order it gives -1. The next branch is its mirror image, so swapping
                // Node1 and Node2 always flips the sign.
                if (dataNode1.NodeType == DataNodeType.Drawing && dataNode2.NodeType == DataNodeType.Folder)
                {
                    e.Result = e.SortOrder == SortOrder.Ascending ? 1 : -1;
                    return;
                }
                else if (dataNode1.NodeType == DataNodeType.Folder && dataNode2.NodeType == DataNodeType.Drawing)
                {
                    e.Result = e.SortOrder == SortOrder.Ascending ? -1 : 1;
                    return;
                }
                else if (dataNode1.NodeType == DataNodeType.EquipmentGroup && dataNode2.NodeType != DataNodeType.EquipmentGroup)
                {
                    e.Result = e.SortOrder == SortOrder.Ascending ? 1 : -1;
                    return;
                }
                else if (dataNode1.NodeType != DataNodeType.EquipmentGroup && dataNode2.NodeType == DataNodeType.EquipmentGroup)
                {
                    e.Result = e.SortOrder == SortOrder.Ascending ? -1 : 1;
                    return;
                }

                // If the palette settings are null or flow sort order is off, SortIndex is ignored
                // and only the text comparison below decides.
                PaletteSettings paletteSettings = SettingsManager.Instance.PaletteSettingsConfiguration;
                if (paletteSettings != null && paletteSettings.UseFlowSortOrder)
                {
                    // Descending order swaps the operands instead of negating the result. For
                    // example, SortIndex 3 against 5 gives -1 ascending and 1 descending.
                    e.Result = e.SortOrder == SortOrder.Ascending ? dataNode1.SortIndex.CompareTo(dataNode2.SortIndex) : dataNode2.SortIndex.CompareTo(dataNode1.SortIndex);
                    // On equal SortIndex a flange is put first. If node1 is a flange the result is
                    // -1, otherwise if node2 is a flange it is 1, whatever the sort order.
                    if (e.Result == 0)
                    {
                        if (dataNode1.IsFlange)
                        {
                            e.Result = -1;
                        }
                        else if (dataNode2.IsFlange)
                        {
                            e.Result = 1;
                        }
                    }

                }

                // Reached when no rule above produced a nonzero result, for example for two nodes
                // of the same type when flow sort is off.
                if (e.Result == 0)
                {
                    // A node value may be null. String.Compare treats null as less than any string
                    // and two nulls as equal, so the comparison does not throw.
                    string val1 = e.NodeValue1?.ToString();
                    string val2 = e.NodeValue2?.ToString();
                    // Descending again swaps the operands: "A" against "B" gives a negative result
                    // ascending and a positive result descending.
                    if (e.SortOrder == SortOrder.Ascending)
                    {
                        e.Result = String.Compare(val1, val2, StringComparison.CurrentCulture);
                    }
                    else
                    {
                        e.Result = String.Compare(val2, val1, StringComparison.CurrentCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Only nodes whose Tag is an ObjectDataNode get a custom style. Every other node keeps the
        /// default appearance because both flags stay false.
        /// </summary>
        private void OnTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            bool notPlaced = false;
            bool isFiltered = false;
            ObjectDataNode objNode = e.Node.Tag as ObjectDataNode;
            if (objNode != null)
            {
                notPlaced = objNode.PlantObjectId.IsNotPlaced;
                isFiltered = objNode.IsObjectFilteredOut;
            }
            // Filtered-out objects are greyed: light gray when the node is selected, gray
            // otherwise.
            if (isFiltered)
            {
                if (e.Node.Selected)
                {
                    e.Appearance.ForeColor = Color.LightGray;
                }
                else
                {
                    e.Appearance.ForeColor = Color.Gray;
                }
            }

            // Not-placed objects are shown in italics. This is independent of the filter, so a
            // node can be both grey and italic.
            if (notPlaced)
            {
                // The Font(Font, FontStyle) constructor replaces the whole style with Italic, so
                // any bold or underline in the current font is not kept.
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
            }
        }

        /// <summary>
        /// This handler and the four that follow differ only in the CatalogDataStatusFilter value
        /// they pass. Each sets the wait cursor inside the try, and the finally block always
        /// restores it.
        /// </summary>
        private void OnCatalogStatusAllMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // All objects are shown regardless of their catalog data status.
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.All);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnCatalogStatusAssignedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only objects with assigned catalog data are shown.
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithAssignedCatalogData);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnCatalogStatusNotAvailableMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only objects whose catalog data is not available are shown.
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithNotAvailableCatalogData);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnCatalogStatusNotAssignedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only objects with no catalog data assigned are shown.
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithNotAssignedCatalogData);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnCatalogStatusNotAvailableNotAssignedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Objects that are either not available or not assigned are shown together.
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithNotAvailableNotAssignedCatalogData);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Re-applies the control's colors whenever the AutoCAD color scheme changes.
        /// </summary>
        private void AcadColorSchemeUtils_AcadColorSchemeChanged(object sender, EventArgs e)
        {
            UpdateColorScheme();
        }

        /// <summary>
        /// Reloads the tree through the controller.
        /// </summary>
        private void OnRefreshToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.Refresh();
            }
            catch (Exception ex)
            {
                Log.Error("[OnRefreshToolStripBtn_Click] - error", ex);
                // The dialog gets only the message text, without the exception object that most
                // other handlers here pass.
                GenericDialog.ShowError(TreeEventId.TreeviewIsRefreshing, PlantToolsResources.ErrorText, ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Toggles whether drawings appear in the tree, using the button's new Checked state. The
        /// filter is reset first, and the tooltip is updated only if the controller call succeeds,
        /// so a failure leaves the old tooltip in place.
        /// </summary>
        private void OnShowDwgsInTreeToolStripBtn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ResetFilter();
                _controller.ShowDrawingsInTree(_showDwgsInTreeToolStripBtn.Checked);
                UpdateShowDwgsInTreeTooltip();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same sequence as the drawings toggle, but run on Click. It reads Checked, which holds
        /// the button's state at that point.
        /// </summary>
        private void OnShowPLSToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                ResetFilter();
                _controller.ShowPLS(_showPLSToolStripBtn.Checked);
                UpdateShowPLSToolTip();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Does nothing when no node is selected. Closed-drawing and data-link failures are
        /// reported the same way as in the double-click handler, but the NoLink text comes from
        /// resources.
        /// </summary>
        private void OnAssignCatalogDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode != null)
            {
                try
                {
                    _controller.AssignCatalogDataClicked(dataNode);
                }
                catch (DrawingClosedException dClEx)
                {
                    GenericDialog.ShowInfo(TreeEventId.TreeviewContextMenuCatalogData, dClEx.Message);
                    Log.Error(dClEx.Message, dClEx);
                }
                catch (DLException dlEx)
                {
                    string error;
                    if (dlEx.ErrorCode == DLStatus.NoLink)
                    {
                        error = PlantToolsResources.Msg_ObjectWithNoLink;
                    }
                    else
                    {
                        error = dlEx.ErrorCode.ToString();
                    }

                    Log.Error("[OnTreeView_NodeMouseDoubleClick] - dl error", dlEx);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuCatalogData, PlantToolsResources.ErrorText, error);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnTreeView_NodeMouseDoubleClick] - error", ex);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuCatalogData, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// The error text comes from ExceptionHelper.GetExceptionMessage rather than ex.Message.
        /// </summary>
        private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode != null)
            {
                try
                {
                    _controller.PropertiesMenuClicked(dataNode);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnPropertiesToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuProperties, PlantToolsResources.ErrorText,
                        ExceptionHelper.GetExceptionMessage(ex));
                }
            }
        }

        /// <summary>
        /// Delegates deletion of the selected node's object to the controller, and reports failures
        /// with ExceptionHelper's message text.
        /// </summary>
        private void OnDeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode != null)
            {
                try
                {
                    _controller.DeleteMenuClicked(dataNode);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnDeleteToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuDelete, PlantToolsResources.ErrorText,
                        ExceptionHelper.GetExceptionMessage(ex));
                }
            }
        }

        /// <summary>
        /// Opens the attribute flow task list. Errors use the generic event id.
        /// </summary>
        private void OnAttribFlowTaskListBtn_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.AttribFlowTaskListClicked();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewGenericError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Does nothing without a selected node.
        /// </summary>
        private void OnPlaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode != null)
            {
                try
                {
                    // The flag is true only when Control is the sole modifier held. Ctrl+Shift
                    // gives ModifierKeys that do not equal Keys.Control, so it passes false.
                    _controller.PlaceObjectClicked(dataNode, ModifierKeys == Keys.Control);
                }
                catch (DrawingClosedException dClEx)
                {
                    GenericDialog.ShowInfo(TreeEventId.TreeviewContextMenuPlace, dClEx.Message);
                    Log.Error(dClEx.Message, dClEx);
                }
                catch (DLException dlEx)
                {
                    string error;
                    if (dlEx.ErrorCode == DLStatus.NoLink)
                    {
                        error = PlantToolsResources.Msg_ObjectWithNoLink;
                    }
                    else
                    {
                        error = dlEx.ErrorCode.ToString();
                    }

                    Log.Error("[OnPlaceToolStripMenuItem_Click] - dl error", dlEx);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuPlace, PlantToolsResources.ErrorText, error);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnPlaceToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuPlace, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// GetSelectedDataNode is called inside the try, so its exceptions are also reported,
        /// unlike the handlers where it runs before the try.
        /// </summary>
        private void OnShowInconsistenciesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataNode dataNode = GetSelectedDataNode();
                if (dataNode != null)
                {
                    _controller.ShowInconsistenciesMenuClicked(dataNode);
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewGenericError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Asks the controller to delete orphan NPOs and reports how many were found. Without a
        /// loaded model, the handler returns silently.
        /// </summary>
        private void OnDeleteOrphanNPOsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_controller.Model == null)
                {
                    return;
                }

                // The count decides the message: 0 gives a none-found message, 1 a single-item
                // message, and more than 1 a message formatted with the count. A negative count
                // matches no branch, so no dialog is shown.
                int count = _controller.DeleteOrphanNPOsClicked();
                if (count == 0)
                {
                    string mainInstruction = PlantToolsResources.Msg_NoOrphanNPOFound_MainInstuction;
                    string content1 = PlantToolsResources.Msg_NoOrphanNPOFound_Content0;
                    // Joining a one-item list with "|" gives content1 unchanged. The separator
                    // would only appear between several content lines.
                    string content2 = String.Join("|", new List<string> { content1 });
                    GenericDialog.ShowInfo(TreeEventId.TreeviewDeleteOrphanNPO, mainInstruction, content2);
                }
                else if (count == 1)
                {
                    string mainInstruction = PlantToolsResources.Msg_OneOrphanNPOFound_MainInstruction;
                    string content1 = PlantToolsResources.Msg_OneOrphanNPOFound_Content0;
                    string content2 = String.Join("|", new List<string> { content1 });
                    GenericDialog.ShowInfo(TreeEventId.TreeviewDeleteOrphanNPO, mainInstruction, content2);
                }
                else if (count > 1)
                {
                    string mainInstruction = PlantToolsResources.Msg_OrphanNPOsFound_MainInstruction;
                    // For example, with count 3 the number 3 is inserted into the resource format
                    // string.
                    string content1 = String.Format(PlantToolsResources.Msg_OrphanNPOsFound_Content0, count);
                    string content2 = String.Join("|", new List<string> { content1 });
                    GenericDialog.ShowInfo(TreeEventId.TreeviewDeleteOrphanNPO, mainInstruction, content2);
                }
            }
            catch (PSDException pEx)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewDeleteOrphanNPO, PlantToolsResources.ErrorText, pEx.Message);
                Log.Error(pEx.Message, pEx);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewGenericError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens editing of ACP relationship types. Errors use the generic event id.
        /// </summary>
        private void OnEditACPRelationshipTypesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.EditACPRelationshipTypesClicked();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewGenericError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the tree settings. Errors use the generic event id.
        /// </summary>
        private void OnTreeSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _controller.TreeSettingsClicked();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewGenericError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Navigates to the selected node's object in P&amp;ID. Error handling matches the place
        /// and assign handlers.
        /// </summary>
        private void OnGotoPIDObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode != null)
            {
                try
                {
                    _controller.GotoPIDObjectClicked(dataNode);
                }
                catch (DrawingClosedException dClEx)
                {
                    GenericDialog.ShowInfo(TreeEventId.TreeviewContextMenuGotoObject, dClEx.Message);
                    Log.Error(dClEx.Message, dClEx);
                }
                catch (DLException dlEx)
                {
                    string error;
                    if (dlEx.ErrorCode == DLStatus.NoLink)
                    {
                        error = PlantToolsResources.Msg_ObjectWithNoLink;
                    }
                    else
                    {
                        error = dlEx.ErrorCode.ToString();
                    }

                    Log.Error("[OnGotoPIDObjectToolStripMenuItem_Click] - dl error", dlEx);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuGotoObject, PlantToolsResources.ErrorText, error);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnGotoPIDObjectToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuGotoObject, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Same as the P&amp;ID navigation, but calls the controller's P3D variant.
        /// </summary>
        private void OnGotoP3DObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataNode dataNode = GetSelectedDataNode();
            if (dataNode != null)
            {
                try
                {
                    _controller.GotoP3DObjectClicked(dataNode);
                }
                catch (DrawingClosedException dClEx)
                {
                    GenericDialog.ShowInfo(TreeEventId.TreeviewContextMenuGotoObject, dClEx.Message);
                    Log.Error(dClEx.Message, dClEx);
                }
                catch (DLException dlEx)
                {
                    string error;
                    if (dlEx.ErrorCode == DLStatus.NoLink)
                    {
                        error = PlantToolsResources.Msg_ObjectWithNoLink;
                    }
                    else
                    {
                        error = dlEx.ErrorCode.ToString();
                    }

                    Log.Error("[OnGotoP3DObjectToolStripMenuItem_Click] - dl error", dlEx);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuGotoObject, PlantToolsResources.ErrorText, error);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnGotoP3DObjectToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError(TreeEventId.TreeviewContextMenuGotoObject, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }
        /// <summary>
        /// This handler and the next two switch the tree's model data source (P&amp;ID, P3D or
        /// project) with the same wait cursor and error pattern as the catalog filter handlers.
        /// </summary>
        private void OnPidToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetModelDataSource(TreeDataModelSource.Pid);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Switches the tree's model to P3D data.
        /// </summary>
        private void OnP3dToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetModelDataSource(TreeDataModelSource.P3d);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Switches the tree's model to project-wide data.
        /// </summary>
        private void OnProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetModelDataSource(TreeDataModelSource.Project);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(TreeEventId.TreeviewSetFilterError, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
