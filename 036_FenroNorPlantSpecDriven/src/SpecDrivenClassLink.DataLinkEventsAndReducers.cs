/*
 * Reacts to data changes in the P&ID and 3D project databases by queuing the affected rows for
 * deferred spec-driven processing. It also holds helpers that match reducers and single-branch
 * fittings between the 3D model and the 2D drawing. The column-change and property-change handlers
 * share a chain of early-exit guards: disposed, undoing, busy, suspended, and properties currently
 * being set by this class. Rows that pass are recorded in _modifiedPObjects or _modifiedNPObjects,
 * and HandleModifiedPObjects or HandleModifiedNPObjects is posted through InvokeHelper, because a
 * command cannot run inside an event notification. The data-link handler deletes not-placed
 * objects related to a removed asset link, and caches line, asset, nozzle and segment-break rows
 * for HandleCachedEvents and HandleCachedDlmEvents. The reducer and fitting helpers walk 3D part
 * connections to the pipes on each port, then compare their P&ID links with the lines connected to
 * candidate 2D objects.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// This class holds all links between P&ampID and P&ampID and between P&ampID and P3d objects
    /// </summary>
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        #region Event Callbacks, relevant handlers

        /// <summary>
        /// Handles a column change on a row: after the guards, only class-linked, spec or
        /// port-filter columns are recorded, one ChangedObject per row accumulating column names,
        /// and processing is posted for later.
        /// </summary>
        private void OnTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // Don't process if the objects are being disposed!
                if (IsDisposed)
                {
                    return;
                }

                // Don't listen to any events during undo operations or if they are suspended!
                if (PidDataLinksMng.IsUndoing)
                {
                    return;
                }

                // While IsBusy is set, changes are dropped rather than queued, so they are not
                // processed later either.
                if (IsBusy)
                {
                    return;
                }

                // When spec-driven processing is suspended in the project manager, the change is
                // discarded, not deferred.
                if (_prjMng.IsPSDSuspended())
                {
                    return;
                }

                // Don't listen to changes when explicit properties are being set to the object.
                if (_currentlySettingObjectProperties.IsValid && _currentlySettingObjectProperties.IsPlaced && _currentlySettingObjectProperties.RowId == e.Row.RowId)
                {
                    // The guard matches only when the object being set is placed and has the same
                    // row id, so the class's own property writes are not queued back as changes.
                    return;
                }

                // The active document is needed only for the autopipe flange test; with no active
                // document the change is ignored.
                var doc = AcadApp.DocumentManager.MdiActiveDocument;

                if (doc == null)
                {
                    return;
                }

                // Rows already tracked as new inline assets or as nozzles are skipped by this
                // handler.
                if (_newInlineAssetsObjects.Contains(e.Row.RowId) || _nozzleObjects.Contains(e.Row.RowId))
                {
                    return;
                }

                // A change to any column that is not class-linked, not a spec column and not a
                // port-filter column returns here.
                if (!IsClassColumnLinked(e.Column.Name) && !IsSpecColumn(e.Column.Name) && !IsPortFilterColumn(e.Column.Name))
                {
                    return;
                }

                if (IsAutopipeFlange(doc, e.Row.RowId))
                {
                    return;
                }

                // If IsOwnerLineAlreadyCached reports the row, the change is not recorded
                // separately.
                if (IsOwnerLineAlreadyCached(e.Row.RowId))
                {
                    return;
                }

                // A first change creates the entry with its column name, and later changes to the
                // same row before processing add names to it; edits to Spec and then Size on row
                // 42 give one entry carrying both names.
                var modifiedObject = GetCachedModifiedObject(e.Row.RowId);

                if (modifiedObject == null)
                {
                    _modifiedPObjects.Add(new ChangedObject(e.Row.RowId, e.Column.Name));
                }
                else
                {
                    modifiedObject.AddProperty(e.Column.Name);
                }

                // Cannot run a command from an event notification
                if (!IsCommandInProgress())
                {
                    // HandleModifiedPObjects is posted through InvokeHelper instead of being
                    // called directly. While a command is in progress nothing is posted, and the
                    // entry stays in _modifiedPObjects.
                    InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(HandleModifiedPObjects));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure here does not propagate into
                // the table's change notification.
                Log.Error("[OnTable_ColumnChanged]", ex);
            }
        }

        /// <summary>
        /// Uses the same guard chain as OnTable_ColumnChanged but for port columns: only
        /// port-filter columns pass, and a Size2 change on the Reducers table is accepted only when
        /// Size2 is strictly smaller than Size.
        /// </summary>
        private void OnPortColumnsTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // Don't process if the objects are being disposed!
                if (IsDisposed)
                {
                    return;
                }

                // Don't listen to any events during undo operations or if they are suspended!
                if (PidDataLinksMng.IsUndoing)
                {
                    return;
                }

                if (IsBusy)
                {
                    return;
                }


                if (_prjMng.IsPSDSuspended())
                {
                    return;
                }
                // Don't listen to changes when explicit properties are being set to the object.
                if (_currentlySettingObjectProperties.IsValid && _currentlySettingObjectProperties.IsPlaced && _currentlySettingObjectProperties.RowId == e.Row.RowId)
                {
                    return;
                }

                var doc = AcadApp.DocumentManager.MdiActiveDocument;

                if (doc == null)
                {
                    return;
                }

                if (_newInlineAssetsObjects.Contains(e.Row.RowId) || _nozzleObjects.Contains(e.Row.RowId))
                {
                    return;
                }

                // Unlike the row-table handler, class-linked and spec columns are not considered
                // here.
                if (!IsPortFilterColumn(e.Column.Name))
                {
                    return;
                }

                if (IsAutopipeFlange(doc, e.Row.RowId))
                {
                    return;
                }

                if (IsOwnerLineAlreadyCached(e.Row.RowId))
                {
                    return;
                }

                PnPTable table = (PnPTable)sender;

                // canHandle starts false, so a Reducers Size2 change is queued only when the size
                // comparison succeeds; every other table and column combination sets it true.
                bool canHandle = false;
                PnPRow row = e.Row;
                // Table and column names are compared case-insensitively by upper-casing both
                // sides.
                if (table.Name.ToUpper().Equals("Reducers".ToUpper()) &&
                        e.Column.Name.ToUpper().Equals("Size2".ToUpper()))
                {
                    // Both Size and Size2 must exist on the row's table before either value is
                    // read.
                    if (row.Table.AllColumns.Contains("Size") && row.Table.AllColumns.Contains("Size2"))
                    {
                        var value1 = row["Size"];
                        var value2 = row["Size2"];
                        // A null, empty or whitespace value skips the comparison and leaves
                        // canHandle false.
                        if (value1 != null && !string.IsNullOrWhiteSpace(value1.ToString()) && value2 != null && !string.IsNullOrWhiteSpace(value2.ToString()))
                        {
                            try
                            {
                                var val1 = Convert.ToDouble(value1);
                                var val2 = Convert.ToDouble(value2);
                                if (val2 < val1)
                                {
                                    canHandle = true;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                else
                {
                    // Port-filter changes on any other table, or to any other column, are accepted
                    // without a value check.
                    canHandle = true;
                }

                if (canHandle)
                {
                    // Grouping works as in the row handler: one ChangedObject per row id, with
                    // column names added on later changes.
                    ChangedObject modifiedObject = GetCachedModifiedObject(e.Row.RowId);
                    if (modifiedObject == null)
                    {
                        _modifiedPObjects.Add(new ChangedObject(e.Row.RowId, e.Column.Name));
                    }
                    else
                    {
                        modifiedObject.AddProperty(e.Column.Name);
                    }

                    // Cannot run a command from an event notification
                    if (!IsCommandInProgress())
                    {
                        // Deferred through InvokeHelper for the same reason as the row handler;
                        // during a command the entry stays queued.
                        InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(HandleModifiedPObjects));
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed so the port table's notification is not interrupted.
                Log.Error("[OnPortColumnsTable_ColumnChanged]", ex);
            }
        }

        /// <summary>
        /// Handles ACP property-change operations, recording each object at most once in
        /// _modifiedNPObjects when at least one changed property is class-linked and is not Size.
        /// </summary>
        private void OnAcpDb_ACPOperation(object sender, ACPOperationEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // Don't listen to any events during undo operations or if they are suspended!
            if (PidDataLinksMng.IsUndoing)
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }


            if (_prjMng.IsPSDSuspended())
            {
                return;
            }

            // Only ObjectPropertiesChanged operations are handled; every other operation type
            // returns here.
            if (e.OperationType != ACPOperationType.ObjectPropertiesChanged)
            {
                return;
            }

            // Without a property list there is nothing to test against the class-linked columns.
            if (e.Properties == null)
            {
                return;
            }

            // Don't listen to changes when explicit properties are being set to the object.
            if (_currentlySettingObjectProperties.IsValid && _currentlySettingObjectProperties.IsNotPlaced && _currentlySettingObjectProperties == e.PlantObjectId)
            {
                return;
            }

            // Objects with no valid class name under the link configuration are skipped before
            // anything is recorded.
            var className = _specDrivenLinkConfig.GetValidClassName(PidDataLinksMng, e.PlantObjectId);
            // tools only deal with objects having a class
            if (string.IsNullOrWhiteSpace(className))
            {
                return;
            }

            try
            {
                // The Contains check keeps _modifiedNPObjects free of duplicates, and Size is
                // excluded even when it is class-linked. Properties {Size, Spec} with Spec linked
                // queue the object; {Size} alone does not.
                if (!_modifiedNPObjects.Contains(e.PlantObjectId))
                {
                    foreach (var property in e.Properties)
                    {
                        if (IsClassColumnLinked(property) && !property.Equals("Size"))
                        {
                            _modifiedNPObjects.Add(e.PlantObjectId);
                            // enough just once, not multiple times, for this particular object
                            break;
                        }
                    }
                }

                // The post happens whenever no command is running, even if no property qualified
                // and the list is unchanged.
                if (!IsCommandInProgress())
                {
                    InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(HandleModifiedNPObjects));
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnAcpDb_ACPOperation]", ex);
            }
        }

        /// <summary>
        /// Clears the module-wide propagation flag before handling completion, so code run by
        /// HandleStoredAttributeFlowCompleted sees propagation as finished.
        /// </summary>
        private void OnStoredAttributeFlow_Completed(object sender, System.EventArgs e)
        {
            PSDModule.AttributeFlowPropagationInProgress = false;
            HandleStoredAttributeFlowCompleted();
        }

        /// <summary>
        /// Forwards spec flow completion to HandleSpecFlowCompleted without the guards the other
        /// handlers apply.
        /// </summary>
        private void OnSpecFlow_Completed(object sender, EventArgs e)
        {
            HandleSpecFlowCompleted();
        }

        /// <summary>
        /// On Delete, removes not-placed objects related to the asset side of the deleted
        /// relationship. On Insert or ChangeRelatedRow, it caches rows and linked relationship
        /// pairs and handles them at once when no command runs. Unlike the other handlers, the
        /// undoing state is not checked here.
        /// </summary>
        private void OnPidDlmDataLinkOperationOccurred(object sender, DataLinkEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }

            if (_prjMng.IsPSDSuspended())
            {
                return;
            }

            try
            {

                var action = e.Action;

                switch (action)
                {
                    case DataLinkAction.Delete:
                        // objId stays -1 when neither role is named Asset, which skips the cleanup
                        // below.
                        int objId = -1;
                        if (e.Relationship.Role1 == "Asset")
                        {
                            objId = e.Relationship.RowId1;
                        }
                        else if (e.Relationship.Role2 == "Asset")
                        {
                            objId = e.Relationship.RowId2;
                        }

                        if (objId > -1)
                        {
                            var pnidDb = PidProjectPartMng.Database.ACPDatabase;
                            var po = pnidDb.GenerateId(objId);
                            var npRelationships = pnidDb.GetRelationships(po, RelationshipRole.Any, true);
                            // checkedObjects ensures each not-placed row is deleted once even if
                            // several relationships point to it; placed related objects are left
                            // untouched.
                            List<long> checkedObjects = new List<long>();
                            foreach (var relationship in npRelationships)
                            {
                                if (relationship.RelatedPlantObjectId.IsNotPlaced)
                                {
                                    if (!checkedObjects.Contains(relationship.RelatedPlantObjectId.RowId))
                                    {
                                        checkedObjects.Add(relationship.RelatedPlantObjectId.RowId);
                                        pnidDb.DeleteNPO(relationship.RelatedPlantObjectId);
                                    }
                                }
                            }
                        }
                        break;
                    case DataLinkAction.ChangeRelatedRow:
                    case DataLinkAction.Insert:
                        // canCallAcceptLines becomes true only when a row is newly added to a
                        // tracking list, so repeated events for the same row do not run
                        // HandleCachedEvents again.
                        bool canCallAcceptLines = false;

                        if (e.Action == DataLinkAction.Insert)
                        {
                            // A LineNozzle insert records RowId2 as a nozzle only when an NPO
                            // owner port number property is configured; the column-change handlers
                            // then skip that row.
                            if (e.Relationship.Type == "LineNozzle")
                            {
                                if (!string.IsNullOrEmpty(LinkConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty) &&
                                    !_nozzleObjects.Contains(e.Relationship.RowId2))
                                {
                                    _nozzleObjects.Add(e.Relationship.RowId2);
                                    canCallAcceptLines = true;
                                }
                            }
                        }

                        // Line end, start and inline assets take their row from the Asset role,
                        // and segment breaks from the Break role. All go to
                        // _objectsToUpdateAttributeFlowPortProperties, and these branches apply to
                        // both Insert and ChangeRelatedRow.
                        if (e.Relationship.Type == "LineEndAsset")
                        {
                            int assetObj = e.Relationship.GetRole("Asset");
                            if (!_objectsToUpdateAttributeFlowPortProperties.Contains(assetObj))
                            {
                                _objectsToUpdateAttributeFlowPortProperties.Add(assetObj);
                                canCallAcceptLines = true;
                            }
                        }
                        else if (e.Relationship.Type == "LineStartAsset")
                        {
                            int assetObj = e.Relationship.GetRole("Asset");
                            if (!_objectsToUpdateAttributeFlowPortProperties.Contains(assetObj))
                            {
                                _objectsToUpdateAttributeFlowPortProperties.Add(assetObj);
                                canCallAcceptLines = true;
                            }
                        }
                        else if (e.Relationship.Type == "LineInlineAsset")
                        {
                            int assetObj = e.Relationship.GetRole("Asset");
                            if (!_objectsToUpdateAttributeFlowPortProperties.Contains(assetObj))
                            {
                                _objectsToUpdateAttributeFlowPortProperties.Add(assetObj);
                                canCallAcceptLines = true;
                            }
                        }
                        else if (e.Relationship.Type == "SegmentBreak")
                        {
                            int segmentBreakObj = e.Relationship.GetRole("Break");
                            if (!_objectsToUpdateAttributeFlowPortProperties.Contains(segmentBreakObj))
                            {
                                _objectsToUpdateAttributeFlowPortProperties.Add(segmentBreakObj);
                                canCallAcceptLines = true;
                            }
                        }

                        // HandleCachedEvents runs directly here, not posted, and only outside a
                        // running command; otherwise the cached rows stay in their lists.
                        if (canCallAcceptLines && !AcadUtils.IsCommandInProgress())
                        {
                            HandleCachedEvents();
                        }

                        // A relationship is cached only when both rows have links. An existing
                        // entry for the same pair makes the event a no-op, so
                        // HandleCachedDlmEvents is invoked only for a new pair.
                        if (PidDataLinksMng.HasLinks(e.Relationship.RowId1))
                        {
                            if (PidDataLinksMng.HasLinks(e.Relationship.RowId2))
                            {
                                var eventInfo = GetCachedRelationshipOperation(e.Relationship.RowId1, e.Relationship.RowId2);
                                if (eventInfo == null)
                                {
                                    eventInfo = new RelationshipEventInfo(e.Relationship.RowId1, e.Relationship.RowId2);
                                    _cachedDlmEventInfoList.Add(eventInfo);

                                    if (!AcadUtils.IsCommandInProgress())
                                    {
                                        HandleCachedDlmEvents();
                                    }
                                }
                            }
                        }

                        break;
                }
            }
            catch (Exception x)
            {
                // Any failure is logged with its full message and swallowed.
                Log.Error("[OnDlm_DataLinkOperationOccurred] - caught ex: " + ExceptionHelper.GetExceptionMessage(x), x);
            }
        }
        #endregion Event Callbacks

        #region Private Methods
        #region common - PSD only methods

        /// <summary>
        /// Returns reducerId when the 2D reducer's start and end lines include both port links'
        /// rows, otherwise -1; a null list gives -1.
        /// </summary>
        private int CheckConnectedReducerToLines(PnPDatabase pnpDatabase, int reducerId, PlantObjectId port1PipePidLink,
                                                 PlantObjectId port2PipePidLink)
        {
            int result = -1;

            List<int> connectedLinesIdList;
            GetReducer2DConnectedLineIds(reducerId, pnpDatabase, out connectedLinesIdList);
            if (connectedLinesIdList != null && connectedLinesIdList.Contains((int)port1PipePidLink.RowId) &&
                connectedLinesIdList.Contains((int)port2PipePidLink.RowId))
            {
                result = reducerId;
            }

            return result;
        }

        /// <summary>
        /// Finds the first reducer among a line segment's start or end assets and returns its row,
        /// with Size and Size2 converted to the requested unit. When none is found, the row and
        /// both sizes stay null.
        /// </summary>
        private PnPRow GetStartEndReducer2D(PlantObjectId lineSegmentPnIdObjId, PnPDatabase pnpDatabase,
                                            bool getStartReducer, Units requestedNominalUnit,
                                            out NominalDiameter? size1, out NominalDiameter? size2)
        {
            size1 = null;
            size2 = null;
            PnPRow result = null;
            List<int> lineStartEndAssetsIdList = getStartReducer
                                                     ? PidProjectPartMng.GetLineStartAssets((int)lineSegmentPnIdObjId.RowId)
                                                     : PidProjectPartMng.GetLineEndAssets((int)lineSegmentPnIdObjId.RowId);
            if (lineStartEndAssetsIdList != null && lineStartEndAssetsIdList.Count > 0)
            {
                foreach (var objectId in lineStartEndAssetsIdList)
                {
                    var row = pnpDatabase.GetRow(objectId);
                    // The class table is tested with IsKindOf, so tables derived from Reducers
                    // also match.
                    if (row != null && (pnpDatabase.Tables[row.ClassName]).IsKindOf("Reducers"))
                    {
                        result = row;
                        // The row is wrapped as a placed PlantObjectId so its properties can be
                        // read as display strings through the project part manager.
                        var po = new PlantObjectId(result.RowId, PlantObjectType.Placed);
                        var strSize = PidProjectPartMng.GetObjectPropertyAsString(po, "Size");
                        if (!string.IsNullOrEmpty(strSize))
                        {
                            size1 = PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(strSize, requestedNominalUnit);
                        }

                        // A failure reading or converting Size2 is swallowed, leaving size2 null
                        // while the row and size1 are still returned.
                        try
                        {
                            var strSize2 = PidProjectPartMng.GetObjectPropertyAsString(po, "Size2");
                            if (!string.IsNullOrEmpty(strSize2))
                            {
                                size2 = PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(strSize2, requestedNominalUnit);
                            }
                        }
                        catch(Exception)
                        {
                        }

                        // Only the first reducer is returned; later assets in the list are not
                        // examined.
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the union of lines that start or end at the reducer, with no duplicates across
        /// the two lists; lines stays null when both are empty. Start {10, 11} and end {11, 12}
        /// give {10, 11, 12}.
        /// </summary>
        private void GetReducer2DConnectedLineIds(int reducerRowId, PnPDatabase pnpDatabase, out List<int> lines)
        {
            lines = null;

            List<int> assetStartLineIdList = PidProjectPartMng.GetAssetStartLines(reducerRowId);
            if (assetStartLineIdList!= null && assetStartLineIdList.Count > 0)
            {
                // lines refers to the list returned for the start lines, so the AddRange below
                // appends into that same list object.
                lines = assetStartLineIdList;
            }

            List<int> assetEndLineIdList = PidProjectPartMng.GetAssetEndLines(reducerRowId);
            if (assetEndLineIdList != null && assetEndLineIdList.Count > 0)
            {
                if (lines == null)
                {
                    lines = assetEndLineIdList;
                }
                else
                {
                    lines.AddRange(assetEndLineIdList.Except(lines));
                }
            }
        }

        /// <summary>
        /// Finds the 3D pipes or elbows on the reducer's two ports by following P3dPartConnection
        /// relationships. It outputs each port's row id, nominal diameter and P&amp;ID link;
        /// outputs stay -1, null or PlantObjectId.Null when nothing is found.
        /// </summary>
        private void GetP3dConnectPipesToReducer(int reducerRowId, PnPDatabase p3dDatabase,
                                                 out int port1PipeId, out NominalDiameter? port1PipeNominalDiameter,
                                                 out PlantObjectId port1PipePidLink,
                                                 out int port2PipeId, out NominalDiameter? port2PipeNominalDiameter,
                                                 out PlantObjectId port2PipePidLink)
        {
            port1PipeId = port2PipeId = -1;
            port1PipeNominalDiameter = port2PipeNominalDiameter = null;
            port1PipePidLink = port2PipePidLink = PlantObjectId.Null;

            try
            {
                // Relationships with the reducer as Part1 are read first. When fewer than two
                // exist, those with it as Part2 are added, skipping any already present.
                var relationshipType = p3dDatabase.RelationshipTypes["P3dPartConnection"];
                List<PnPRelationship> relationships =
                    relationshipType.GetRelationships(new KeyValuePair<string, int>("Part1", reducerRowId)).ToList();
                if (relationships == null || relationships.Count < 2)
                {
                    var otherRelationships = relationshipType.GetRelationships(new KeyValuePair<string, int>("Part2", reducerRowId)).ToList();
                    if (otherRelationships != null && otherRelationships.Count > 0)
                    {
                        relationships.AddRange(otherRelationships.FindAll(o => !relationships.Contains(o)));
                    }
                }

                foreach (var relationship in relationships)
                {
                    bool found = false;
                    bool foundEquipmentNozzle = false;
                    bool connectionNotPlaced = false;
                    //First lets get the right connection!
                    string typeOtherThanBase = GetRelationshipPropertyValues(relationship, reducerRowId, p3dDatabase, out int role1Part,
                        out string role1Type, out int role2Part, out string role2Type);
                    int maxNumberOfLoops = 0;
                    bool done = false;

                    // The walk follows parts away from the reducer until one of these happens: a
                    // Pipe or Elbow is reached, an Equipment or Nozzles part ends it, no further
                    // relationship exists, or maxNumberOfLoops reaches six.
                    while (!found && !string.IsNullOrEmpty(role2Type) && !foundEquipmentNozzle && !connectionNotPlaced && !done)
                    {
                        if (maxNumberOfLoops >= 6)
                        {
                            done = true;
                            break;
                        }

                        var otherPnPTable = p3dDatabase.Tables[role2Type];
                        found = otherPnPTable.IsKindOf("Pipe") ||
                                otherPnPTable.IsKindOf("Elbow");
                        foundEquipmentNozzle = otherPnPTable.IsKindOf("Equipment") ||
                                               otherPnPTable.IsKindOf("Nozzles");
                        if (!found && !foundEquipmentNozzle)
                        {
                            // The next relationships are looked up by the opposite role with the
                            // current far part's id, which moves one step further from the
                            // reducer.
                            var nextParentRelationships = relationshipType.GetRelationships(new KeyValuePair<string, int>(typeOtherThanBase, role2Part));
                            if (nextParentRelationships == null || nextParentRelationships.Length == 0)
                            {
                                // With no further relationship the connection is flagged, and the
                                // continue re-tests the loop condition, which then exits.
                                connectionNotPlaced = true;
                                continue;
                            }

                            // Each candidate relationship advances role2Part and role2Type. The
                            // loop stops at the first Pipe or Elbow; otherwise the last
                            // relationship examined becomes the start of the next outer pass.
                            foreach (var nextParentRelationship in nextParentRelationships)
                            {
                                typeOtherThanBase = GetRelationshipPropertyValues(nextParentRelationship, role2Part, p3dDatabase, out int role1, out string role1TypeNext, out int role2, out string role2TypeNext);
                                maxNumberOfLoops++;
                                role2Part = role2;
                                role2Type = role2TypeNext;
                                var nextParentPnPTable = p3dDatabase.Tables[role2Type];
                                found = nextParentPnPTable.IsKindOf("Pipe") ||
                                        nextParentPnPTable.IsKindOf("Elbow");
                                if (found)
                                {
                                    done = true;
                                    break;
                                }

                                if (done)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // The first relationship fills port 1 once port1PipeId becomes non-negative,
                    // and every later one overwrites the port 2 outputs, so the last relationship
                    // processed wins.
                    if (port1PipeId < 0)
                    {
                        GetP3dPipeDataConnectedToReducer(true, role1Part, role2Part, p3dDatabase,
                                                         out port1PipeId, out port1PipeNominalDiameter,
                                                         out port1PipePidLink);
                    }
                    else
                    {
                        GetP3dPipeDataConnectedToReducer(false, role1Part, role2Part, p3dDatabase,
                                                         out port2PipeId, out port2PipeNominalDiameter,
                                                         out port2PipePidLink);
                    }
                }
            }
            catch (Exception x)
            {
                // Errors are logged and rethrown, so callers receive the original exception.
                Log.Error(x.Message, x);
                throw;
            }
        }

        /// <summary>
        /// Uses the second part unless it is a P3dConnector, in which case it takes the first part.
        /// For a non-base port that lands on a Reducer, a related Port row supplies the data. The
        /// link property, when present, is resolved to a P&amp;ID row id.
        /// </summary>
        private void GetP3dPipeDataConnectedToReducer(bool isBasePort, int firstPart, int secondPart, PnPDatabase p3dDatabase, out int portPipeId,
                                                      out NominalDiameter? portPipeNominalDiameter, out PlantObjectId portPipePidLink)
        {
            portPipeId = -1;
            portPipeNominalDiameter = null;
            portPipePidLink = PlantObjectId.Null;

            try
            {
                portPipeId = secondPart;
                var pnPRow = p3dDatabase.GetRow(portPipeId);
                if (pnPRow != null)
                {
                    if (pnPRow.Table.IsKindOf("P3dConnector"))
                    {
                        portPipeId = firstPart;
                        pnPRow = p3dDatabase.GetRow(portPipeId);
                    }

                    if (pnPRow != null)
                    {
                        if (pnPRow.Table.IsKindOf("Reducer") && !isBasePort)
                        {
                            // PartPort relationships lead from the part to its port rows; the
                            // first entry of the related id list is used as the row for size and
                            // link data.
                            var relatedRowIdArray = PidProjectPartMng.DataLinksManager.GetRelatedRowIds("PartPort", "Part", portPipeId, "Port");
                            if (relatedRowIdArray != null && relatedRowIdArray.Count > 0)
                            {
                                pnPRow = p3dDatabase.GetRow(relatedRowIdArray.First.Value);
                            }
                        }

                        // The casts expect NominalUnit to hold a string and NominalDiameter a
                        // double; other values throw and are rethrown after logging.
                        var nominalUnit = (string)pnPRow["NominalUnit"];
                        var nominalDiameter = (double)pnPRow["NominalDiameter"];
                        portPipeNominalDiameter = new NominalDiameter(nominalUnit, nominalDiameter);

                        var strRowId = PipingDataLinksMng.GetObjectProperty(pnPRow,
                                                                            _specDrivenLinkConfig.PID3DRelationshipsSettings
                                                                                .P3D_PIDPnPIDProperty);
                        if (!string.IsNullOrEmpty(strRowId))
                        {
                            // The stored property string is resolved by PSDUtils to a P&ID row id,
                            // and the string itself is also kept on the resulting PlantObjectId.
                            var rowId =
                                PSDUtils.GetPnIdRowIdFromPetGuid(PidDataLinksMng, strRowId,
                                                                 out bool isPlant3dOrtho);
                            portPipePidLink = new PlantObjectId(rowId, strRowId, PlantObjectType.Placed, pnPRow.ClassName);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
                throw;
            }
        }

        /// <summary>
        /// Matches a 3D single-branch fitting to a 2D fitting by collecting candidates from port
        /// 1's P&amp;ID line. It returns the first candidate whose connected lines contain every
        /// valid port link, or PlantObjectId.Null, and records a match in bypassUsedTees.
        /// </summary>
        private PlantObjectId Get2dSingleBranchFittingPlantObjectId(PnPDatabase p3dDatabase, int singleBranchFitting3dObjectId, PlantObjectId pipelineGroupPlantObjectId, Units requestedNominalUnit,
                                                                    List<int> bypassUsedTees)
        {
            PlantObjectId result = PlantObjectId.Null;
            // A 3D row id that no longer exists yields PlantObjectId.Null at once.
            if (!p3dDatabase.RowExists(singleBranchFitting3dObjectId))
            {
                return result;
            }

            string strPipelineSize = PidProjectPartMng.GetObjectPropertyAsString(pipelineGroupPlantObjectId, "Size");

            bool found = false;
            // The three port outputs give the P&ID links of the pipes on each port, which are
            // compared with the candidates' lines below.
            GetP3dConnectPipesToSingleBranchFitting(singleBranchFitting3dObjectId, p3dDatabase, out found, out int port1PipeId,
                    out NominalDiameter? port1PipeNominalDiameter, out PlantObjectId port1PipePidLink,
                    out int port2PipeId, out NominalDiameter? port2PipeNominalDiameter, out PlantObjectId port2PipePidLink,
                    out int port3PipeId, out NominalDiameter? port3PipeNominalDiameter, out PlantObjectId port3PipePidLink, false);

            PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(strPipelineSize, requestedNominalUnit);

            PlantObjectId port1PidPart = port1PipePidLink;
            var pnpDatabase = PidDataLinksMng.GetPnPDatabase();

            Dictionary<PnPRow, List<NominalDiameter?>> allPotentialTees = null;
            // Candidates accumulate into one dictionary across three calls, passing null, true and
            // false, with bypassUsedTees passed to each call.
            GetStartEndSingleBranchFitting2D(port1PidPart, pnpDatabase, null, requestedNominalUnit, bypassUsedTees, ref allPotentialTees);
            GetStartEndSingleBranchFitting2D(port1PidPart, pnpDatabase, true, requestedNominalUnit, bypassUsedTees, ref allPotentialTees);
            GetStartEndSingleBranchFitting2D(port1PidPart, pnpDatabase, false, requestedNominalUnit, bypassUsedTees, ref allPotentialTees);

            int tefFound = -1;

            if (allPotentialTees != null && allPotentialTees.Count > 0)
            {
                foreach (var tees in allPotentialTees)
                {
                    // Dictionary order decides which candidate is tested first, and the first one
                    // connected to all valid port links wins.
                    tefFound = CheckConnectedSingleBranchFittingToLines(pnpDatabase, tees.Key.RowId, port1PipePidLink, port2PipePidLink, port3PipePidLink);
                    if (tefFound > -1)
                    {
                        break;
                    }
                }
            }

            if (tefFound > -1)
            {
                result = new PlantObjectId(tefFound, PlantObjectType.Placed);
                // The matched id is added to the caller's bypassUsedTees list, so that list must
                // not be null when a match is found.
                bypassUsedTees.Add(tefFound);
            }

            return result;
        }

        /// <summary>
        /// Returns the fitting id when it has at least two connected lines and every valid port
        /// link is among them; an invalid link counts as matching. Lines {5, 7, 9} with links 5, 7
        /// and an invalid third link match, while links 5 and 8 do not.
        /// </summary>
        private int CheckConnectedSingleBranchFittingToLines(PnPDatabase pnpDatabase, int singleBranchFittingId, PlantObjectId port1PipePidLink, PlantObjectId port2PipePidLink, PlantObjectId port3PipePidLink)
        {
            int result = -1;

            List<int> connectedLinesIdList;
            GetSingleBranchFitting2DConnectedLineIds(singleBranchFittingId, pnpDatabase, out connectedLinesIdList);
            // With fewer than two connected lines the result is -1 whatever the links are.
            if (connectedLinesIdList != null && connectedLinesIdList.Count >= 2)
            {
                var checkPort1 = port1PipePidLink.IsValid ? connectedLinesIdList.Contains((int)port1PipePidLink.RowId) : true;
                var checkPort2 = port2PipePidLink.IsValid ? connectedLinesIdList.Contains((int)port2PipePidLink.RowId) : true;
                var checkPort3 = port3PipePidLink.IsValid ? connectedLinesIdList.Contains((int)port3PipePidLink.RowId) : true;

                if (checkPort1 && checkPort2 && checkPort3)
                {
                    result = singleBranchFittingId;
                }
            }

            return result;
        }
        #endregion

        #endregion Private Methods
    }
}
