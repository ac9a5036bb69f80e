/*
 * Event handlers for a tree list control. Most of them pass a menu, toolbar or tree event to
 * _controller, and the call sits in a try block that turns any exception into an error dialog plus
 * a log entry. Several handlers show a wait cursor and restore it in finally. The drawings and PLS
 * toggles reset the filter, pass the new checked state to the controller and then refresh their
 * tooltip. Node handlers fetch their target through GetSelectedDataNode and do nothing when it
 * returns null. The custom sort and cell-style handlers read the DataNode stored in each tree
 * node's Tag.
 */
#region Using directives

using Autodesk.ProcessPower.DataLinks;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.DevExpressUtils;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectConfig.SchemaClasses;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantSpecDriven.Core;
using FenroNor.PlantSpecDriven.Main;
using FenroNor.PlantSpecDriven.PSDSettings;
using FenroNor.PlantSpecDriven.Tree;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantToolsAll;
using FenroNor.PlantToolsCommon;
using IOPath = System.IO.Path;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAll.Enums;
using FenroNor.PlantToolsAll.SchemaClasses;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using PnPProjectManager.Constants;

#endregion

namespace FenroNor.PlantSpecDriven.Tree {
    internal partial class TreeUserControl : XtraUserControlWithHelp {

        /// <summary>
        /// Moves focus to the node under the pointer on any mouse button press; a press on empty
        /// space leaves the current focus as it is.
        /// </summary>
        private void OnTreeList_MouseDown(object sender, MouseEventArgs e) {
            // Hit-testing uses the current screen cursor position converted to client coordinates,
            // not the event's own coordinates.
            TreeListHitInfo hitInfo = _treeList.CalcHitInfo(_treeList.PointToClient(Cursor.Position));
            if (hitInfo.Node != null) {
                _treeList.FocusedNode = hitInfo.Node;
            }
        }

