/*
 * Links P&ID objects to the 3D piping model when parts are placed from a spec.
 * HandleNewlyAddedObjectsAndNozzles empties two queues of newly added P&ID inline assets and
 * nozzles. It refreshes their sizes, spec and ports, then passes the remaining rows to
 * StartSpecFlow. PlacePart checks the chosen P&ID object, reads its spec, sizes and catalog row,
 * and starts a PartPlacer that it keeps in _currentPartPlacer. When that placer raises Completed,
 * OnPartPlacer_Completed may swap the part, checks which line it sits on, then links the part or
 * rolls it back; CleanupCurrentPartPlacer releases the placer after completion and also when
 * starting it fails.
 */
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;
using Autodesk.AutoCAD.Runtime;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System.Data;

using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;

using log4net;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        #region Methods
        /// <summary>
        /// Returns without touching either queue when both are empty, when the link is busy, when
        /// no drawing is active or while a command runs, so the queued row ids wait for a later
        /// call. Only rows that still have data links and are not deleted become spec flow items.
        /// Each queue is cleared only after its own loop, so an exception partway through leaves
        /// both queues filled.
        /// </summary>
        private void HandleNewlyAddedObjectsAndNozzles()
        {
            try
            {
                // Both queues must be null or empty to return here; one queue with items is enough
                // to go on.
                if (_newInlineAssetsObjects == null || _newInlineAssetsObjects.Count == 0)
                {
                    if (_nozzleObjects == null || _nozzleObjects.Count == 0)
                    {
                        return;
                    }
                }

                if (IsBusy)
                {
                    return;
                }
                var doc = AcadApp.DocumentManager.MdiActiveDocument;
                if (doc == null)
                {
                    return;
                }
                if (IsCommandInProgress())
                {
                    return;
                }
                var objectList = new List<SpecFlowObjectData>();
                if (_newInlineAssetsObjects != null && _newInlineAssetsObjects.Count > 0)
                {
                    #region Update Size2, Size3 and Spec
                    // This first pass fixes Size2, Size3, spec and port properties on the drawing
                    // objects before the second pass builds any spec flow item from them.
                    foreach (var owner in _newInlineAssetsObjects)
                    {
                        ObjectId ownerObjId = ObjectId.Null;
                        if (PidDataLinksMng.HasLinks(owner))
                        {
                            ownerObjId = PidDataLinksMng.RowIdToObjectId(owner);
                            UpdateSize2AndSize3AndSpec(doc, ownerObjId, true, true);
                            UpdatePortProperties(doc, ownerObjId);
                        }
                    }
                    #endregion

                    #region Handle newly added objects
                    foreach (var rowIdPid in _newInlineAssetsObjects)
                    {
                        SpecFlowObjectData p = null;
                        var tmpPlantObjId = PlantObjectId.Null;

                        if (PidDataLinksMng.HasLinks(rowIdPid))
                        {
                            tmpPlantObjId = new PlantObjectId(rowIdPid, PlantObjectType.Placed);
                            // Rows whose placed object is reported deleted are skipped, but the
                            // Clear below still drops them from the queue.
                            if (PidProjectPartMng.IsDeleted(tmpPlantObjId))
                            {
                                continue;
                            }
                            // Inline assets pass true for all three flags, while nozzles below
                            // pass false as the second flag.
                            p = new SpecFlowObjectData(tmpPlantObjId, true, true, true);
                            objectList.Add(p);
                        }
                    }
                    _newInlineAssetsObjects.Clear();
                    #endregion
                }

                #region Handle and process nozzles
                if (_nozzleObjects != null && _nozzleObjects.Count > 0)
                {
                    foreach (var rowId in _nozzleObjects)
                    {
                        var hasLinks = PidDataLinksMng.HasLinks(rowId);
                        var tmpPlantObjId = PlantObjectId.Null;
                        SpecFlowObjectData p;

                        if (hasLinks)
                        {
                            tmpPlantObjId = new PlantObjectId(rowId, PlantObjectType.Placed);
                            if (PidProjectPartMng.IsDeleted(tmpPlantObjId))
                            {
                                continue;
                            }
                            p = new SpecFlowObjectData(tmpPlantObjId, true, false, true);
                            objectList.Add(p);
                        }
                    }
                    _nozzleObjects.Clear();
                }
                #endregion

                if (objectList.Count > 0)
                {
                    // StartSpecFlow runs once for the combined batch, with inline assets ahead of
                    // nozzles; nothing starts when every row was unlinked or deleted.
                    StartSpecFlow(doc, objectList, false);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and echoed on the command line; none reaches the caller.
                Log.Error(ex.Message, ex);
                EditorHelper.WriteMessage("\n[HandleNewlyAddedObjects] " + ex.Message);
            }
        }

        /// <summary>
        /// Will be true if Ctrl button pressed during select Part
        /// </summary>
        public bool IsCtrlActivation { get; set; }
        /// <summary>
        /// Each failed precondition throws PSDException: an object that is not placed, a drawing
        /// outside the 3D piping project, no piping data links, no configured P&amp;ID property, or
        /// an autopipe flange. Catalog problems throw a plain Exception. The outcome of the
        /// placement itself is handled later in OnPartPlacer_Completed through the Completed event.
        /// </summary>
        public void PlacePart(PlantObjectId plantObjId, bool isCtrlActivation = false, bool isFlipped = false)
        {
            Database dbWithOpenDrawings = null;
            bool disposeDb = false;
            try
            {
                // The flag is stored before any check, so it holds this call's value even when the
                // method returns early or throws.
                IsCtrlActivation = isCtrlActivation;
                var doc = AcadApp.DocumentManager.MdiActiveDocument;
                // A missing active drawing returns silently instead of throwing.
                if (doc == null) { return; }

                if (plantObjId.IsNotPlaced)
                {
                    throw new PSDException(PlantToolsResources.Msg_NPOObjectsCannotBeInserted);
                }

                var isp3dDoc = ProjectManager.DoesDocumentBelongToPipingProjectPart(doc);
                if (!isp3dDoc)
                {
                    throw new PSDException(PlantToolsResources.Msg_DrawingNotpartof3D);
                }

                var pidDataLinkMng = PidDataLinksMng;

                var p3dDataLinkMng = PipingDataLinksMng;
                if (p3dDataLinkMng == null)
                {
                    throw new PSDException(PlantToolsResources.Msg_PipingNotAvailable);
                }

                if (string.IsNullOrEmpty(_specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
                {
                    throw new PSDException(PlantToolsResources.Msg_3DpropForPnPID_notDefined);
                }


                Document pidDoc = null;
                // Whether the P&ID drawing is opened depends on Ctrl activation. With Ctrl, pidDoc
                // feeds the autopipe flange check; otherwise the check uses the row id alone.
                dbWithOpenDrawings = OpenPidDrawingIfNeeded(PidProjectPartMng, plantObjId, out pidDoc, doc, IsCtrlActivation);
                if (IsCtrlActivation ? IsAutopipeFlange(pidDoc, (int)plantObjId.RowId) : IsAutopipeFlange((int)plantObjId.RowId))
                {
                    throw new PSDException(PlantToolsResources.Msg_AutoPipeFlangeCannotBeInserted);
                }

                bool specNameWasRead;
                // An empty spec name is an error only when it was actually read; if it could not
                // be read, placement goes on with whatever GetSpecName returned.
                var specName = GetSpecName(plantObjId, out specNameWasRead);
                if (specNameWasRead && String.IsNullOrEmpty(specName))
                {
                    throw new PSDException(PlantToolsResources.Msg_SpecEmpty);
                }

                var size = PidProjectPartMng.GetObjectPropertyAsString(plantObjId, "Size");

                string size2 = null;
                // Size2 is optional: any failure to read it leaves size2 null, and placement goes
                // on.
                try
                {
                    size2 = PidProjectPartMng.GetObjectPropertyAsString(plantObjId, "Size2");
                }
                catch (Exception) { }

                var size1 = size;
                if (!String.IsNullOrEmpty(size) && FormatUtils.IsInchValue(size, out var n1))
                {
                    size = n1.ToString();
                }

                var size2Original = size2;
                if (!String.IsNullOrEmpty(size2) && FormatUtils.IsInchValue(size2, out var n2))
                {
                    size2 = n2.ToString();
                }

                string className = null;
                string textPF = null;
                string sizeRecordIdPart = null;
                bool hasMultipleCatalogData = false;
                DataView dv = null;
                try
                {
                    int rowIndex;
                    try
                    {
                        // A failure while building catalog data is only logged. dv then stays
                        // null, and the status check below reports that no catalog data is
                        // assigned.
                        dv = GenerateCatalogData(plantObjId, out hasMultipleCatalogData);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[GetObjectCatalogStatus]", ex);
                    }
                    // A status other than assigned, a null view or a row index of -1 each stops
                    // placement. Otherwise rowIndex picks the row from which PartFamilyId,
                    // PartPnPClassName and SizeRecordId are read.
                    if (GetObjectCatalogStatus(dv, plantObjId, out rowIndex) != CatalogDataStatus.CatalogDataAssigned || dv == null || rowIndex == -1)
                    {
                        throw new Exception(PlantToolsResources.Msg_Obj_NoCatalogDataAssigned);
                    }
                    textPF = dv[rowIndex]["PartFamilyId"]?.ToString();
                    if (String.IsNullOrEmpty(textPF))
                    {
                        throw new Exception(PlantToolsResources.Msg_PartFamilyIDField_ValueUnavailable);
                    }
                    className = dv[rowIndex]["PartPnPClassName"]?.ToString();
                    if (String.IsNullOrEmpty(className))
                    {
                        throw new Exception(PlantToolsResources.Msg_CouldntDeduceClassName);
                    }
                    // A missing SizeRecordId column and an empty value give the same message.
                    if (!dv.Table.Columns.Contains("SizeRecordId"))
                    {
                        throw new Exception(PlantToolsResources.Msg_SizeRecordId_ValueUnavailable);
                    }
                    sizeRecordIdPart = dv[rowIndex]["SizeRecordId"]?.ToString();
                    if (String.IsNullOrEmpty(sizeRecordIdPart))
                    {
                        throw new Exception(PlantToolsResources.Msg_SizeRecordId_ValueUnavailable);
                    }
                }
                finally
                {
                    // The view is disposed whether the catalog checks pass or throw; the three
                    // strings already read from it stay in use below.
                    if (dv != null)
                    {
                        try
                        {
                            dv.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("[PlacePart] - caught ex", ex);
                        }
                    }
                }

                try
                {
                    // The placer is kept in _currentPartPlacer so that the Completed handler and
                    // CleanupCurrentPartPlacer can reach it.
                    _currentPartPlacer = new PartPlacer(doc, p3dDataLinkMng, plantObjId, className,
                        size1, size2Original, specName, textPF, sizeRecordIdPart,
                        true, isFlipped);

                    // The handler is attached before Insert, so a completion raised during Insert
                    // is still received.
                    _currentPartPlacer.Completed += this.OnPartPlacer_Completed;

                    _currentPartPlacer.Insert();
                }
                catch (Exception e)
                {
                    Log.Error("[PlacePart] - error", e);
                    // If starting fails, the placer is disposed, detached and cleared, and the
                    // error is rethrown to the caller.
                    CleanupCurrentPartPlacer();
                    throw;
                }
            }
            finally
            {
                if (disposeDb)
                {
                    dbWithOpenDrawings.Dispose();
                    dbWithOpenDrawings = null;
                }
            }
        }

        /// <summary>
        /// Does nothing when no placer is set. If Dispose throws, the error is only logged, and the
        /// handler stays attached with the field still set.
        /// </summary>
        private void CleanupCurrentPartPlacer()
        {
            try
            {
                if (_currentPartPlacer != null)
                {
                    _currentPartPlacer.Dispose();
                    _currentPartPlacer.Completed -= this.OnPartPlacer_Completed;
                    _currentPartPlacer = null;
                }
            }
            catch (Exception e)
            {
                Log.Error("[CleanupCurrentPartPlacer] - caught error", e);
            }
        }

        /// <summary>
        /// Runs when the placer reports its result. Only a Success status continues, but the
        /// finally still releases the placer for every status. InsertedBaseObjects[0] is used as
        /// the row id of the placed 3D part.
        /// </summary>
        private void OnPartPlacer_Completed(object sender, PlacingCompletedEventArgs e)
        {
            var partPlacer = (PartPlacer)sender;
            bool rollbackCompletely = false;
            try
            {
                if (e.Status != PlacingStatus.Success)
                { return; }

                // The row id may change here when the part is replaced by one matching the P&ID
                // object's size record.
                int p3dRowId = CheckPlacedPart(partPlacer.PnIdObjId, e.InsertedBaseObjects[0], partPlacer);

                bool isValidInsert = true;
                Dictionary<PlantObjectId, PlantObjectId> connectorsAtLine;
                // The return value asks for a full rollback, while isValidInsert says whether the
                // part lies on the P&ID object's line. A part that fails the check but is not
                // rolled back stays in the drawing without links.
                rollbackCompletely = IsValidInsert(partPlacer.PnIdObjId, p3dRowId, partPlacer, ref isValidInsert, out connectorsAtLine);

                if (isValidInsert)
                {
                    ConnectPIDAndP3DObjects(partPlacer.PnIdObjId, p3dRowId);
                    TransferPropertiesFromPIDToP3D(partPlacer.PnIdObjId, p3dRowId);
                    ProcessPlacedPart(partPlacer.Document, partPlacer.PnIdObjId, p3dRowId);
                    LinkOtherAdditionalObjects3d2d(partPlacer.Document, partPlacer.PnIdObjId, e.InsertedOtherAdditions, PlantObjectId.Null, null);
                    LinkAdditionalObjects3d2d_ConnectorsAtLine(connectorsAtLine);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnPartPlacer_Completed] - caught ex", ex);
                GenericDialog.ShowError(950, FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText, "[OnPartPlacer_Completed] - " + ex.Message, ex);
            }
            finally
            {
                // The rollback sits in finally, so it also happens when a linking step throws
                // after the user chose it. UNDO 1 is only queued through SendStringToExecute and
                // runs after this handler returns.
                if (rollbackCompletely)
                {
                    partPlacer.Document.SendStringToExecute("._UNDO 1 ", true, false, true);
                }
                // Cleanup runs after the undo is queued, for success, failure and non-success
                // statuses alike.
                CleanupCurrentPartPlacer();
            }
        }

        /// <summary>
        /// Compares the size record GUID stored on the P&amp;ID object with the SizeRecordId of the
        /// placed 3D part. If they differ, a P3dPartReplacer swaps the part inside a transaction
        /// using the P&amp;ID record, and the new part's row id is returned. With no active
        /// drawing, invalid ids or matching GUIDs, the input row id comes back unchanged. A drawing
        /// outside the 3D project, or a value that is not a GUID, is logged and rethrown.
        /// </summary>
        private int CheckPlacedPart(PlantObjectId pidObjId, int p3dRowId, PartPlacer partPlacer)
        {
            int newRowId = p3dRowId;
            try
            {
                var doc = AcadApp.DocumentManager.MdiActiveDocument;
                if (doc == null)
                {
                    Log.Warn("No active drawing.");
                    return p3dRowId;
                }

                var isDocOfP3d = ProjectManager.DoesDocumentBelongToPipingProjectPart(doc);
                if (!isDocOfP3d)
                {
                    throw new PSDException(PlantToolsResources.Msg_DrawingNotpartof3D);
                }

                var p3dPlantObjId = new PlantObjectId(p3dRowId, PlantObjectType.Placed);

                if (!pidObjId.IsValid || !p3dPlantObjId.IsValid)
                {
                    return newRowId;
                }

                var prtGuid = PidProjectPartMng.GetObjectPropertyAsString(pidObjId, SizeRecordIdClassProperty);
                // Both sides are parsed to Guid before comparing, so letter case and brace format
                // do not matter; a missing or malformed value throws. The replacer still receives
                // the unparsed prtGuid string.
                var p3dGuidPrt = new Guid(PidProjectPartMng.GetObjectPropertyAsString(pidObjId, SizeRecordIdClassProperty));
                var p3dGuid = new Guid(PipingProjectPartMng.GetObjectPropertyAsString(p3dPlantObjId, "SizeRecordId"));
                var msg = p3dGuid.ToString();
                var isSameGuid = p3dGuidPrt.Equals(p3dGuid);
                bool isPipeRunComponent = PipingProjectPartMng.IsPipeRunComponent(p3dPlantObjId);

                if (!isSameGuid)
                {
                    using (var tr = doc.TransactionManager.StartTransaction())
                    {
                        var objId = PipingDataLinksMng.RowIdToObjectId(p3dRowId);
                        var pipingClassHead = PipingProjectPartMng.PnPDatabase.GetRow(p3dRowId).ClassName;
                        var replacer = new P3dPartReplacer(doc, _prjMng, this, objId, prtGuid, pidObjId, pipingClassHead, partPlacer.WorkNominalDiameter);
                        replacer.Replace(out objId);
                        // If Replace yields a null object id, the original row id is kept.
                        if (!objId.IsNull)
                        {
                            newRowId = PipingDataLinksMng.ObjectIdToRowId(objId);
                        }
                        tr.Commit();
                    }
                }

                return newRowId;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a user prompt to the line check. The dialog with id 1269 appears only when the
        /// check fails. The method returns true (full rollback) only when the dialog returns 1,
        /// which is also the number passed as the default task button. A valid insert always
        /// returns false, and connectorsAtLine comes straight from the inner check.
        /// </summary>
        private bool IsValidInsert(PlantObjectId pidObjId, int p3dRowId, PartPlacer partPlacer, ref bool isValidInsert, out Dictionary<PlantObjectId, PlantObjectId> connectorsAtLine)
        {
            connectorsAtLine = null;
            isValidInsert = false;
            bool rollbackCompletely = false;
            isValidInsert = IsValidInsert(
                (int)pidObjId.RowId,
                p3dRowId, out connectorsAtLine);
            if (!isValidInsert)
            {
                var taskBoxMainInstruction = FenroNor.PlantToolResources.Resources.PlantToolsResources.InsertOnWrongLineDlg_Instruction;
                var taskBoxContent = FenroNor.PlantToolResources.Resources.PlantToolsResources.InsertOnWrongLineDlg_Content;
                var taskBoxExpandInfo = FenroNor.PlantToolResources.Resources.PlantToolsResources.InsertOnWrongLineDlg_ExpandInfo;
                var taskBoxButtonTask0 = FenroNor.PlantToolResources.Resources.PlantToolsResources.InsertOnWrongLineDlg_Task0;
                var taskBoxButtonTask1 = FenroNor.PlantToolResources.Resources.PlantToolsResources.InsertOnWrongLineDlg_Task1;
                // The two task button captions are joined with '|' into the single string the
                // dialog takes.
                var taskBoxButtons = String.Join("|", new List<string> { taskBoxButtonTask0, taskBoxButtonTask1 });
                var mainIcon = GenericDialogIcons.Warning;
                var taskBoxButtonCancel = 1;
                var taskBoxExpandInfoExpanded = false;
                rollbackCompletely = GenericDialog.ShowTaskBox(
                    dialogId: 1269,
                    width: 0,
                    owner: null,
                    title: null,
                    mainInstruction: taskBoxMainInstruction,
                    content: taskBoxContent,
                    mainIcon: mainIcon,
                    expandedInfo: taskBoxExpandInfo,
                    footerText: null,
                    footerIcon: GenericDialogIcons.Information,
                    expandedInfoExpanded: taskBoxExpandInfoExpanded,
                    taskButtons: taskBoxButtons,
                    defaultTaskButton: taskBoxButtonCancel,
                    allowCancel: true,
                    skipReminderFlags: SkipReminderFlagDefinition.SkipReminderFlag.None) == 1;
            }

            return rollbackCompletely;
        }

        /// <summary>
        /// Decides whether the placed 3D fitting sits on the same line as its P&amp;ID object. It
        /// resolves the P&amp;ID object's line, plus a second line for reducers and segment
        /// breakers, to row GUIDs. It then reads the P&amp;ID line property of the 3D pipes at the
        /// fitting's first and second connections and looks for a match. A row id of -1 or an
        /// unresolved P&amp;ID line gives false with connectorsAtLine null.
        /// </summary>
        private bool IsValidInsert(int objectRowIdPid, int objectRowIdP3d, out Dictionary<PlantObjectId, PlantObjectId> connectorsAtLine)
        {
            connectorsAtLine = null;
            bool isValidInsert = false;
            string relatedLineIdPid = null;
            string reducerLineIdPid = null;
            bool isReducerOrBreaker = false;
            if (objectRowIdPid != -1)
            {
                var pidProjectPartMng = _prjMng.PidProjectPartManager;
                if (pidProjectPartMng != null)
                {
                    // A result of -1 means no line and leaves relatedLineIdPid null, which makes
                    // the whole check below return false.
                    var lineRowIdPid = pidProjectPartMng.GetInlineObjectPLS(objectRowIdPid);
                    var secondaryLineRowIdPid = -1;
                    // Only reducers and segment breakers have a second line looked up.
                    isReducerOrBreaker = pidProjectPartMng.IsReducer(objectRowIdPid) || pidProjectPartMng.IsSegmentBreaker(objectRowIdPid);
                    if (isReducerOrBreaker)
                    {
                        secondaryLineRowIdPid = pidProjectPartMng.GetInlineObjectPLS2(objectRowIdPid);
                    }
                    if (lineRowIdPid != -1)
                    {
                        var plantObjIdLine = GetNewPlantObjectId(lineRowIdPid, PlantObjectType.Placed);
                        if (plantObjIdLine.IsValid)
                        {
                            relatedLineIdPid = plantObjIdLine.RowGuid;
                        }
                    }
                    if (isReducerOrBreaker && secondaryLineRowIdPid != -1)
                    {
                        var plantObjIdReducerLine = GetNewPlantObjectId(secondaryLineRowIdPid, PlantObjectType.Placed);
                        if (plantObjIdReducerLine.IsValid)
                        {
                            reducerLineIdPid = plantObjIdReducerLine.RowGuid;
                        }
                    }
                }
            }

            bool hasValidLine1 = false;
            bool hasValidLine2 = false;
            string p3dLine1Guid = null;
            string p3dLine2Guid = null;
            if (objectRowIdPid != -1 && !string.IsNullOrWhiteSpace(relatedLineIdPid))
            {
                var pipingProjectPartMng = _prjMng.PipingProjectPartManager;
                // Collects up to three pipes connected to the fitting, each with row id, NPS and
                // object id; this method reads the first two. hasValidLine1 from this call also
                // feeds the final result directly.
                GetP3dConnectPipesToSingleBranchFitting(objectRowIdP3d, PipingDataLinksMng.GetPnPDatabase(),
                    out hasValidLine1, out int p3dLine1_RowId, out var p3dLine1_NPS,
                    out var p3dLine1_OID,
                    out int p3dLine2_RowId, out var p3dLine2_NPS, out var p3dLine2_OID,
                    out int p3dLine3_RowId, out var p3dLine3_NPS, out var p3dLine3_OID,
                    true);

                // When nothing is connected at the first connection (-1), the P&ID line GUID is
                // used as its value. For example, a fitting placed at a free pipe end gets
                // p3dLine1Guid = relatedLineIdPid and passes the check below.
                if (p3dLine1_RowId != -1)
                {
                    var plantObjId = GetNewP3dPlantObjectId(p3dLine1_RowId, PlantObjectType.Placed);
                    if (plantObjId.IsValid)
                    {
                        // The property name comes from CheckP3dPidPnPidProperty. An empty name
                        // leaves p3dLine1Guid null, so this connection cannot match.
                        var pidPropNameOfPnP3d = CheckP3dPidPnPidProperty(p3dLine1_RowId);
                        if (!String.IsNullOrWhiteSpace(pidPropNameOfPnP3d))
                        {
                            p3dLine1Guid = pipingProjectPartMng.GetObjectPropertyAsString(plantObjId, pidPropNameOfPnP3d);
                        }
                    }
                }
                else
                {
                    p3dLine1Guid = relatedLineIdPid;
                }

                if (!String.IsNullOrWhiteSpace(p3dLine1Guid) && p3dLine1Guid.Equals(relatedLineIdPid))
                {
                    isValidInsert = true;
                }
                // The second connection is checked only when the first did not match, and a row id
                // of -1 skips it. Unlike the first connection, an invalid object id here takes the
                // P&ID second line GUID as its value.
                if (!isValidInsert && p3dLine2_RowId != -1)
                {
                    var plantObjId = GetNewP3dPlantObjectId(p3dLine2_RowId, PlantObjectType.Placed);
                    if (plantObjId.IsValid)
                    {
                        var pidPropNameOfPnP3d = CheckP3dPidPnPidProperty(p3dLine2_RowId);
                        if (!String.IsNullOrWhiteSpace(pidPropNameOfPnP3d))
                        {
                            p3dLine2Guid = pipingProjectPartMng.GetObjectPropertyAsString(plantObjId, pidPropNameOfPnP3d);
                        }
                    }
                    else
                    {
                        p3dLine2Guid = reducerLineIdPid;
                    }

                    if (!String.IsNullOrWhiteSpace(p3dLine2Guid) && p3dLine2Guid.Equals(relatedLineIdPid))
                    {
                        isValidInsert = true;
                    }
                }
                // Reducers and breakers can also match their second P&ID line on either
                // connection. Example: main line A, second line B, and a 3D pipe at connection 1
                // carrying B. Both checks against A fail, and this branch accepts the match with
                // B.
                if (isReducerOrBreaker && !isValidInsert)
                {
                    if (!String.IsNullOrWhiteSpace(p3dLine1Guid) && p3dLine1Guid.Equals(reducerLineIdPid))
                    {
                        isValidInsert = true;
                    }
                    if (!isValidInsert)
                    {
                        if (!String.IsNullOrWhiteSpace(p3dLine2Guid) && p3dLine2Guid.Equals(reducerLineIdPid))
                        {
                            isValidInsert = true;
                        }
                    }
                }
                // Reducer and breaker connectors are collected whether or not the line check
                // passed.
                if (isReducerOrBreaker)
                {
                    connectorsAtLine = Get2dReducerConnectorLines(objectRowIdPid, objectRowIdP3d);
                }
            }

            // The non-short-circuit | also accepts the insert when the pipe search reported
            // hasValidLine1, even if no GUID matched.
            return isValidInsert | hasValidLine1;
        }


        #endregion

    }
}
