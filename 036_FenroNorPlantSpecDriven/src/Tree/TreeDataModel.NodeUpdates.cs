/*
 * Keeps a tree of data nodes in step with change events from P&ID and Plant 3D project data, and
 * builds the first level of that tree. The event handlers look up the event's row in the data
 * links manager. A deleted row removes its node, a node already in the tree is refreshed, and a
 * missing node is created only under a parent that is in _idToNodeDict and already explored; an
 * unexplored parent is explored instead. The Update*Node methods share one order: re-check the
 * filter, stop if the node is no longer valid, then compare fresh values with the node's own and
 * raise a change event only for a value that differs. _idToNodeDict, keyed by generated identifier
 * strings, is the state that every handler reads and that DeleteNode and the Create methods
 * change. ExploreRoot chooses what goes under _rootNode from the data source and the active
 * document.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantSpecDrivenCommon;
using log4net;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantSpecDriven.Tree;

internal partial class TreeDataModel : IDisposable
{
    /// <summary>
    /// Applies one inline asset or inline instrument event. For P&amp;ID-based sources it deletes,
    /// moves, updates or creates the node under its pipeline segment. For other sources it
    /// refreshes the P3D part nodes of the segments the object lies on.
    /// </summary>
    private void HandleInlineObject(
        PidObjectEventInfo info,
        PidObjectType type
    )
    {
        DataLinksManager pidDlm = PidDlm;

        PlantObjectId objId = GeneratePlantObjectId(info.RowId);

        string identifier = GenerateIdentifierForObject(objId);

        // && binds tighter than ||, so the current-drawing source takes this branch only when that
        // drawing is a P&ID; Pid and Project always take it.
        if (
            _modelDataSource == TreeDataModelSource.Pid ||
            _modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingPID ||
            _modelDataSource == TreeDataModelSource.Project
        )
        {
            // A deleted row only removes its node, if the tree holds one; nothing is created or
            // updated for it.
            if (pidDlm.IsDeleted(info.RowId))
            {
                if (_idToNodeDict.ContainsKey(identifier))
                {
                    DeleteNode(identifier);
                }

                return;
            }

            // The reducer flag is passed to the segment query below and decides whether a known
            // node is checked for a change of parent.
            bool isReducer = pidDlm.IsObjectOfType(info.RowId, "Reducers");

            // -1 means no segment was found. The branches below compare this id with the current
            // parent's row id to detect a move.
            int newPlsRowId = PidPrjMng.GetInlineObjectPLS(info.RowId, isReducer);

            if (_idToNodeDict.ContainsKey(identifier))
            {
                // The direct cast expects the node stored under this identifier to be an
                // InlineObjectDataNode; any other node type would throw here.
                InlineObjectDataNode inlineObjNode = (InlineObjectDataNode)_idToNodeDict[identifier];
                bool recreateDataNode = false;
                
                // Only reducers are checked for a new parent segment; every other inline object is
                // refreshed where it stands.
                if (isReducer)
                {
                    var parentPlsNode = (PipeLineSegmentDataNode)inlineObjNode.ParentNode;

                    // The reducer now belongs to another segment, or to none (-1), so the old node
                    // is removed first.
                    if (newPlsRowId != parentPlsNode.PlantObjectId.RowId)
                    {
                        DeleteNode(identifier);

                        //Move node to another parent (pls), if loaded, create inline object in new parent
                        if (newPlsRowId != -1)
                        {
                            // The new node is built only if the target segment node is loaded and
                            // explored. Otherwise the segment creates its children itself when it
                            // is explored.
                            string newPlsIdentifier = GenerateIdentifierForObject(GeneratePlantObjectId(newPlsRowId));
                            if (_idToNodeDict.ContainsKey(newPlsIdentifier))
                            {
                                DataNode newPlsNode = _idToNodeDict[newPlsIdentifier];
                                if (newPlsNode.IsExplored)
                                {
                                    if (type == PidObjectType.InlineAsset)
                                    {
                                        CreateInlineAssetDataNode(newPlsNode, identifier, objId, isReducer, true);
                                    }
                                    else if (type == PidObjectType.InlineInstrument)
                                    {
                                        CreateInlineInstrumentDataNode(newPlsNode, identifier, objId, isReducer, true);
                                    }

                                    // Marks that a fresh node replaced the old one, so the update
                                    // of the old instance below is skipped.
                                    recreateDataNode = true;
                                }
                            }
                        }
                    }
                }

                if (!recreateDataNode)
                {
                    UpdateInlineObjectNode(inlineObjNode);
                }
            }
            else if (newPlsRowId != -1)
            {
                string newPlsIdentifier = GenerateIdentifierForObject(GeneratePlantObjectId(newPlsRowId));
                if (_idToNodeDict.ContainsKey(newPlsIdentifier))
                {
                    DataNode newPlsNode = _idToNodeDict[newPlsIdentifier];
                    if (newPlsNode.IsExplored)
                    {
                        // The segment's own children are searched first, so an existing child is
                        // updated rather than added twice.
                        var inlineObjNode = newPlsNode.GetChildNode(identifier) as InlineObjectDataNode;
                        if (inlineObjNode != null)
                        {
                            UpdateInlineObjectNode(inlineObjNode);
                        }
                        else if (type == PidObjectType.InlineAsset)
                        {
                            CreateInlineAssetDataNode(newPlsNode, identifier, objId, isReducer, true);
                        }
                        else if (type == PidObjectType.InlineInstrument)
                        {
                            CreateInlineInstrumentDataNode(newPlsNode, identifier, objId, isReducer, true);
                        }
                    }
                }
            }
            else
            {
                //Check if changed value default == -1
                newPlsRowId = PidPrjMng.GetInlineObjectPLS(info.RowId, isReducer, false, true);
                // When the repeated query with the extra arguments still gives -1, the event is
                // logged and dropped. When it finds a segment, this branch does nothing more.
                if (newPlsRowId == -1)
                {
                    Log.Error($"{PidObjectType.InlineAsset} pls not found for {info.RowId}");
                    return;
                }
            }
        }
        else
        {
            // In the remaining sources a deleted row needs no action of its own here.
            if (pidDlm.IsDeleted(info.RowId))
            {
                return;
            }

            // Only the list of segment ids from the location lookup is used; a null list ends the
            // handler.
            GetPidObjectLocation(objId, out List<int> plsIds, out _);

            if (plsIds == null)
            {
                return;
            }

            foreach (int plsId in plsIds)
            {
                // The segment identifiers here are generated with the second argument set to true.
                // The lookup finds a node only if it was registered under that same form.
                string plsIdentifier = GenerateIdentifierForObject(GeneratePlantObjectId(plsId), true);

                if (_idToNodeDict.ContainsKey(plsIdentifier))
                {
                    DataNode plsNode = _idToNodeDict[plsIdentifier];

                    // The inline object gets no node of its own in this branch. Its change is
                    // shown by refreshing each segment node that is a P3DPartDataNode.
                    if (plsNode is P3DPartDataNode plsP3dNode)
                    {
                        UpdatePipeRunComponentNode(plsP3dNode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies one equipment event for P&amp;ID-based sources. For any other source the event is
    /// ignored, since there is no else branch.
    /// </summary>
    private void HandleEquipment(
        PidObjectEventInfo info
    )
    {
        DataLinksManager pidDlm = PidDlm;

        PlantObjectId objId = GeneratePlantObjectId(info.RowId);

        string identifier = GenerateIdentifierForObject(objId);
        if (
            _modelDataSource == TreeDataModelSource.Pid ||
            _modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingPID ||
            _modelDataSource == TreeDataModelSource.Project
        )
        {
            if (pidDlm.IsDeleted(info.RowId))
            {
                if (_idToNodeDict.ContainsKey(identifier))
                {
                    DeleteNode(identifier);
                }

                return;
            }

            if (_idToNodeDict.ContainsKey(identifier))
            {
                // The 'as' cast means a node of another type under this identifier is left
                // unchanged, with no error.
                var equipDataNode = _idToNodeDict[identifier] as EquipmentDataNode;
                if (equipDataNode != null)
                {
                    UpdateEquipmentNode(equipDataNode);
                }
            }
            else
            {
                DataNode parentNode = null;

                // Equipment hangs under the node of its drawing when drawings are shown, or
                // otherwise directly under the root.
                if (ShowDrawingsInModel)
                {
                    string drawingIdentifier = GenerateIdentifierForDrawingOrFolderNode(info.DwgId);
                    parentNode = _idToNodeDict.ContainsKey(drawingIdentifier)
                                     ? _idToNodeDict[drawingIdentifier]
                                     : null;
                }
                else
                {
                    parentNode = _rootNode;
                }

                // The drawing node is not in the tree, so there is nowhere to attach the equipment
                // yet.
                if (parentNode == null)
                {
                    return;
                }

                if (parentNode.IsExplored)
                {
                    string eqGroupId = GenerateIdentifierForEquipmentGroup(parentNode);
                    // The equipment group node is created on demand, so the first equipment added
                    // to a drawing also creates its group.
                    DataNode eqGroupNode = (parentNode.GetChildNode(eqGroupId)) ?? CreateEquipmentGroupDataNode(parentNode, true);

                    var equipDataNode = eqGroupNode.GetChildNode(identifier) as EquipmentDataNode;
                    if (equipDataNode != null)
                    {
                        UpdateEquipmentNode(equipDataNode);
                    }
                    else
                    {
                        CreateEquipmentDataNode(eqGroupNode, identifier, objId, true);
                    }
                }
                else
                {
                    // An unexplored parent is explored instead of being given one single child.
                    parentNode.Explore();
                }
            }
        }
    }

    /// <summary>
    /// Applies one nozzle event for P&amp;ID-based sources. It follows the same steps as
    /// HandleInlineObject, with the owning equipment as the parent that can change.
    /// </summary>
    private void HandleNozzle(
        PidObjectEventInfo info
    )
    {
        DataLinksManager pidDlm = PidDlm;

        PlantObjectId objId = GeneratePlantObjectId(info.RowId);

        string identifier = GenerateIdentifierForObject(objId);
        if (
            _modelDataSource == TreeDataModelSource.Pid ||
            _modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingPID ||
            _modelDataSource == TreeDataModelSource.Project
        )
        {
            if (pidDlm.IsDeleted(info.RowId))
            {
                if (_idToNodeDict.ContainsKey(identifier))
                {
                    DeleteNode(identifier);
                }

                return;
            }

            // -1 means the nozzle has no owning equipment.
            int newEqRowId = PidPrjMng.GetNozzleEquipment(info.RowId);

            if (_idToNodeDict.ContainsKey(identifier))
            {
                // Both casts expect a nozzle node whose parent is an equipment node; any other
                // type throws.
                NozzleDataNode nozNode = (NozzleDataNode)_idToNodeDict[identifier];

                EquipmentDataNode parentEqNode = (EquipmentDataNode)nozNode.ParentNode;

                bool recreateDataNode = false;

                // The nozzle was moved to other equipment or detached from it, so its old node is
                // removed before a new parent is looked for.
                if (newEqRowId != parentEqNode.PlantObjectId.RowId)
                {
                    DeleteNode(identifier);

                    //Move node to another parent (eq), if loaded, create nozzle in new parent
                    if (newEqRowId != -1)
                    {
                        string newEqIdentifier = GenerateIdentifierForObject(
                            GeneratePlantObjectId(newEqRowId)
                        );
                        if (_idToNodeDict.ContainsKey(newEqIdentifier))
                        {
                            var newEqNode = _idToNodeDict[newEqIdentifier];

                            if (newEqNode.IsExplored)
                            {
                                CreateNozzleDataNode(
                                    newEqNode,
                                    identifier,
                                    objId,
                                    true
                                );
                                // A fresh node under the new equipment replaces the old one, so
                                // the update below is skipped.
                                recreateDataNode = true;
                            }
                        }
                    }
                }

                if (!recreateDataNode)
                {
                    UpdateNozzleNode(nozNode);
                }
            }
            else
            {
                if (newEqRowId != -1)
                {
                    string newEqIdentifier =
                        GenerateIdentifierForObject(GeneratePlantObjectId(newEqRowId));

                    // The new equipment is not loaded, or (below) not explored. Its nozzles will
                    // be built when it is explored, so nothing is added now.
                    if (!_idToNodeDict.ContainsKey(newEqIdentifier))
                    {
                        return;
                    }

                    var newEqNode = _idToNodeDict[newEqIdentifier];

                    if (!newEqNode.IsExplored)
                    {
                        return;
                    }

                    // The existing children are searched first, so a nozzle already under this
                    // equipment is updated and not added twice.
                    var nozNode = newEqNode.GetChildNode(identifier) as NozzleDataNode;
                    if (nozNode != null)
                    {
                        UpdateNozzleNode(nozNode);
                        return;
                    }

                    CreateNozzleDataNode(newEqNode, identifier, objId, true);
                }
                else
                {
                    // A live nozzle with no equipment is logged and gets no node.
                    Log.Error("[HandleNozzle] - Equipment not found for nozzle: " + info.RowId);
                }
            }
        }
    }

    /// <summary>
    /// Brings a node's filtered-out flag in line with the current filter. Example: included true
    /// and IsObjectFilteredOut false give true == true, so it returns with no change. When
    /// filtered-out objects are shown, the flag flips and an event is raised. Otherwise an excluded
    /// node is deleted, and an included node is left unchanged.
    /// </summary>
    private void CheckObjectFilteredStatus(ObjectDataNode objDataNode)
    {
        // IsP3DObject is passed along, so Plant 3D objects and P&ID objects are tested against the
        // filter each in their own way.
        bool objIncluded = IsObjectIncluded(objDataNode.PlantObjectId, objDataNode.IsP3DObject);

        if (objIncluded == !objDataNode.IsObjectFilteredOut)
        {
            return;
        }

        if (ShowFilteredOutObjects)
        {
            objDataNode.IsObjectFilteredOut = !objIncluded;
            RaiseFilteredStatusChangedEvent(objDataNode);
        }
        else if (!objIncluded)
        {
            DeleteNode(objDataNode.Identifier);
        }
    }

    /// <summary>
    /// Refreshes a pipeline segment node: filter state, name and location. IsNodeValid is checked
    /// after the filter step, which can delete the node.
    /// </summary>
    private void UpdatePipeLineSegmentNode(PipeLineSegmentDataNode plsNode)
    {
        CheckObjectFilteredStatus(plsNode);

        if (!IsNodeValid(plsNode))
        {
            return;
        }

        //PipeLineSegment
        bool plsIncluded = IsObjectIncluded(plsNode.PlantObjectId);

        if (plsIncluded != !plsNode.IsObjectFilteredOut)
        {
            if (ShowFilteredOutObjects)
            {
                plsNode.IsObjectFilteredOut = !plsIncluded;
                RaiseFilteredStatusChangedEvent(plsNode);
            }
            else
            {
                if (!plsIncluded)
                {
                    DeleteNode(plsNode.Identifier);
                }
            }
        }

        //Name
        string name = CreatePipeLineSegmentName(plsNode.PlantObjectId);

        // The name event is raised only when the generated name differs, so unchanged rows cause
        // no UI traffic.
        if (plsNode.Name != name)
        {
            plsNode.Name = name;
            RaiseNameChangedEvent(plsNode);
        }

        //Location
        ObjectLocation objectLocation = GetPidObjectLocation(
            plsNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );
        
        // Inconsistencies are replaced on every update without an event; only a location change
        // raises one.
        plsNode.Inconsistencies = inconsistenciesList;
        if (objectLocation != plsNode.ObjectLocation)
        {
            plsNode.ObjectLocation = objectLocation;
            RaiseObjectLocationChangedEvent(plsNode);
        }
    }

    /// <summary>
    /// Refreshes a P&amp;ID equipment node's filter state, name and location, using the
    /// equipment-specific location lookup.
    /// </summary>
    private void UpdateEquipmentNode(EquipmentDataNode equipNode)
    {
        CheckObjectFilteredStatus(equipNode);

        if (!IsNodeValid(equipNode))
        {
            return;
        }

        //Name
        string name = CreateEquipmentName(equipNode.PlantObjectId);

        if (equipNode.Name != name)
        {
            equipNode.Name = name;
            RaiseNameChangedEvent(equipNode);
        }

        ObjectLocation location = GetEquipmentPidObjectLocation(
            equipNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );
        
        equipNode.Inconsistencies = inconsistenciesList;
        //Location
        if (location != equipNode.ObjectLocation)
        {
            equipNode.ObjectLocation = location;
            RaiseObjectLocationChangedEvent(equipNode);
        }
    }

    /// <summary>
    /// Refreshes a Plant 3D equipment node; the name and location come from the P3d-specific
    /// helpers.
    /// </summary>
    private void UpdateP3dEquipmentNode(P3DEquipmentDataNode equipNode)
    {
        CheckObjectFilteredStatus(equipNode);

        if (!IsNodeValid(equipNode))
        {
            return;
        }

        //Name
        string name = CreateP3dEquipmentName(equipNode.PlantObjectId);

        if (equipNode.Name != name)
        {
            equipNode.Name = name;
            RaiseNameChangedEvent(equipNode);
        }

        //Location
        ObjectLocation location = GetP3dEquipmentObjectLocation(
            equipNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );

        equipNode.Inconsistencies = inconsistenciesList;
        if (location != equipNode.ObjectLocation)
        {
            equipNode.ObjectLocation = location;
            RaiseObjectLocationChangedEvent(equipNode);
        }
    }

    /// <summary>
    /// Refreshes a P&amp;ID nozzle node's filter state, name and location through the
    /// nozzle-specific location lookup.
    /// </summary>
    private void UpdateNozzleNode(NozzleDataNode nozzleNode)
    {
        CheckObjectFilteredStatus(nozzleNode);

        if (!IsNodeValid(nozzleNode))
        {
            return;
        }

        //Name
        string name = CreateNozzleName(nozzleNode.PlantObjectId);

        if (nozzleNode.Name != name)
        {
            nozzleNode.Name = name;
            RaiseNameChangedEvent(nozzleNode);
        }

        ObjectLocation location = GetNozzlePidObjectLocation(
            nozzleNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );

        nozzleNode.Inconsistencies = inconsistenciesList;

        //Location
        if (location != nozzleNode.ObjectLocation)
        {
            nozzleNode.ObjectLocation = location;
            RaiseObjectLocationChangedEvent(nozzleNode);
        }
    }

    /// <summary>
    /// Refreshes a Plant 3D nozzle node in the same order, using the P3d nozzle helpers.
    /// </summary>
    private void UpdateP3dNozzleNode(P3DNozzleDataNode nozzleNode)
    {
        CheckObjectFilteredStatus(nozzleNode);

        if (!IsNodeValid(nozzleNode))
        {
            return;
        }

        //Name
        string name = CreateP3dNozzleName(nozzleNode.PlantObjectId);

        if (nozzleNode.Name != name)
        {
            nozzleNode.Name = name;
            RaiseNameChangedEvent(nozzleNode);
        }

        ObjectLocation location = GetP3dNozzleObjectLocation(
            nozzleNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );

        nozzleNode.Inconsistencies = inconsistenciesList;

        //Location
        if (location != nozzleNode.ObjectLocation)
        {
            nozzleNode.ObjectLocation = location;
            RaiseObjectLocationChangedEvent(nozzleNode);
        }
    }

    /// <summary>
    /// Refreshes an inline object node. Besides name and location, it also compares the catalog
    /// data status and raises a separate event when that status changes.
    /// </summary>
    private void UpdateInlineObjectNode(InlineObjectDataNode dataNode)
    {
        CheckObjectFilteredStatus(dataNode);

        if (!IsNodeValid(dataNode))
        {
            return;
        }

        //Name          
        string name = CreateInlineObjectName(dataNode.PlantObjectId);

        if (dataNode.Name != name)
        {
            dataNode.Name = name;
            RaiseNameChangedEvent(dataNode);
        }

        CatalogDataStatus status = GetInlineObjectCatalogStatus(dataNode.PlantObjectId);

        if (dataNode.CatalogDataStatus != status)
        {
            dataNode.CatalogDataStatus = status;
            RaiseCatalogDataStatusChangedEvent(dataNode);
        }

        ObjectLocation location = GetPidObjectLocation(
            dataNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );

        dataNode.Inconsistencies = inconsistenciesList;

        //Location
        if (location != dataNode.ObjectLocation)
        {
            dataNode.ObjectLocation = location;
            RaiseObjectLocationChangedEvent(dataNode);
        }
    }

    /// <summary>
    /// Applies a pipeline group event for each drawing the group appears on. Any exception is
    /// logged and swallowed, so one bad event does not stop later ones.
    /// </summary>
    private void HandlePipeLineGroupEvent(
        PidPipeLineGroupEventInfo info
    )
    {
        try
        {
            PlantObjectId objId = GeneratePlantObjectId(info.RowId);

            if (PidDlm.IsDeleted(info.RowId))
            {
                // A group has one node per drawing, with identifiers built from the group and the
                // drawing id, so deletion walks every drawing id in the event.
                foreach (int dwgId in info.DwgIds)
                {
                    string identifier = GenerateIdentifierForPLG(objId, dwgId);
                    DeleteNode(identifier);
                }

                return;
            }
            
            foreach (int dwgId in info.DwgIds)
            {
                string identifier = GenerateIdentifierForPLG(objId, dwgId);

                DataNode parentNode = null;

                // The parent is the drawing node when drawings are shown, or the root otherwise; a
                // drawing node not yet in the tree leaves parentNode null and the drawing is
                // skipped.
                if (ShowDrawingsInModel)
                {
                    string drawingIdentifier = GenerateIdentifierForDrawingOrFolderNode(dwgId);
                    if (_idToNodeDict.ContainsKey(drawingIdentifier))
                    {
                        parentNode = _idToNodeDict[drawingIdentifier];
                    }
                }
                else
                {
                    parentNode = _rootNode;
                }

                if (parentNode != null)
                {
                    if (parentNode.IsExplored)
                    {
                        var plgNode = parentNode.GetChildNode(identifier) as PipeLineGroupDataNode;

                        if (plgNode != null)
                        {
                            UpdatePipeLineGroupNode(plgNode);
                        }
                        else
                        {
                            // A null filter builds a group node that is not tied to one drawing;
                            // with PLGFilteredByDwg the node is tied to this drawing id.
                            int? dwgFilter = null;
                            if (PLGFilteredByDwg)
                            {
                                dwgFilter = dwgId;
                            }

                            CreatePipeLineGroupNode(parentNode, identifier, objId, dwgFilter, true);
                        }
                    }
                    else
                    {
                        parentNode.Explore();
                    }
                }

                // Without per-drawing filtering one node stands for the whole group, so only the
                // first drawing id is processed. Example: DwgIds {5, 8} handle drawing 5 only.
                if (!PLGFilteredByDwg)
                {
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void UpdatePipeLineGroupNode(PipeLineGroupDataNode dataNode)
    {
        CheckObjectFilteredStatus(dataNode);

        if (!IsNodeValid(dataNode))
        {
            return;
        }

        //Name
        string name = CreatePipeLineGroupName(dataNode.PlantObjectId);

        if (dataNode.Name != name)
        {
            dataNode.Name = name;
            RaiseNameChangedEvent(dataNode);
        }

        ObjectLocation location = GetPidObjectLocation(
            dataNode.PlantObjectId,
            out _,
            out var inconsistenciesList
        );

        dataNode.Inconsistencies = inconsistenciesList;

        //Location
        if (location != dataNode.ObjectLocation)
        {
            dataNode.ObjectLocation = location;
            RaiseObjectLocationChangedEvent(dataNode);
        }
    }

    /// <summary>
    /// Applies one pipeline segment event. It deletes the node (and its group node when it is empty
    /// or deleted), updates a known node, adds the node to a loaded group, or creates the group
    /// node first.
    /// </summary>
    private void HandlePipeLineSegment(PidObjectEventInfo info)
    {
        PlantObjectId pls = GeneratePlantObjectId(info.RowId);

        string identifier = GenerateIdentifierForObject(pls);

        if (PidDlm.IsDeleted(info.RowId))
        {
            PipeLineGroupDataNode parentPlgNode = null;
            if (_idToNodeDict.ContainsKey(identifier))
            {
                // The parent is captured before deletion, since the segment's node and its link to
                // the group are gone afterwards.
                parentPlgNode = (PipeLineGroupDataNode)_idToNodeDict[identifier].ParentNode;
                DeleteNode(identifier);
            }

            if (parentPlgNode == null)
            {
                return;
            }

            var plgPlantId = parentPlgNode.PlantObjectId;

            // RowId is read only for a placed group, which also makes the (int) conversion below
            // valid.
            if (!plgPlantId.IsPlaced)
            {
                return;
            }

            // The group node goes as well when its own row is deleted or the removed segment was
            // its last child.
            if (PidDlm.IsDeleted((int)plgPlantId.RowId) || parentPlgNode.ChildCount == 0)
            {
                DeleteNode(parentPlgNode.Identifier);
            }

            return;
        }

        if (_idToNodeDict.ContainsKey(identifier))
        {
            var plsNode = _idToNodeDict[identifier] as PipeLineSegmentDataNode;

            if (plsNode != null)
            {
                UpdatePipeLineSegmentNode(plsNode);
            }

            return;
        }

        // -1 means the segment belongs to no pipeline group, so there is no place for it in the
        // tree.
        int plgId = PidPrjMng.GetPipeLineGroupId(info.RowId);
        if (plgId == -1)
        {
            return;
        }

        PlantObjectId plg =
            GeneratePlantObjectId(plgId);
        // The group identifier uses the event's drawing id, matching the per-drawing group nodes
        // built in HandlePipeLineGroupEvent.
        string plgIdentifier = GenerateIdentifierForPLG(plg, info.DwgId);

        DataNode plgNode;
        if (_idToNodeDict.ContainsKey(plgIdentifier))
        {
            plgNode = _idToNodeDict[plgIdentifier];

            if (plgNode.IsExplored)
            {
                var plsNode = plgNode.GetChildNode(identifier) as PipeLineSegmentDataNode;

                if (plsNode != null)
                {
                    UpdatePipeLineSegmentNode(plsNode);
                }
                else
                {
                    CreatePipeLineSegmentNode(plgNode, identifier, pls, true);
                    // Re-sorts after adding, so the new segment takes its ordered place among its
                    // siblings instead of sitting at the end.
                    SortPipeLineGroupDataNodeChildren(plgNode);
                }
            }
            else
            {
                plgNode.Explore();
            }

            // A group node was found, explored or not, so the code that creates the group below is
            // not reached.
            return;
        }

        //No PLGDataNode found so far

        var drwId = PidPrjMng.GetDrawingId(pls);

        if (drwId == -1)
        {
            return;
        }
        
        // Same rule as in HandlePipeLineGroupEvent: the group node is tied to one drawing only
        // when PLGFilteredByDwg is set.
        int? plgFilterDwgId = null;
        if (PLGFilteredByDwg)
        {
            plgFilterDwgId = drwId;
        }

        if (ShowDrawingsInModel)
        {
            string drwIdentifier =
                GenerateIdentifierForDrawingOrFolderNode(drwId);

            if (!_idToNodeDict.ContainsKey(drwIdentifier))
            {
                return;
            }

            var drwNode = _idToNodeDict[drwIdentifier];

            if (!drwNode.IsExplored)
            {
                // Exploring the drawing builds its group nodes, so no group is created here.
                drwNode.Explore();
                return;
            }

            // The new group under a drawing is not explored here, so its segments appear once it
            // is expanded.
            CreatePipeLineGroupNode(drwNode, plgIdentifier, plg, plgFilterDwgId, true);
        }
        else
        {
            // The root branch explores the new group at once; ?. guards the case where no node is
            // returned.
            plgNode = CreatePipeLineGroupNode(_rootNode, plgIdentifier, plg, plgFilterDwgId, true);

            plgNode?.Explore();
        }
    }

    /// <summary>
    /// Reacts to a change in a P&amp;ID project item that is a drawing or a folder. An existing
    /// node is renamed; a missing node that the tree should show leads to a full Refresh.
    /// </summary>
    private void HandleChangedPidDrawingFolder(int rowId)
    {
        PnPProjectItem projItem = PidPrjMng.Project.GetProjectItem(rowId);

        if (projItem is PnPProjectDrawing projDwg)
        {
            string identifier = GenerateIdentifierForDrawingOrFolderNode(rowId);
            
            // Drawing nodes are named from the file name given by the project manager, not from
            // the project item's Name.
            string newName = _prjMng.GetDrawingFileName(projDwg);

            if (_idToNodeDict.ContainsKey(identifier))
            {
                var drawingNode = _idToNodeDict[identifier];

                if (drawingNode.Name != newName)
                {
                    drawingNode.Name = newName;
                    RaiseNameChangedEvent(drawingNode);
                }
            }
            else if (ShowDrawingsInModel)
            {
                // The tree shows drawings but lacks this one, so the whole model is rebuilt rather
                // than a single node being inserted.
                Refresh();
            }
        }
        else if (projItem is PnPProjectFolder projFolder)
        {
            string identifier = GenerateIdentifierForDrawingOrFolderNode(rowId);

            if (_idToNodeDict.ContainsKey(identifier))
            {
                var drawingNode = _idToNodeDict[identifier];

                if (drawingNode.Name != projFolder.Name)
                {
                    drawingNode.Name = projFolder.Name;
                    RaiseNameChangedEvent(drawingNode);
                }
            }
            else if (ShowDrawingsInModel && ShowProjectFolders)
            {
                // A missing folder triggers a rebuild only when both drawings and project folders
                // are shown.
                Refresh();
            }
        }
    }
    
    /// <summary>
    /// Plant 3D version of the handler above. It returns when no P3d project is open, and it uses
    /// the P3d form of the identifier (second argument true) for drawings and folders.
    /// </summary>
    private void HandleChangedP3dDrawingFolder(int rowId)
    {
        if (P3dPrjMng?.Project is null)
        {
            return;
        }

        PnPProjectItem projItem = P3dPrjMng.Project.GetProjectItem(rowId);

        if (projItem is PnPProjectDrawing projDwg)
        {
            string identifier = GenerateIdentifierForDrawingOrFolderNode(rowId, true);
            
            string newName = _prjMng.GetDrawingFileName(projDwg);

            if (_idToNodeDict.ContainsKey(identifier))
            {
                var drawingNode = _idToNodeDict[identifier];

                if (drawingNode.Name != newName)
                {
                    drawingNode.Name = newName;
                    RaiseNameChangedEvent(drawingNode);
                }
            }
            else if (ShowDrawingsInModel)
            {
                Refresh();
            }
        }
        else if (projItem is PnPProjectFolder projFolder)
        {
            string identifier = GenerateIdentifierForDrawingOrFolderNode(rowId, true);

            if (_idToNodeDict.ContainsKey(identifier))
            {
                var drawingNode = _idToNodeDict[identifier];

                if (drawingNode.Name != projFolder.Name)
                {
                    drawingNode.Name = projFolder.Name;
                    RaiseNameChangedEvent(drawingNode);
                }
            }
            else if (ShowDrawingsInModel && ShowProjectFolders)
            {
                Refresh();
            }
        }
    }

    /// <summary>
    /// Fills the root according to the data source. CurrentDrawing shows only the active document's
    /// drawing; Pid and P3d show drawings, or groups and equipment when drawings are hidden;
    /// Project always shows groups and equipment.
    /// </summary>
    private void ExploreRoot()
    {
        if (_modelDataSource == TreeDataModelSource.CurrentDrawing)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            if (doc is null)
                return;

            // Traced by case: a P&ID document goes on unless the source is P3d, a Piping document
            // goes on unless the source is Pid, and any other document type stops here.
            ProjectPartType docType = ProjectManager.GetDocumentProjectPart(doc);
            if (docType != ProjectPartType.PnId)
            {
                if (docType != ProjectPartType.Piping)
                {
                    return;
                }
                
                if (docType == ProjectPartType.Piping && ModelDataSource == TreeDataModelSource.Pid)
                {
                    return;
                }
            }
            else if (ModelDataSource == TreeDataModelSource.P3d)
            {
                return;
            }

            // The data links manager is chosen for the document's project part; without one the
            // drawing id cannot be resolved.
            var dlm = GetProjectPartDlm(docType);
            if (dlm is null) 
                return;

            try
            {
                //Currently showing only single drawing, the one passed: doc draw id 
                var drwId = dlm.GetDrawingId(doc.Database);

                // The active document's name is recorded in _currentDocName before its drawing is
                // explored.
                _currentDocName = doc.Name;

                // A P&ID document gives a Pid drawing node; the only other type that reaches here,
                // Piping, gives P3d.
                var drwType = docType == ProjectPartType.PnId ? 
                    Tree.DrawingDataNode.DrawingType.Pid 
                    : Tree.DrawingDataNode.DrawingType.P3d;

                ExploreDrawing(drwId, drwType, _rootNode);
            }
            catch (Exception ex)
            {
                // Failures while exploring the current drawing are logged, and the root is left as
                // far as it was built.
                Log.Error(ex);
            }
        }
        else if (ModelDataSource == TreeDataModelSource.Pid)
        {
            if (ShowDrawingsInModel)
            {
                ExplorePidDrawings();
            }
            else
            {
                ExplorePidPLGs(_rootNode);

                ExplorePidEquipmentGroup(_rootNode);
            }
        }
        else if (ModelDataSource == TreeDataModelSource.P3d)
        {
            if (ShowDrawingsInModel)
            {
                ExploreP3dDrawings();
            }
            else
            {
                ExploreP3dPLGs(_rootNode);

                ExploreP3dEquipmentGroup(_rootNode);
            }
        }
        else if (ModelDataSource == TreeDataModelSource.Project)
        {
            ExploreProjectPLGs(_rootNode);

            ExploreProjectEquipmentGroup(_rootNode);
        }
    }

    /// <summary>
    /// Adds one P3D folder node under the root and fills it with Plant 3D folders and drawings, or
    /// with a flat list of drawings when project folders are hidden.
    /// </summary>
    private void ExploreP3dDrawings()
    {
        if (P3dPrjMng is null || P3dDlm is null)
            return;

        var p3dFolderNode = new P3DFolderDataNode(this, _rootNode);
        _rootNode.AddNode(p3dFolderNode);

        // The folder node is registered in _idToNodeDict so that later lookups by identifier can
        // find it.
        AddNodeToDictionary(p3dFolderNode);

        if (ShowProjectFolders)
        {
            // Two passes over ProjectItems: folders are created first, then drawings, so folder
            // nodes are added before drawing nodes.
            foreach (PnPProjectItem projectItem in P3dPrjMng.Project.ProjectItems)
            {
                if (projectItem.ItemType != PnPProjectItemType.Folder)
                {
                    continue;
                }

                CreateNodeForProjectItem(p3dFolderNode, projectItem, true);
            }

            foreach (PnPProjectItem projectItem in P3dPrjMng.Project.ProjectItems)
            {
                if (projectItem.ItemType != PnPProjectItemType.Drawing)
                {
                    continue;
                }

                CreateNodeForProjectItem(p3dFolderNode, projectItem, true);
            }
        }
        else
        {
            var drawings = P3dPrjMng.GetDrawings();
            // With no drawings the P3D folder node stays under the root, empty.
            if (drawings == null) 
                return;

            foreach (DrawingFileProjectItem dwg in drawings)
            {
                // The drawing item's Id is mapped to the data links drawing id, which serves both
                // as the node key and as the project item row.
                var projectDrwId = P3dDlm.GetDrawingId(dwg.Id);
                var identifier = GenerateIdentifierForDrawingOrFolderNode(projectDrwId, true);

                // Only ids that resolve to a PnPProjectDrawing get a node; any other result is
                // skipped.
                if (P3dPrjMng.Project.GetProjectItem(projectDrwId) is PnPProjectDrawing projDwg)
                {
                    var name = _prjMng.GetDrawingFileName(projDwg);
                    CreateDrawingNode(
                        p3dFolderNode,
                        identifier,
                        name,
                        projectDrwId,
                        false,
                        DrawingDataNode.DrawingType.P3d,
                        projDwg.ResolvedFilePath
                    );
                }
            }
        }
    }
}
