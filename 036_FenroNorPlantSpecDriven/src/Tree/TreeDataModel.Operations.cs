/*
 * Runs the tree's drawing and plant-object commands. These cover auto-piping a P&ID drawing,
 * linking or unlinking nodes with 3D objects, deleting objects that are not placed or are
 * orphaned, editing relationship types, switching the data source, opening drawings, and finding
 * where objects are located. Several methods get a document the same way: they reuse a drawing
 * that is already open, or else, in collaboration projects, download and check it out and then
 * open it from disk. Node expand and selection state is kept in _expandedRowIds, keyed by data
 * source, and is saved before a source switch and restored after Refresh. Creating the ACP
 * database hooks OnACPOperation and records that in _acpOperationEventConnected.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Forms = System.Windows.Forms;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeDataModel : IDisposable
    {
        /// <summary>
        /// Auto-pipes every pipe line group found in the node's P&amp;ID drawing through the active
        /// spec link. It returns quietly when there is no such link or the check-out fails. It
        /// throws PSDException when the drawing has no groups or its file is missing on disk.
        /// </summary>
        internal void RunAutoPipeForAllPLGs(DrawingDataNode dataNode)
        {
            // The null-conditional chain and the `as` cast both end in null when a manager,
            // handler or link is missing, or when the link is not a SpecDrivenClassLink. In all of
            // these cases the method does nothing.
            var flowPiping = _prjMng?.ConfigsMng?.ActiveSpecConfigHandler?.BaseLink as SpecDrivenClassLink;

            if (flowPiping == null)
            {
                return;
            }
            var plgData = PidPrjMng.GetPipeLineGroupsInDrawing(dataNode.DwgId);

            // A null list and an empty list are both reported as one PSDException that names the
            // drawing, so nothing is opened for a drawing without groups.
            if (plgData == null || plgData.Count == 0)
            {
                var exp = new PSDException(String.Format(Resources.PlantToolsResources.Msg_AutoPipeAllPLGDwg, dataNode.Name), false);

                throw exp;
            }
            var dwgID = dataNode.DwgId;
            Autodesk.AutoCAD.ApplicationServices.Document dwgToUse;

            // A drawing that is already open is reused as it is, and it is not made the active
            // document here.
            if (PidDlm.IsDrawingOpened(dwgID))
            {
                var db = PidDlm.GetDrawing(dwgID);
                dwgToUse = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.GetDocument(db);
            }
            else
            {
                // Collaboration drawings are downloaded and checked out before opening. If the
                // check-out fails, the method returns before any auto-piping.
                if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                {
                    var file = PidPrjMng.Project.GetDwgFile(dwgID);

                    if (file != null)
                    {
                        var splash = new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(WaitFormDlg), true, true, false);
                        // The finally block closes the wait form whether Download or
                        // CheckOutDrawing throws, returns false, or succeeds.
                        try
                        {
                            splash.ShowWaitForm();
                            splash.SetWaitFormLocation();
                            splash.SetWaitFormCaption(Resources.PlantToolsResources.PT_WaitForm_PleaseWait);
                            splash.SetWaitFormDescription(String.Format(Resources.PlantToolsResources.DownloadingProgress, file.Title));
                            CollaborationUtils.Download(file);
                            splash.SetWaitFormDescription(Resources.PlantToolsResources.PlantCloud_Msg_CheckingOut);
                            if (!CollaborationUtils.CheckOutDrawing(file))
                            {
                                return;
                            }
                        }
                        finally
                        {
                            splash.CloseWaitForm();
                        }
                    }
                }
                // The path is resolved and checked for existence only after any download step
                // above has run.
                var dwgFilePath = PidPrjMng.GetDrawingFilePath(dwgID);

                if (System.IO.File.Exists(dwgFilePath))
                {
                    dwgToUse = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgFilePath, false);
                    // The newly opened document becomes the active one before auto-piping starts.
                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = dwgToUse;
                }
                else
                {
                    var exp = new PSDException(String.Format(Resources.PlantToolsResources.Msg_DwgFileNotFound, dwgFilePath), false);

                    throw exp;
                }
            }
            // Every path that reaches this call has assigned dwgToUse, either from the open
            // drawing or from Open. All other paths have already returned or thrown.
            flowPiping.AutopipeGroup(dwgToUse, plgData, true);
        }

        /// <summary>
        /// Links a tree node with its 3D counterpart through the BaseLink of the handler that
        /// matches the node type. Pipe line groups, segments and inline assets or instruments use
        /// the spec handler, equipment uses the equipment handler, and nozzles use the nozzle
        /// handler. Other node types, or a handler without a BaseLink, do nothing.
        /// </summary>
        internal void LinkWithP3dObject(DataNode dataNode)
        {
            var pidConfig = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (pidConfig?.BaseLink != null)
            {
                if (dataNode.NodeType == DataNodeType.PipeLineGroup ||
                    dataNode.NodeType == DataNodeType.PipeLineSegment)
                {
                    // The cast relies on the node type matching the node class. A node whose type
                    // and class disagree would throw InvalidCastException.
                    var objNode = (ObjectDataNode)dataNode;
                    pidConfig.BaseLink.LinkPIDWithP3DObject(objNode.PlantObjectId);
                }
                else if (dataNode.NodeType == DataNodeType.InlineAsset ||
                         dataNode.NodeType == DataNodeType.InlineInstrument)
                {
                    var inlineObjNode = (InlineObjectDataNode)dataNode;
                    pidConfig.BaseLink.LinkPIDWithP3DObject(inlineObjNode.PlantObjectId);
                }
            }
            // The equipment and nozzle checks sit outside the spec branch, so they still run when
            // the spec handler has no link.
            if (dataNode.NodeType == DataNodeType.Equipment)
            {
                var eqpConfig = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
                if (eqpConfig?.BaseLink != null)
                {
                    var eqpNode = (EquipmentDataNode)dataNode;
                    eqpConfig.BaseLink.LinkPIDWithP3DObject(eqpNode.PlantObjectId);
                }
            }

            if (dataNode.NodeType == DataNodeType.Nozzle)
            {
                var NozConfig = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
                if (NozConfig?.BaseLink != null)
                {
                    var NozNode = (NozzleDataNode)dataNode;
                    NozConfig.BaseLink.LinkPIDWithP3DObject(NozNode.PlantObjectId);
                }
            }
        }

        /// <summary>
        /// Reverses LinkWithP3dObject with the same mapping from node type to handler. All three
        /// handlers are fetched whatever the node type, but only the branch that matches the node's
        /// type calls UnLinkPIDFromP3DObject.
        /// </summary>
        internal void UnLinkFromP3dObject(DataNode dataNode)
        {
            var pidConfig = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (pidConfig?.BaseLink != null)
            {
                if (dataNode.NodeType == DataNodeType.PipeLineGroup ||
                    dataNode.NodeType == DataNodeType.PipeLineSegment)
                {
                    var objNode = (ObjectDataNode)dataNode;
                    pidConfig.BaseLink.UnLinkPIDFromP3DObject(objNode.PlantObjectId);
                }
                else if (dataNode.NodeType == DataNodeType.InlineAsset ||
                        dataNode.NodeType == DataNodeType.InlineInstrument)
                {
                    var inlineObjNode = (InlineObjectDataNode)dataNode;
                    pidConfig.BaseLink.UnLinkPIDFromP3DObject(inlineObjNode.PlantObjectId);
                }
            }
            var eqpConfig = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
            if (eqpConfig?.BaseLink != null)
            {
                if (dataNode.NodeType == DataNodeType.Equipment)
                {
                    var eqpNode = (EquipmentDataNode)dataNode;
                    eqpConfig.BaseLink.UnLinkPIDFromP3DObject(eqpNode.PlantObjectId);
                }
            }
            var NozConfig = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
            if (NozConfig?.BaseLink != null)
            {
                if (dataNode.NodeType == DataNodeType.Nozzle)
                {
                    var NozNode = (NozzleDataNode)dataNode;
                    NozConfig.BaseLink.UnLinkPIDFromP3DObject(NozNode.PlantObjectId);
                }
            }
        }

        /// <summary>
        /// Deletes the plant object behind an object node, but only when its id is flagged
        /// IsNotPlaced. Other nodes are ignored. previousNode is zoomed to before the delete and is
        /// used as the fallback selection afterwards.
        /// </summary>
        internal void DeleteObject(DataNode node, DataNode previousNode)
        {
            if (!(node is ObjectDataNode objNode))
            {
                return;
            }
            if (!objNode.PlantObjectId.IsNotPlaced)
            {
                return;
            }
            // The viewer is cleared before the delete and refreshed at the end, so it never shows
            // the object while it is being removed.
            _view.ClearDrawingViewer();
            // This may throw for an invalid id or a missing file. A null result, from a failed
            // collaboration check-out, does not stop the delete; it only skips the view restore
            // below.
            var dwg = CheckObjectDrawingOpened(objNode.PlantObjectId);
            var acpDB = PidPrjMng.ACPDatabase;
            if (acpDB is null)
            {
                return;
            }
            // The `as` cast passes null when previousNode is not an object node.
            if (previousNode != null)
            {
                _view.Controller.ZoomOntoPIDObjectClicked(previousNode as ObjectDataNode);
            }
            acpDB.DeleteNPO(objNode.PlantObjectId);

            // The view is restored only when a previous node was given and the object's drawing
            // was found.
            if (previousNode != null && dwg != null)
            {
                ProjectUtils.RestoreView(dwg);
            }
            // After the delete, the node may no longer be valid, so previousNode is used instead
            // and the loop climbs parents to the first valid node. For example, if a deleted
            // segment and a previous segment are both invalid but their group is valid, the group
            // is selected. With no valid ancestor, nothing is selected.
            DataNode nodeToUse = IsNodeValid(node) ? node : previousNode;
            if (nodeToUse != null)
            {
                while (nodeToUse != null && !IsNodeValid(nodeToUse))
                {
                    nodeToUse = nodeToUse.ParentNode;
                }
                if (nodeToUse != null)
                {
                    _view.SelectNode(nodeToUse);
                }
            }
            _view.RefreshDrawingViewer();
        }

        /// <summary>
        /// Returns the document that holds the plant object, opening it without activating it when
        /// needed. It throws ArgumentException for an invalid id or an unknown drawing,
        /// PSDException for a missing file, and DrawingClosedException when no document results. It
        /// returns null only when the collaboration check-out fails.
        /// </summary>
        internal Autodesk.AutoCAD.ApplicationServices.Document CheckObjectDrawingOpened(PlantObjectId plantObjId)
        {
            if (!plantObjId.IsValid)
            {
                throw new ArgumentException(String.Format(Resources.PlantToolsResources.Msg_Object_Invalid, plantObjId));
            }
            var dwgID = PidPrjMng.GetDrawingId(plantObjId);

            // A result of -1 means no project drawing was found for the object.
            if (dwgID == -1)
            {
                throw new ArgumentException(String.Format(Resources.PlantToolsResources.Msg_DrawingforObjectNotFoundInProj, plantObjId));
            }
            Autodesk.AutoCAD.ApplicationServices.Document dwgToUse;

            if (PidDlm.IsDrawingOpened(dwgID))
            {
                var db = PidDlm.GetDrawing(dwgID);
                dwgToUse = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.GetDocument(db);
            }
            else
            {
                if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                {
                    var file = PidPrjMng.Project.GetDwgFile(dwgID);

                    if (file != null)
                    {
                        var splash = new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(WaitFormDlg), true, true, false);
                        try
                        {
                            splash.ShowWaitForm();
                            splash.SetWaitFormLocation();
                            splash.SetWaitFormCaption(Resources.PlantToolsResources.PT_WaitForm_PleaseWait);
                            splash.SetWaitFormDescription(String.Format(Resources.PlantToolsResources.DownloadingProgress, file.Title));
                            CollaborationUtils.Download(file);
                            splash.SetWaitFormDescription(Resources.PlantToolsResources.PlantCloud_Msg_CheckingOut);
                            if (!CollaborationUtils.CheckOutDrawing(file))
                            {
                                // The null return lets callers such as DeleteObject go on without
                                // a document instead of catching an exception.
                                return null;
                            }
                        }
                        finally
                        {
                            splash.CloseWaitForm();
                        }
                    }
                }
                var dwgFilePath = PidPrjMng.GetDrawingFilePath(dwgID);

                if (System.IO.File.Exists(dwgFilePath))
                {
                    // Unlike RunAutoPipeForAllPLGs, this branch does not change MdiActiveDocument.
                    dwgToUse = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgFilePath, false);
                }
                else
                {
                    var exp = new PSDException(String.Format(Resources.PlantToolsResources.Msg_DwgFileNotFound, dwgFilePath), false);

                    throw exp;
                }
            }
            // This covers a null from either GetDocument or Open. The error names the drawing
            // file, not the object.
            if (dwgToUse == null)
            {
                var dwgName = this._prjMng.GetDrawingFileName(PidPrjMng.Project.GetDwgFile(dwgID));
                var exp = new DrawingClosedException(String.Format(Resources.PlantToolsResources.Msg_ObjectLocatedInClosedDwg, dwgName));

                throw exp;
            }
            return dwgToUse;
        }

        /// <summary>
        /// Deletes the not-placed objects that the active spec link reports as orphans and returns
        /// how many were passed for deletion. It returns 0 without an ACP database or when nothing
        /// is found. It throws PSDException when there is no spec link or the link is not an
        /// ISpecLink.
        /// </summary>
        internal int DeleteOrphanNPOs()
        {
            if (PidPrjMng?.ACPDatabase == null)
            {
                return 0;
            }
            List<PlantObjectId> orphanNPOIds;

            if (_prjMng.ConfigsMng.ActiveSpecConfigHandler?.BaseLink != null)
            {
                var specLink = _prjMng.ConfigsMng.ActiveSpecConfigHandler.BaseLink as ISpecLink;

                if (specLink != null)
                {
                    orphanNPOIds = specLink.CollectOrphanNPOs();
                }
                else
                {
                    throw new PSDException(Resources.PlantToolsResources.Msg_NoActiveSpecConfigurationInProject, false);
                }
            }
            else
            {
                throw new PSDException(Resources.PlantToolsResources.Msg_NoActiveSpecConfigurationInProject, false);
            }
            // A null result and an empty result are both treated as nothing to delete, so
            // DeleteNPOs is never called with an empty list.
            if (orphanNPOIds is null || orphanNPOIds.Count is 0)
            {
                return 0;
            }
            PidPrjMng.ACPDatabase.DeleteNPOs(orphanNPOIds, true);

            // The count is the size of the collected list, not a count read back from the
            // database.
            return orphanNPOIds.Count;
        }

        /// <summary>
        /// Shows the relationship-type editor. When there is no ACP database, the user is asked
        /// first whether to create one, and answering anything but Yes ends the method. Any
        /// creation failure is rethrown as PSDException, with the original exception kept as the
        /// inner one.
        /// </summary>
        internal void EditACPRelationshipTypes()
        {
            if (PidPrjMng.ACPDatabase == null)
            {
                var mainInstruction = Resources.PlantToolsResources.Msg_PID_ACPDatabaseCreation_RelTypes_MainInstruction;
                var content1L1 = Resources.PlantToolsResources.Msg_PID_ACPDatabaseCreation_RelTypes_Content0_Line0;
                var content1L2 = Resources.PlantToolsResources.Msg_PID_ACPDatabaseCreation_RelTypes_Content0_Line0;
                var content1 = String.Join(Environment.NewLine, new List<string>
                        {
                            content1L1,
                            content1L2
                        });
                // Message parts are joined with "|" before they go to GenericDialog. With a single
                // part, the result is content1 unchanged.
                var content = String.Join("|", new List<string>
                    {
                        content1
                    });
                if (GenericDialog.ShowYNQuestion(mainInstruction, content) != Forms.DialogResult.Yes)
                {
                    return;
                }
                try
                {
                    // The wait cursor is set back in finally, so it is reset even when creation
                    // throws.
                    Forms.Cursor.Current = Forms.Cursors.WaitCursor;
                    PidPrjMng.CreateACPDatabase();

                    if (PidPrjMng.ACPDatabase is not null)
                    {
                        // Hooking OnACPOperation right after creation, and flagging it in
                        // _acpOperationEventConnected, lets the class know that the handler is
                        // attached.
                        PidPrjMng.ACPDatabase.ACPOperation += OnACPOperation;
                        _acpOperationEventConnected = true;
                    }
                }
                catch (Exception e)
                {
                    throw new PSDException(String.Format(Resources.PlantToolsResources.Msg_PID_FailedToCreateACPDatabase, e.Message), e, false);
                }
                finally
                {
                    Forms.Cursor.Current = Forms.Cursors.Default;
                }
            }
            // Creation can finish without throwing and still leave no database, so the editor
            // opens only when one exists.
            if (PidPrjMng.ACPDatabase == null)
            {
                return;
            }
            // The hierarchy is refreshed before GetRootClassDefiniton is read, so the editor is
            // built from the refreshed class tree.
            PidPrjMng.Database.RefreshClassHierarchy();
            // The using block disposes the form once the modal dialog closes.
            using (var editor = new PlantCommonUI.RelationshipTypesForm(PidPrjMng.ACPDatabase.RelationshipTypes, PidPrjMng.Database.GetRootClassDefiniton(false), Resources.PlantToolsResources.ApplicationPSD_Name))
            {
                editor.ShowDialog();
            }
        }

        /// <summary>
        /// Switches the tree to another data source while keeping each source's own expand and
        /// selection state. Setting the current source again does nothing. For example, going from
        /// A to B and back to A saves A's state, then saves B's state, and then restores A's state.
        /// </summary>
        internal void SetModelDataSource(TreeDataModelSource treeDataModelSource)
        {
            if (_modelDataSource == treeDataModelSource)
            {
                return;
            }
            // The state is saved under the old source key before the swap. Refresh rebuilds the
            // nodes, and only then can the saved state of the new source be applied to them.
            StoreNodeExpandState(_modelDataSource);
            _modelDataSource = treeDataModelSource;
            Refresh();
            RestoreNodeExpandState(_modelDataSource);

        }
        /// <summary>
        /// Saves the view's expanded and selected node ids under the given source. The dictionary
        /// is created lazily, and a second save for the same source replaces the first.
        /// </summary>
        internal void StoreNodeExpandState(TreeDataModelSource treeDataModelSource)
        {
            if (_expandedRowIds == null)
            {
                _expandedRowIds = new Dictionary<TreeDataModelSource, List<List<string>>>();
            }
            _view.GetTreeExpandedAndSelectedNodes(out var expandeds, out var selected);
            // Index 0 holds the expanded ids and index 1 holds the selected ids.
            // RestoreNodeExpandState reads them in that same order.
            _expandedRowIds[treeDataModelSource] = new List<List<string>> { expandeds, selected };
        }
        /// <summary>
        /// Reapplies a saved state. It does nothing when no state was ever saved for that source,
        /// for example the first time a source is shown.
        /// </summary>
        internal void RestoreNodeExpandState(TreeDataModelSource treeDataModelSource)
        {
            if (_expandedRowIds == null)
            {
                return;
            }
            if (!_expandedRowIds.ContainsKey(treeDataModelSource))
            {
                return;
            }
            var data = _expandedRowIds[treeDataModelSource];
            _view.SetTreeExpandedAndSelectedNodes(data[0], data[1]);
        }

        /// <summary>
        /// Opens a P&amp;ID or 3D drawing in the requested mode. If the drawing is already open, it
        /// is activated, reopened in the other mode, or left alone after asking the user. Otherwise
        /// it is downloaded when needed and opened from disk. Open failures and missing files are
        /// shown to the user and logged, not thrown.
        /// </summary>
        internal void OpenDrawing(DrawingDataNode dwgDataNode, bool forReadOnly, bool ignoreDwgModeIfAlreadyOpened = false)
        {

            // 3D drawings need P3dDlm, and drawing types other than Pid and P3d are ignored by the
            // branch below.
            if (dwgDataNode.DwgType == DrawingDataNode.DrawingType.P3d && P3dDlm == null)
            {
                return;
            }
            var dwgPath = dwgDataNode.DwgFilePath;
            bool dwgIsOpened;

            if (dwgDataNode.DwgType == DrawingDataNode.DrawingType.Pid)
            {
                dwgIsOpened = PidDlm.IsDrawingOpened(dwgDataNode.DwgId);
            }
            else if (dwgDataNode.DwgType == DrawingDataNode.DrawingType.P3d)
            {
                dwgIsOpened = P3dDlm.IsDrawingOpened(dwgDataNode.DwgId);
            }
            else
            {
                return;
            }

            if (dwgIsOpened)
            {
                var db = dwgDataNode.DwgType == DrawingDataNode.DrawingType.P3d ? P3dDlm.GetDrawing(dwgDataNode.DwgId) :
                    PidDlm.GetDrawing(dwgDataNode.DwgId);
                var dwg = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.GetDocument(db);
                if (dwg == null)
                {
                    return;
                }
                // With ignoreDwgModeIfAlreadyOpened set, the open document is activated whatever
                // its current mode.
                if (ignoreDwgModeIfAlreadyOpened)
                {
                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = dwg;
                    return;
                }
                // The document is already in the requested mode, so activating it is enough.
                if (dwg.IsReadOnly == forReadOnly)
                {
                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = dwg;
                    return;
                }
                // The document is read-only but read-write is wanted. If another process locks the
                // file, the user can switch to the read-only copy, and No leaves everything as it
                // is. If the file is not locked, the read-only copy is discarded and the file is
                // reopened with the read-only flag false.
                if (dwg.IsReadOnly == true && forReadOnly == false)
                {
                    if (Autodesk.AutoCAD.ApplicationServices.Core.Application.IsFileLocked(dwgPath))
                    {
                        //  in this situation, we cannot open the file in read-write mode since it is locked by an external source
                        var mainInstruction = Resources.PlantToolsResources.Msg_DocLockedAndOpenedInReadOnlyMode_MainInstruction;
                        var content1L1 = Resources.PlantToolsResources.Msg_DocLockedAndOpenedInReadOnlyMode_Content0_Line0;
                        var content1L2 = Resources.PlantToolsResources.Msg_DocLockedAndOpenedInReadOnlyMode_Content0_Line1;
                        var content1 = String.Join(Environment.NewLine, new List<string>
                        {
                            content1L1,
                            content1L2
                        });
                        var content = String.Join("|", new List<string>
                    {
                        content1
                    });
                        if (GenericDialog.ShowYNQuestion(mainInstruction, content) == Forms.DialogResult.Yes)
                        {
                            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = dwg;
                            return;
                        }
                    }
                    else
                    {
                        dwg.CloseAndDiscard();
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgPath, false);
                        return;
                    }
                }
                else if (dwg.IsReadOnly == false && forReadOnly == true)
                {
                    var result = DrawingOpenModeForm.Show(Resources.PlantToolsResources.ApplicationPSD_Name);

                    if (result == DrawingOpenModeForm.Result.Switch)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = dwg;
                        return;
                    }
                    else if (result == DrawingOpenModeForm.Result.OpenReadonly)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = dwg;
                        // Saving before closing keeps any edits from the read-write session in the
                        // file that is reopened read-only.
                        dwg.CloseAndSave(dwg.Name);
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgPath, true);
                        return;
                    }
                }
            }
            else
            {
                // For collaboration drawings, the project item is looked up in the P&ID or piping
                // part by DwgId and downloaded. It is checked out only when write access is
                // wanted, and a failed check-out aborts the open.
                if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                {
                    PnPProjectDrawing file = null;

                    if (dwgDataNode.DwgType == DrawingDataNode.DrawingType.Pid)
                    {
                        file = _prjMng.PidProjectPartManager.Project.GetProjectItem(dwgDataNode.DwgId) as PnPProjectDrawing;
                    }
                    else if (dwgDataNode.DwgType == DrawingDataNode.DrawingType.P3d)
                    {
                        file = _prjMng.PipingProjectPartManager.Project.GetProjectItem(dwgDataNode.DwgId) as PnPProjectDrawing;
                    }
                    // A missing item, or an item that is not a PnPProjectDrawing, ends the method
                    // without opening anything.
                    if (file == null)
                    {
                        return;
                    }
                    var splash = new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(WaitFormDlg), true, true, false);
                    try
                    {
                        splash.ShowWaitForm();
                        splash.SetWaitFormLocation();
                        splash.SetWaitFormCaption(Resources.PlantToolsResources.PT_WaitForm_PleaseWait);
                        splash.SetWaitFormDescription(String.Format(Resources.PlantToolsResources.DownloadingProgress, file.Title));
                        CollaborationUtils.Download(file);
                        if (!forReadOnly)
                        {
                            splash.SetWaitFormDescription(Resources.PlantToolsResources.PlantCloud_Msg_CheckingOut);
                            if (!CollaborationUtils.CheckOutDrawing(file))
                            {
                                return;
                            }
                        }
                    }
                    finally
                    {
                        splash.CloseWaitForm();
                    }
                    // The resolved path of the downloaded file replaces the node's path for the
                    // existence check and for the open.
                    dwgPath = file.ResolvedFilePath;
                }
                if (System.IO.File.Exists(dwgPath))
                {
                    try
                    {
                        _view?.ClearDrawingViewer();
                        // If another process locks the file, a read-write request asks the user
                        // whether to open it read-only, and No opens nothing. A read-only request
                        // opens the file read-only directly. A file that is not locked opens in
                        // the requested mode.
                        if (Autodesk.AutoCAD.ApplicationServices.Core.Application.IsFileLocked(dwgPath))
                        {
                            if (!forReadOnly)
                            {
                                //  in this situation, we cannot open the file in read-write mode since it is locked by an external source
                                var mainInstruction = Resources.PlantToolsResources.Msg_ReadOnly_FileOpen_MainInstruction;
                                var content1L1 = Resources.PlantToolsResources.Msg_ReadOnly_FileOpen_Content0_Line0;
                                var content1L2 = Resources.PlantToolsResources.Msg_ReadOnly_FileOpen_Content0_Line1;
                                var content1 = String.Join(Environment.NewLine, new List<string>
                        {
                            content1L1,
                            content1L2
                        });
                                var content = String.Join("|", new List<string>
                    {
                        content1
                    });
                                if (GenericDialog.ShowYNQuestion(mainInstruction, content) == Forms.DialogResult.Yes)
                                {
                                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgPath, true);
                                }
                            }
                            else
                            {
                                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgPath, true);
                            }
                        }
                        else
                        {
                            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwgPath, forReadOnly);
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are shown as an error dialog with the path and the message,
                        // then logged, and are not rethrown to the caller.
                        var mainInstruction = Resources.PlantToolsResources.Msg_CouldNotOpenDwg_MainInstruction;
                        var content1L1 = String.Format(Resources.PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line0, dwgPath);
                        var content1L2 = String.Format(Resources.PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line1, e.Message);
                        var content1 = String.Join(Environment.NewLine, new List<string>
                        {
                            content1L1,
                            content1L2
                        });
                        var content = String.Join("|", new List<string>
                    {
                        content1
                    });
                        GenericDialog.ShowError(mainInstruction, content);
                        Log.Error(content);
                    }
                }
                else
                {
                    // A missing file is also shown and logged instead of thrown, with the same "|"
                    // separator used between the two message parts.
                    var mainInstruction = Resources.PlantToolsResources.Msg_DwgFileNotFound_MainInstruction;
                    var content1 = String.Format(Resources.PlantToolsResources.Msg_DwgFileNotFound_Content0, dwgPath);
                    var content2 = Resources.PlantToolsResources.Msg_DwgFileNotFound_Content1;
                    var content = String.Join("|", new List<string>
                    {
                        content1,
                        content2
                    });
                    GenericDialog.ShowError(mainInstruction, content);
                    Log.Error(content);
                }
            }
        }

        /// <summary>
        /// Delegates to the overload that takes the node's PlantObjectId.
        /// </summary>
        internal CatalogDataStatus GetInlineObjectCatalogStatus(InlineObjectDataNode dataNode)
        {
            // A null node gives CatalogDataStatus.Unknown instead of throwing.
            if (dataNode == null)
            {
                return CatalogDataStatus.Unknown;
            }
            return GetInlineObjectCatalogStatus(dataNode.PlantObjectId);
        }

        /// <summary>
        /// Picks the location lookup by node type. P&amp;ID pipe and inline types share
        /// GetPidObjectLocation, 3D line groups and parts share GetP3dObjectLocation with different
        /// P3dObjectType values, and equipment and nozzles use their own lookups. Only the location
        /// and the inconsistencies reach the caller. Other node types return ObjectLocation.None
        /// with inconsistencies left null.
        /// </summary>
        internal ObjectLocation GetObjectLocation(ObjectDataNode objDataNode, out List<InconsistencyData> inconsistencies)
        {
            inconsistencies = null;
            switch (objDataNode.NodeType)
            {
                case DataNodeType.PipeLineGroup:
                case DataNodeType.PipeLineSegment:
                case DataNodeType.InlineAsset:
                case DataNodeType.InlineInstrument:
                    return GetPidObjectLocation(objDataNode.PlantObjectId, out _, out inconsistencies);
                case DataNodeType.P3DPipeLineGroup:
                    PlantObjectId parentPlantObjId;
                    // The related id that this lookup outputs stays local, and only the location
                    // and the inconsistencies are passed back to the caller.
                    return GetP3dObjectLocation(objDataNode.PlantObjectId, P3dObjectType.P3DLineGroup, out parentPlantObjId, out inconsistencies);
                case DataNodeType.P3DPart:
                    return GetP3dObjectLocation(objDataNode.PlantObjectId, P3dObjectType.PipeRunComponent, out _, out inconsistencies);
                case DataNodeType.Equipment:
                    return GetEquipmentPidObjectLocation(objDataNode.PlantObjectId, out _, out inconsistencies);
                case DataNodeType.Nozzle:
                    return GetNozzlePidObjectLocation(objDataNode.PlantObjectId, out _, out inconsistencies);
                case DataNodeType.P3DEquipment:
                    PlantObjectId p3dNozzlePlantObjId;
                    return GetP3dEquipmentObjectLocation(objDataNode.PlantObjectId, out p3dNozzlePlantObjId, out inconsistencies);
                case DataNodeType.P3DNozzle:
                    PlantObjectId p3dEqpPlantObjId;
                    return GetP3dNozzleObjectLocation(objDataNode.PlantObjectId, out p3dEqpPlantObjId, out inconsistencies);
                default:
                    return ObjectLocation.None;
            }
        }
    }
}