        /// <summary>
        /// Comparer for the tree: a negative result ranks node1 first, a positive one ranks node2
        /// first. Rules in order of priority: folders against drawings, then equipment groups
        /// against anything else, then the flow sort index when enabled, then the cells' text. If
        /// either Tag is not a DataNode, e.Result is left as it was.
        /// </summary>
        private void OnTreeList_CustomColumnSort(object sender, CustomColumnSortEventArgs e) {

            DataNode node1 = e.Node1.Tag as DataNode;
            DataNode node2 = e.Node2.Tag as DataNode;

            if (node1 != null && node2 != null) {

                // Folder against drawing: in ascending order, drawing against folder gives 1 and
                // folder against drawing gives -1, so the folder ranks first; descending order
                // flips both signs.
                if (node1.NodeType == DataNodeType.Drawing && node2.NodeType == DataNodeType.Folder) {
                    e.Result = e.SortOrder == SortOrder.Ascending ? 1 : -1;
                    return;
                }
                if (node1.NodeType == DataNodeType.Folder && node2.NodeType == DataNodeType.Drawing) {
                    e.Result = e.SortOrder == SortOrder.Ascending ? -1 : 1;
                    return;
                }

                // A single equipment group ranks after every non-group node in ascending order.
                // Two groups, or two non-groups, fall through to the later rules.
                if (node1.NodeType == DataNodeType.EquipmentGroup && node2.NodeType != DataNodeType.EquipmentGroup) {
                    e.Result = e.SortOrder == SortOrder.Ascending ? 1 : -1;
                    return;
                }

                if (node1.NodeType != DataNodeType.EquipmentGroup && node2.NodeType == DataNodeType.EquipmentGroup) {
                    e.Result = e.SortOrder == SortOrder.Ascending ? -1 : 1;
                    return;
                }

                // The setting is read on every comparison. When the configuration is null or flow
                // sorting is off, the comparison drops straight to the text comparison.
                PaletteSettings settings = SettingsManager.Instance.PaletteSettingsConfiguration;
                if (settings != null && settings.UseFlowSortOrder) {
                    // Example: SortIndex 3 against 5 in ascending order gives a negative result,
                    // so node1 comes first; in descending order the operands are swapped, so 5
                    // ranks before 3.
                    e.Result = e.SortOrder == SortOrder.Ascending ? node1.SortIndex.CompareTo(node2.SortIndex) :
                        node2.SortIndex.CompareTo(node1.SortIndex);
                    // On equal sort indices a flange is pushed ahead with a fixed -1 or 1 that
                    // does not depend on the sort order. node1 is checked first, so two flanges
                    // give -1.
                    if (e.Result == 0) {
                        //export of lines always starts with a flange, so keep flange at beginning of the branch in the tree
                        if (node1.IsFlange) {
                            e.Result = -1;
                        }
                        else if (node2.IsFlange) {
                            e.Result = 1;
                        }
                    }
                }

                // Reached when flow sorting is off, or when indices tie and neither node is a
                // flange. Folder/drawing and equipment-group cases never get here because they
                // return early.
                if (e.Result == 0) {
                    // A null cell value becomes a null string. string.Compare ranks null below any
                    // non-null string, and two nulls compare equal.
                    string instrument1 = e.NodeValue1?.ToString();
                    string instrument2 = e.NodeValue2?.ToString();

                    // Descending order is produced by swapping the operands, not by negating the
                    // result.
                    if (e.SortOrder == SortOrder.Ascending) {
                        e.Result = string.Compare(instrument1, instrument2, System.StringComparison.CurrentCulture);
                    }
                    else {
                        e.Result = string.Compare(instrument2, instrument1, System.StringComparison.CurrentCulture);
                    }
                }
            }
        }
        /// <summary>
        /// Styles each cell on demand. Only ObjectDataNode tags affect the appearance; any other
        /// node keeps its default look.
        /// </summary>
        private void OnTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e) {

            bool isNotPlaced = false;
            bool ignoredByFilter = false;

            ObjectDataNode dataNode = e.Node.Tag as ObjectDataNode;
            if (dataNode != null) {
                isNotPlaced = dataNode.PlantObjectId.IsNotPlaced;
                ignoredByFilter = dataNode.IsObjectFilteredOut;
            }

            // Objects hidden by the active filter are drawn grey, and in the lighter LightGray
            // when the row is selected. The text stays visible but marked.
            if (ignoredByFilter) {
                if (e.Node.Selected) {
                    e.Appearance.ForeColor = Color.LightGray;
                }
                else {
                    e.Appearance.ForeColor = Color.Gray;
                }
            }

            // Not-placed objects get italic text. This combines with the grey colour when an
            // object is both filtered out and not placed.
            if (isNotPlaced) {
                // Builds a new Font from the cell's current font, so size and family are kept and
                // only the style changes.
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
            }
        }
        /// <summary>
        /// This handler and the four after it differ only in the catalog status filter value and
        /// the message id they show on failure. The wait cursor is restored in finally even when
        /// the controller throws.
        /// </summary>
        private void OnCatalogStatusAllMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.All);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg966, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        private void OnCatalogStatusAssignedMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithAssignedCatalogData);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg967, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        private void OnCatalogStatusNotAvailableMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithNotAvailableCatalogData);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg968, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        private void OnCatalogStatusNotAssignedMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithNotAssignedCatalogData);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg969, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        private void OnCatalogStatusNotAvailableNotAssignedMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                _controller.SetObjectCatalogStatusFilter(CatalogDataStatusFilter.ObjectsWithNotAvailableNotAssignedCatalogData);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg970, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Applies the new color scheme to this control whenever the host raises its color scheme
        /// change.
        /// </summary>
        private void AcadColorSchemeUtils_AcadColorSchemeChanged(object sender, EventArgs e) {
            UpdateColorScheme();
        }

        #region Event handlers

        /// <summary>
        /// Asks the controller to rebuild the tree data. The error is logged before the dialog
        /// opens, and the dialog gets only the message text, not the exception.
        /// </summary>
        private void OnRefreshToolStripBtn_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.Refresh();
            }
            catch (Exception ex) {
                Log.Error("[OnRefreshToolStripBtn_Click] - error", ex);
                GenericDialog.ShowError((int)PidMessages.PidMsg971, PlantToolsResources.ErrorText, ex.Message);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The filter is reset before the controller changes drawing visibility. If the controller
        /// throws, the tooltip is not updated and the button stays in its new checked state.
        /// </summary>
        private void OnShowDwgsInTreeToolStripBtn_CheckedChanged(object sender, EventArgs e) {
            try {
                ResetFilter();

                // Passes the button's Checked value, which has already changed by the time this
                // event fires.
                _controller.ShowDrawingsInTree(_showDwgsInTreeToolStripBtn.Checked);

                UpdateShowDwgsInTreeTooltip();
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg974, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }

        }

        /// <summary>
        /// Wired to Click, not CheckedChanged, but it reads Checked the same way. The reset-filter,
        /// controller, tooltip order matches the drawings toggle.
        /// </summary>
        private void OnShowPLSToolStripBtn_Click(object sender, EventArgs e) {
            try {
                ResetFilter();

                _controller.ShowPLS(_showPLSToolStripBtn.Checked);

                UpdateShowPLSToolTip();
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg975, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Assigns catalog data to the selected node. When no node is selected, nothing happens and
        /// no message is shown.
        /// </summary>
        private void OnAssignCatalogDataToolStripMenuItem_Click(object sender, EventArgs e) {

            DataNode node = GetSelectedDataNode();

            if (node != null) {
                try {
                    _controller.AssignCatalogDataClicked(node);
                }
                catch (DrawingClosedException drawingClosedException) {
                    GenericDialog.ShowInfo((int)PidMessages.PidMsg976, drawingClosedException.Message);
                    Log.Error(drawingClosedException.Message, drawingClosedException);
                }
                catch (DLException dlee) {
                    // A missing data link gets a readable resource message; any other data-link
                    // error code is shown by its enum name.
                    string msgDetails = dlee.ErrorCode == DLStatus.DLStatus_ObjectWithNoLink ?
                        PlantToolsResources.Msg_ObjectWithNoLink : dlee.ErrorCode.ToString();
                    Log.Error("[OnTreeView_NodeMouseDoubleClick] - dl error", dlee);
                    GenericDialog.ShowError((int)PidMessages.PidMsg977, PlantToolsResources.ErrorText, msgDetails);
                }
                catch (Exception ex) {
                    Log.Error("[OnTreeView_NodeMouseDoubleClick] - error", ex);
                    GenericDialog.ShowError((int)PidMessages.PidMsg978, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Unlike the other node handlers, errors are shown through
        /// ExceptionHelper.GetExceptionMessage rather than ex.Message.
        /// </summary>
        private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e) {

            DataNode node = GetSelectedDataNode();

            if (node != null) {
                try {
                    _controller.PropertiesMenuClicked(node);
                }
                catch (Exception ex) {
                    Log.Error("[OnPropertiesToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError((int)PidMessages.PidMsg979, PlantToolsResources.ErrorText, ExceptionHelper.GetExceptionMessage(ex));
                }
            }
        }

        /// <summary>
        /// Deletion is entirely up to the controller. When no node is selected, the handler does
        /// nothing.
        /// </summary>
        private void OnDeleteToolStripMenuItem_Click(object sender, EventArgs e) {

            DataNode node = GetSelectedDataNode();

            if (node != null) {
                try {
                    _controller.DeleteMenuClicked(node);
                }
                catch (Exception ex) {
                    Log.Error("[OnDeleteToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError((int)PidMessages.PidMsg980, PlantToolsResources.ErrorText, ExceptionHelper.GetExceptionMessage(ex));
                }
            }
        }

        /// <summary>
        /// Needs no selected node; it only forwards the request to the controller.
        /// </summary>
        private void OnAttribFlowTaskListBtn_Click(object sender, EventArgs e) {
            try {
                _controller.AttribFlowTaskListClicked();
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg901, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Places the selected object in a drawing. It has the same three-level error handling as
        /// catalog assignment.
        /// </summary>
        private void OnPlaceToolStripMenuItem_Click(object sender, EventArgs e) {

            DataNode node = GetSelectedDataNode();

            if (node != null) {
                try {
                    // The flag is true only when Ctrl is the only modifier held. Ctrl together
                    // with Shift or Alt compares unequal to Keys.Control and passes false.
                    _controller.PlaceObjectClicked(node, ModifierKeys == Keys.Control);
                }
                catch (DrawingClosedException drawingClosedException) {
                    GenericDialog.ShowInfo((int)PidMessages.PidMsg982, drawingClosedException.Message);
                    Log.Error(drawingClosedException.Message, drawingClosedException);
                }
                catch (DLException dlee) {
                    string msgDetails = dlee.ErrorCode == DLStatus.DLStatus_ObjectWithNoLink ?
                        PlantToolsResources.Msg_ObjectWithNoLink : dlee.ErrorCode.ToString();
                    Log.Error("[OnPlaceToolStripMenuItem_Click] - dl error", dlee);
                    GenericDialog.ShowError((int)PidMessages.PidMsg983, PlantToolsResources.ErrorText, msgDetails);
                }
                catch (Exception ex) {
                    Log.Error("[OnPlaceToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError((int)PidMessages.PidMsg984, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// The node lookup sits inside the try here, so a failure in GetSelectedDataNode is also
        /// reported through the dialog.
        /// </summary>
        private void OnShowInconsistenciesToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                DataNode dataNode = GetSelectedDataNode();

                if (dataNode != null) {
                    _controller.ShowInconsistenciesMenuClicked(dataNode);
                }
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg985, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes orphan NPOs through the controller and reports the number removed, with separate
        /// message texts for zero, one and many.
        /// </summary>
        private void OnDeleteOrphanNPOsToolStripMenuItem_Click(object sender, EventArgs e) {

            try {

                // With no model loaded, the handler returns silently without calling the
                // controller or showing a message.
                if (_controller.Model == null) {
                    return;
                }

                int nrNpos = _controller.DeleteOrphanNPOsClicked();

                // A negative count matches none of the branches, so no dialog is shown.
                if (nrNpos == 0) {

                    string mainInstruction = PlantToolsResources.Msg_NoOrphanNPOFound_MainInstuction;

                    string npoInfo0 = PlantToolsResources.Msg_NoOrphanNPOFound_Content0;

                    // The dialog content is a "|"-joined list. With a single entry it equals that
                    // entry unchanged.
                    string content = String.Join("|", new List<string>() { npoInfo0 });

                    GenericDialog.ShowInfo((int)PidMessages.PidMsg988, mainInstruction, content);
                }
                else if (nrNpos == 1) {

                    string mainInstruction = PlantToolsResources.Msg_OneOrphanNPOFound_MainInstruction;

                    string npoInfo0 = PlantToolsResources.Msg_OneOrphanNPOFound_Content0;

                    string content = String.Join("|", new List<string>() { npoInfo0 });

                    GenericDialog.ShowInfo((int)PidMessages.PidMsg989, mainInstruction, content);
                }
                else if (nrNpos > 1) {

                    string mainInstruction = PlantToolsResources.Msg_OrphanNPOsFound_MainInstruction;

                    // The count is placed into the format text. For example, 4 removed NPOs fills
                    // the placeholder with 4.
                    string npoInfo0 = String.Format(PlantToolsResources.Msg_OrphanNPOsFound_Content0, nrNpos);

                    string content = String.Join("|", new List<string>() { npoInfo0 });

                    GenericDialog.ShowInfo((int)PidMessages.PidMsg990, mainInstruction, content);
                }
            }
            catch (PSDException ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg991, PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg992, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Forwards the request to edit relationship types to the controller. Failures are shown
        /// and logged.
        /// </summary>
        private void OnEditACPRelationshipTypesMenuItem_Click(object sender, EventArgs e) {
            try {
                _controller.EditACPRelationshipTypesClicked();
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg993, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the tree settings through the controller. Failures are shown and logged.
        /// </summary>
        private void OnTreeSettingsToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                _controller.TreeSettingsClicked();
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg994, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Navigates to the selected object in the P&amp;ID drawing. Closed-drawing and data-link
        /// errors are handled as in catalog assignment.
        /// </summary>
        private void OnGotoPIDObjectToolStripMenuItem_Click(object sender, EventArgs e) {

            DataNode node = GetSelectedDataNode();

            if (node != null) {
                try {
                    _controller.GotoPIDObjectClicked(node);
                }
                catch (DrawingClosedException drawingClosedException) {
                    GenericDialog.ShowInfo((int)PidMessages.PidMsg995, drawingClosedException.Message);
                    Log.Error(drawingClosedException.Message, drawingClosedException);
                }
                catch (DLException dlee) {
                    string msgDetails = dlee.ErrorCode == DLStatus.DLStatus_ObjectWithNoLink ?
                        PlantToolsResources.Msg_ObjectWithNoLink : dlee.ErrorCode.ToString();
                    Log.Error("[OnGotoPIDObjectToolStripMenuItem_Click] - dl error", dlee);
                    GenericDialog.ShowError((int)PidMessages.PidMsg996, PlantToolsResources.ErrorText, msgDetails);
                }
                catch (Exception ex) {
                    Log.Error("[OnGotoPIDObjectToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError((int)PidMessages.PidMsg997, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// Same as the P&amp;ID navigation above, but targets the 3D model object, with its own
        /// message ids.
        /// </summary>
        private void OnGotoP3DObjectToolStripMenuItem_Click(object sender, EventArgs e) {

            DataNode node = GetSelectedDataNode();

            if (node != null) {
                try {
                    _controller.GotoP3DObjectClicked(node);
                }
                catch (DrawingClosedException drawingClosedException) {
                    GenericDialog.ShowInfo((int)PidMessages.PidMsg998, drawingClosedException.Message);
                    Log.Error(drawingClosedException.Message, drawingClosedException);
                }
                catch (DLException dlee) {
                    string msgDetails = dlee.ErrorCode == DLStatus.DLStatus_ObjectWithNoLink ?
                        PlantToolsResources.Msg_ObjectWithNoLink : dlee.ErrorCode.ToString();
                    Log.Error("[OnGotoP3DObjectToolStripMenuItem_Click] - dl error", dlee);
                    GenericDialog.ShowError((int)PidMessages.PidMsg999, PlantToolsResources.ErrorText, msgDetails);
                }
                catch (Exception ex) {
                    Log.Error("[OnGotoP3DObjectToolStripMenuItem_Click] - error", ex);
                    GenericDialog.ShowError((int)PidMessages.PidMsg1000, PlantToolsResources.ErrorText, ex.Message);
                }
            }
        }

        /// <summary>
        /// This handler and the three after it pick the data source for the tree model (P&amp;ID
        /// documents, 3D model, whole project, current drawing). They differ only in the enum value
        /// passed and the message id.
        /// </summary>
        private void OnPidToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetModelDataSource(TreeDataModelSource.PidDoc);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1001, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        private void OnP3dToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetModelDataSource(TreeDataModelSource.ModelP3D);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1002, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        private void OnProjectToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetModelDataSource(TreeDataModelSource.Project);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1003, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnCurrentDrawingToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetModelDataSource(TreeDataModelSource.CurrentDoc);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1004, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// This handler and the two after it set the object location filter: all objects, objects
        /// only in P&amp;ID, or objects only in 3D. Each shows a wait cursor around the controller
        /// call.
        /// </summary>
        private void OnAllToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.All);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1005, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnPidLocationToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsInPidOnly);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1006, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnP3dLocationToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                _controller.SetObjectLocationFilter(TreeObjectLocationFilter.ObjectsInP3dOnly);
            }
            catch (Exception ex) {
                GenericDialog.ShowError((int)PidMessages.PidMsg1007, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
