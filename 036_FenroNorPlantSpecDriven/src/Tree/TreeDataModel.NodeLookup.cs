/*
 * Finds the tree node for a plant object, given its row id and usually its drawing id, and loads
 * only the branches needed to reach it. Each lookup first checks _idToNodeDict under a string
 * identifier built from the row id, the object type, a P3D marker and sometimes the drawing id. On
 * a miss, it asks the project part managers for the parent object, finds or loads that parent's
 * node, explores it, and checks the dictionary again, relying on exploration to register the
 * children. The identifier formats here must therefore match those used when nodes are added. The
 * same partial class also raises node and model events, zooms to objects, supplies class names and
 * images, and opens the palette settings editor.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.ClassImages;
using Autodesk.ProcessPower.DataLinks;
using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using SettingsManager = FenroNor.PlantProjectConfig.SettingsManager;
using DialogResult = System.Windows.Forms.DialogResult;

namespace FenroNor.PlantSpecDriven.Tree
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using FenroNor.ElriTor.Enums;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using log4net;

    internal partial class TreeDataModel : IDisposable
    {
        #region Fields

        /// <summary>
        /// Drawing nodes appear only for the Pid and P3d sources, and only when
        /// IncludeDrawingsInModel is set. Project and CurrentDrawing never show them, and any other
        /// enum value throws.
        /// </summary>
        private bool ShowDrawingsInModel => _modelDataSource switch
        {
            TreeDataModelSource.Pid => IncludeDrawingsInModel,
            TreeDataModelSource.P3d => IncludeDrawingsInModel,
            TreeDataModelSource.Project => false,
            TreeDataModelSource.CurrentDrawing => false,
            _ => throw new ArgumentOutOfRangeException()
        };

        /// <summary>
        /// Pipeline segments form their own tree level only in two cases: a Pid source with
        /// ShowPLSInTree, or a CurrentDrawing source whose drawing is a P&amp;ID with
        /// ShowPLSInTree. P3d and Project never show them, so there inline objects sit directly
        /// under their line group.
        /// </summary>
        private bool MustShowPLS => _modelDataSource switch
        {
            TreeDataModelSource.Pid => ShowPLSInTree,
            TreeDataModelSource.P3d => false,
            TreeDataModelSource.Project => false,
            TreeDataModelSource.CurrentDrawing => IsCurrentDrawingPID && ShowPLSInTree,
            _ => throw new ArgumentOutOfRangeException()
        };

        /// <summary>
        /// When true, line group identifiers carry the drawing id, so one line group gets a
        /// separate identifier for each drawing it appears under.
        /// </summary>
        private bool PLGFilteredByDwg => _modelDataSource == TreeDataModelSource.CurrentDrawing ||
                                         ShowDrawingsInModel;

        /// <summary>
        /// PidDlm goes through PidProjectPartManager without a null check. P3dDlm is null when the
        /// project has no piping part.
        /// </summary>
        private DataLinksManager PidDlm => _prjMng.PidProjectPartManager.DataLinksManager;
        private DataLinksManager P3dDlm => _prjMng.PipingProjectPartManager?.DataLinksManager;

        private PidProjectPartManager PidPrjMng => _prjMng.PidProjectPartManager;
        private PipingProjectPartManager P3dPrjMng => _prjMng.PipingProjectPartManager;

        #endregion

        #region Private methods

        /// <summary>
        /// Drawing and folder nodes share one identifier form. For example, row 42 gives "42", or
        /// "42_P3D" for a Plant 3D drawing. The P3D marker is a suffix here but a prefix on object
        /// identifiers, so the two forms never collide.
        /// </summary>
        private static string GenerateIdentifierForDrawingOrFolderNode(int rowId, bool isP3d = false) =>
            isP3d ? $"{rowId}_P3D" : $"{rowId}";

        /// <summary>
        /// The identifier is "{RowId}_{ObjectType}", with a "P3D_" prefix for Plant 3D objects. Row
        /// 42 gives "42_&lt;type&gt;" or "P3D_42_&lt;type&gt;". Every dictionary lookup for a
        /// non-group object in this file uses this form.
        /// </summary>
        private static string GenerateIdentifierForObject(PlantObjectId plantObjectId, bool isP3d = false) =>
            isP3d
                ? $"P3D_{plantObjectId.RowId}_{plantObjectId.ObjectType}"
                : $"{plantObjectId.RowId}_{plantObjectId.ObjectType}";

        /// <summary>
        /// Line group identifiers add the drawing id when PLGFilteredByDwg is true. For example,
        /// group 7 in drawing 3 gives "7_&lt;type&gt;_3", and without filtering it gives
        /// "7_&lt;type&gt;".
        /// </summary>
        private string GenerateIdentifierForPLG(PlantObjectId plantObjectId, int? dwgId, bool isP3d = false)
        {
            if (PLGFilteredByDwg)
            {
                // A missing drawing id is only logged. The method then falls through to the
                // identifier without a drawing suffix.
                if (!dwgId.HasValue)
                {
                    Log.Error("[GenerateIdentifierForPLG]: dwgId has no value");
                }
                else
                {
                    return isP3d
                        ? $"P3D_{plantObjectId.RowId}_{plantObjectId.ObjectType}_{dwgId.Value}"
                        : $"{plantObjectId.RowId}_{plantObjectId.ObjectType}_{dwgId.Value}";
                }
            }

            return isP3d
                ? $"P3D_{plantObjectId.RowId}_{plantObjectId.ObjectType}"
                : $"{plantObjectId.RowId}_{plantObjectId.ObjectType}";
        }

        /// <summary>
        /// The equipment container's identifier comes from its parent's identifier. Under drawing
        /// node "12" it is "12_Equipment", and directly under the root it is the root identifier
        /// plus "_Equipment".
        /// </summary>
        private static string GenerateIdentifierForEquipmentGroup(DataNode parentNode) =>
            parentNode.Identifier + "_Equipment";

        /// <summary>
        /// Each of these raisers sends this model and the node with one DataNodeAction. The
        /// null-conditional invoke means nothing happens when there are no subscribers.
        /// </summary>
        private void RaiseAddedEvent(DataNode node) =>
            DataNodeEvent?.Invoke(this, new DataNodeEventArgs(node, DataNodeAction.Added));

        private void RaiseExploredEvent(DataNode node) =>
            DataNodeEvent?.Invoke(this, new DataNodeEventArgs(node, DataNodeAction.Explored));

        private void RaiseDeletedEvent(DataNode node) =>
            DataNodeEvent?.Invoke(this, new DataNodeEventArgs(node, DataNodeAction.Deleted));

        private void RaiseNameChangedEvent(DataNode node) =>
            DataNodeEvent?.Invoke(this, new DataNodeEventArgs(node, DataNodeAction.NameChanged));

        private void RaiseCatalogDataStatusChangedEvent(DataNode node) => DataNodeEvent?.Invoke(this,
            new DataNodeEventArgs(node, DataNodeAction.CatalogDataStatusChanged));

        private void RaiseObjectLocationChangedEvent(DataNode node) => DataNodeEvent?.Invoke(this,
            new DataNodeEventArgs(node, DataNodeAction.ObjectLocationChanged));

        private void RaiseFilteredStatusChangedEvent(DataNode node) => DataNodeEvent?.Invoke(this,
            new DataNodeEventArgs(node, DataNodeAction.FilteredStatusChanged));

        private void RaiseReSortedChangedEvent(DataNode node) =>
            DataNodeEvent?.Invoke(this, new DataNodeEventArgs(node, DataNodeAction.ReSorted));

        /// <summary>
        /// The model-level events carry no data, only EventArgs.Empty.
        /// </summary>
        private void RaiseModelRefreshed() => ModelRefreshed?.Invoke(this, EventArgs.Empty);

        private void RaiseModelRefreshing() => ModelRefreshing?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Returns the P&amp;ID data links manager for PnId, or the piping one for Piping when a
        /// piping part exists. Every other case returns null.
        /// </summary>
        private DataLinksManager GetProjectPartDlm(ProjectPartType prjPartType)
        {
            if (prjPartType == ProjectPartType.PnId)
            {
                return _prjMng.PidProjectPartManager.DataLinksManager;
            }

            if (prjPartType == ProjectPartType.Piping && _prjMng.PipingProjectPartManager != null)
            {
                return _prjMng.PipingProjectPartManager.DataLinksManager;
            }

            return null;
        }

        /// <summary>
        /// Inline assets and instruments hang under their pipeline segment when MustShowPLS is
        /// true, and otherwise directly under the segment's line group. The method climbs from the
        /// object to the segment, and to the group if needed. It explores that parent and then
        /// looks the object up again by its own identifier.
        /// </summary>
        private DataNode FindLoadInlineObject(int rowId)
        {
            var pidDlm = PidDlm;
            var plantObjectId = GeneratePlantObjectId(rowId, PlantObjectType.Placed, ClassType.PID);
            var idFromInlineObject = GenerateIdentifierForObject(plantObjectId, false);

            if (_idToNodeDict.ContainsKey(idFromInlineObject))
            {
                return _idToNodeDict[idFromInlineObject];
            }

            //  Recherche PLS (dwgid place dans une PLG)
            var isReducer = pidDlm.IsObjectOfType(rowId, "Reducers");
            // GetInlineObjectPLS returns -1 when the object has no owning segment. In that case
            // the object cannot be placed in the tree and null is returned.
            var idPls = PidPrjMng.GetInlineObjectPLS(rowId, isReducer);

            if (idPls == -1)
            {
                return null;
            }

            // With the segment level shown, loading and exploring the segment node creates the
            // inline object's node as its child. If the object is not a direct child, control
            // drops to the final dictionary check.
            if (MustShowPLS)
            {
                var plsNode = FindLoadPipeLineSegment(idPls);

                if (plsNode == null)
                {
                    return null;
                }

                if (!plsNode.IsExplored)
                {
                    plsNode.Explore();
                }

                if (plsNode.HasChild(idFromInlineObject))
                {
                    return plsNode.GetChildNode(idFromInlineObject);
                }
            }
            else
            {
                // Without the segment level, the line group is found through the segment. The
                // drawing id is taken from the inline object itself, so the group node is searched
                // under that object's drawing.
                var pid2 = PidPrjMng.GetPipeLineGroupId(idPls);

                if (pid2 == -1)
                {
                    return null;
                }

                var dwgId = PidPrjMng.GetDrawingId(plantObjectId);
                var pidn1 = FindLoadPipeLineGroupNode(pid2, dwgId);

                if (pidn1 == null)
                {
                    return null;
                }

                if (!pidn1.IsExplored)
                {
                    pidn1.Explore();
                }
            }

            // This second check relies on the exploration above to register the object's node.
            if (_idToNodeDict.ContainsKey(idFromInlineObject))
            {
                return _idToNodeDict[idFromInlineObject];
            }

            return null;
        }

        /// <summary>
        /// An object that is not placed has no drawing of its own. It is reached by loading and
        /// exploring each placed owner returned by ACPDatabase.GetOwners, and owners that are not
        /// placed are skipped. A null ACP database returns null.
        /// </summary>
        private DataNode FindPIDNotPlacedObject(PlantObjectId pidObjId)
        {   
            var idObjPid = GenerateIdentifierForObject(pidObjId, false);

            if (_idToNodeDict.ContainsKey(idObjPid))
            {
                return _idToNodeDict[idObjPid];
            }

            var acpDb = PidPrjMng.Database.ACPDatabase;

            if (acpDb == null)
            {
                return null;
            }

            var owners = acpDb.GetOwners(pidObjId, false);

            foreach (var owner in owners)
            {
                if (owner.IsPlaced)
                {
                    // Each owner is resolved under its own drawing. An owner absent from the tree
                    // gives null, and the null-conditional call skips it.
                    var dwgId = ((int)owner.RowId).GetObjectDrawing(PidDlm);
                    var pidn1 = FindPIDPlacedObject((int)owner.RowId, dwgId);
                    pidn1?.Explore();
                }
            }

            // The object is found only if exploring one of its owners added its identifier to the
            // dictionary.
            if (_idToNodeDict.ContainsKey(idObjPid))
            {
                return _idToNodeDict[idObjPid];
            }

            return null;
        }

        /// <summary>
        /// This dispatches by P&amp;ID object type after a direct dictionary check. Line groups,
        /// equipment and nozzles use the given drawing id. Segments and inline objects work out
        /// their drawing themselves, and unknown or None types return null.
        /// </summary>
        private DataNode FindPIDPlacedObject(int rowId, int dwgId)
        {
            var pidObjId = GeneratePlantObjectId(rowId, PlantObjectType.Placed, ClassType.PID);
            var objType = GetPIDObjectType(pidObjId);

            if (objType == PidObjectType.None)
            {
                return null;
            }

            var idFromPidPlantObject = GenerateIdentifierForObject(pidObjId, false);

            if (_idToNodeDict.ContainsKey(idFromPidPlantObject))
            {
                return _idToNodeDict[idFromPidPlantObject];
            }

            switch (objType)
            {
                case PidObjectType.PipeLineGroup:
                {
                    return FindLoadPipeLineGroupNode(rowId, dwgId);
                }
                case PidObjectType.PipeLineSegment:
                {
                    return FindLoadPipeLineSegment(rowId);
                }
                case PidObjectType.InlineAsset:
                case PidObjectType.InlineInstrument:
                {
                    return FindLoadInlineObject(rowId);
                }
                case PidObjectType.Equipment:
                {
                    return FindLoadPIDEquipment(rowId, dwgId);
                }
                case PidObjectType.Nozzle:
                {
                    return FindLoadPIDNozzles(rowId, dwgId);
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pipe run components are found by loading their line group with ExploreAll rather than
        /// Explore. That way the component is reached at whatever depth it sits below the group.
        /// Objects that are not placed return null.
        /// </summary>
        private DataNode FindLoadPipeRunComponent(PlantObjectId poi, int dwgId)
        {
            if (_modelDataSource == TreeDataModelSource.Pid)
            {
                // Side effect: a Pid-sourced model is switched to P3d before the search, and this
                // stays in effect after the method returns, even when it returns null.
                SetModelDataSource(TreeDataModelSource.P3d);
            }

            if (poi.IsNotPlaced)
            {
                return null;
            }

            var idFromP3dPlantObject = GenerateIdentifierForObject(poi, true);

            if (_idToNodeDict.ContainsKey(idFromP3dPlantObject))
            {
                return _idToNodeDict[idFromP3dPlantObject];
            }

            var rowId = (int)poi.RowId;

            if (_modelDataSource == TreeDataModelSource.Project)
            {
                // In Project mode, ObjectLocation.None means the component has no P3D place in the
                // tree. The search then moves to the linked P&ID object given by pidObjId, using
                // that object's own drawing, or its owners when it is not placed.
                var objLocation = GetP3dObjectLocation(poi, P3dObjectType.PipeRunComponent, out var pidObjId);

                if (objLocation == ObjectLocation.None)
                {
                    if (pidObjId.IsPlaced)
                    {
                        var correspondingPidDwgId = ((int)pidObjId.RowId).GetObjectDrawing(PidDlm);
                        return FindPIDPlacedObject((int)pidObjId.RowId, correspondingPidDwgId);
                    }

                    if (pidObjId.IsNotPlaced)
                    {
                        return FindPIDNotPlacedObject(pidObjId);
                    }

                    return null;
                }
            }

            // GetPartPipeLineGroup returns -1 when the part has no line group, and then there is
            // no branch to load.
            var pid = P3dPrjMng.GetPartPipeLineGroup(rowId);

            if (pid == -1)
            {
                return null;
            }

            _rootNode.Explore();
            
            // With drawings shown, the P3D drawing node (for example "15_P3D") must exist after
            // the root is explored. Otherwise null is returned without further loading.
            if (ShowDrawingsInModel)
            {
                var idFromDwgIdOrFolder = GenerateIdentifierForDrawingOrFolderNode(dwgId, true);

                if (!_idToNodeDict.ContainsKey(idFromDwgIdOrFolder))
                {
                    return null;
                }

                _idToNodeDict[idFromDwgIdOrFolder].Explore();
            }

            // The group's PlantObjectId uses ClassType.PID, and isP3d is true. With drawing
            // filtering, group 9 in drawing 15 gives "P3D_9_<type>_15".
            var plantObjectId = GeneratePlantObjectId(pid, PlantObjectType.Placed, ClassType.PID);
            var idPlantObject = GenerateIdentifierForPLG(plantObjectId, dwgId, true);

            if (!_idToNodeDict.ContainsKey(idPlantObject))
            {
                return null;
            }

            _idToNodeDict[idPlantObject].ExploreAll();

            if (_idToNodeDict.ContainsKey(idFromP3dPlantObject))
            {
                return _idToNodeDict[idFromP3dPlantObject];
            }

            return null;
        }

        /// <summary>
        /// Returns the container node that holds equipment. It returns null when ShowEquipments is
        /// off, or when the drawing kind does not match a Pid or P3d source. With drawings shown,
        /// the path is root, then folder, then drawing node, then "&lt;drawing id&gt;_Equipment".
        /// Without drawings it is "&lt;root id&gt;_Equipment". Project and CurrentDrawing ignore
        /// both arguments.
        /// </summary>
        private DataNode FindEquipmentGroupNode(int dwgId, bool isP3DDrawing)
        {
            if (!ShowEquipments)
            {
                return null;
            }

            switch (_modelDataSource)
            {
                case TreeDataModelSource.Pid:
                    if (isP3DDrawing)
                    {
                        return null;
                    }
                    
                    _rootNode.Explore();
                
                    if (ShowDrawingsInModel)
                    {
                        DataNode pidFolderNode;

                        // If exploring the root did not produce the folder node, one is created
                        // here.
                        if (_rootNode.HasChild("PIDFolder"))
                        {
                            pidFolderNode = _rootNode.GetChildNode("PIDFolder");
                        }
                        else
                        {
                            // The new folder is both attached to the root and registered in the
                            // dictionary. Later calls then find it through HasChild and identifier
                            // lookups instead of creating a duplicate.
                            pidFolderNode = new PIDFolderDataNode(this, _rootNode);
                            _rootNode.AddNode(pidFolderNode);
                            AddNodeToDictionary(pidFolderNode);
                        }

                        pidFolderNode.Explore();

                        // After the folder is explored, the drawing node is looked up in the
                        // model-wide dictionary under its plain row-id identifier.
                        var idDwgOrFolder = GenerateIdentifierForDrawingOrFolderNode(dwgId, false);

                        if (_idToNodeDict.ContainsKey(idDwgOrFolder))
                        {
                            var pidDwgOrFolderNode = _idToNodeDict[idDwgOrFolder];
                            pidDwgOrFolderNode.Explore();

                            var idPids = GenerateIdentifierForEquipmentGroup(pidDwgOrFolderNode);

                            if (_idToNodeDict.ContainsKey(idPids))
                            {
                                return _idToNodeDict[idPids];
                            }
                        }
                        else
                        {
                            // A drawing missing from the tree gives null at once. A drawing
                            // present without an equipment group falls to the break and then the
                            // final null.
                            return null;
                        }
                    }
                    else
                    {
                        var idPids = GenerateIdentifierForEquipmentGroup(_rootNode);
                        
                        if (_idToNodeDict.ContainsKey(idPids))
                        {
                            return _idToNodeDict[idPids];
                        }
                    }

                    break;

                case TreeDataModelSource.P3d:
                    if (!isP3DDrawing)
                    {
                        return null;
                    }

                    // This mirrors the Pid branch, but uses the "P3dFolder" child and the "_P3D"
                    // drawing identifier.
                    _rootNode.Explore();

                    if (ShowDrawingsInModel)
                    {
                        DataNode p3dFolderNode;

                        if (_rootNode.HasChild("P3dFolder"))
                        {
                            p3dFolderNode = _rootNode.GetChildNode("P3dFolder");
                        }
                        else
                        {
                            p3dFolderNode = new P3DFolderDataNode(this, _rootNode);
                            _rootNode.AddNode(p3dFolderNode);
                            AddNodeToDictionary(p3dFolderNode);
                        }

                        p3dFolderNode.Explore();

                        var idDwgOrFolder = GenerateIdentifierForDrawingOrFolderNode(dwgId, true);

                        if (_idToNodeDict.ContainsKey(idDwgOrFolder))
                        {
                            var p3dDwgOrFolderNode = _idToNodeDict[idDwgOrFolder];
                            p3dDwgOrFolderNode.Explore();

                            var idPids = GenerateIdentifierForEquipmentGroup(p3dDwgOrFolderNode);

                            if (_idToNodeDict.ContainsKey(idPids))
                            {
                                return _idToNodeDict[idPids];
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        var idPids = GenerateIdentifierForEquipmentGroup(_rootNode);

                        if (_idToNodeDict.ContainsKey(idPids))
                        {
                            return _idToNodeDict[idPids];
                        }
                    }

                    break;
                // The Project source has no drawing level, so the equipment group sits directly
                // under the root.
                case TreeDataModelSource.Project:
                {
                    Log.Debug("----------------------------------------------------------------");
                    _rootNode.Explore();
                    var idPids = GenerateIdentifierForEquipmentGroup(_rootNode);

                    if (_idToNodeDict.ContainsKey(idPids))
                    {
                        return _idToNodeDict[idPids];
                    }

                    break;
                }
                // CurrentDrawing also keys the equipment group directly off the root identifier.
                case TreeDataModelSource.CurrentDrawing:
                {
                    _rootNode.Explore();
                    var idPids = GenerateIdentifierForEquipmentGroup(_rootNode);

                    if (_idToNodeDict.ContainsKey(idPids))
                    {
                        return _idToNodeDict[idPids];
                    }

                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// A P3D nozzle sits under its equipment. The method resolves the equipment row through
        /// P3dPrjMng, then loads and explores the equipment node before looking up the nozzle. It
        /// returns null when nozzles are hidden, there is no piping part, or the nozzle has no
        /// equipment (-1).
        /// </summary>
        private DataNode FindLoadP3DNozzle(PlantObjectId poi, int dwgId)
        {
            if (!ShowNozzles)
            {
                return null;
            }
            
            if (P3dPrjMng == null)
            {
                return null;
            }

            var pi = (int)poi.RowId;

            var equipmentRowId = P3dPrjMng.GetNozzleEquipment(pi);

            if (equipmentRowId == -1)
            {
                return null;
            }

            // The equipment's PlantObjectId is built with ClassType.PID, just like the other P3D
            // identifiers in this file.
            var equipmentId = GeneratePlantObjectId(equipmentRowId, PlantObjectType.Placed, ClassType.PID);
            var equipmentNode = FindLoadP3DEquipment(equipmentId, dwgId);

            if (equipmentNode == null)
            {
                return null;
            }

            if (!equipmentNode.IsExplored)
            {
                equipmentNode.Explore();
            }
                        
            var idFromP3dPlantObject = GenerateIdentifierForObject(poi, true);

            if (_idToNodeDict.ContainsKey(idFromP3dPlantObject))
            {
                return _idToNodeDict[idFromP3dPlantObject];
            }
            
            // The Project-mode fallback to the linked P&ID object is reached only when the
            // equipment node was found but the nozzle was not under it.
            if (_modelDataSource == TreeDataModelSource.Project)
            {
                var objLocation = GetP3dObjectLocation(poi, P3dObjectType.Nozzle, out var pidObjId);

                if (objLocation == ObjectLocation.None)
                {
                    if (pidObjId.IsPlaced)
                    {
                        var correspondingPidDwgId = ((int)pidObjId.RowId).GetObjectDrawing(PidDlm);
                        return FindPIDPlacedObject((int)pidObjId.RowId, correspondingPidDwgId);
                    }

                    if (pidObjId.IsNotPlaced)
                    {
                        return FindPIDNotPlacedObject(pidObjId);
                    }

                    return null;
                }
            }
           
            return null;
        }

        /// <summary>
        /// This asks for the equipment group of a P3D drawing. With a Pid source,
        /// FindEquipmentGroupNode rejects P3D drawings, so this returns null unless the source was
        /// switched first, as FindLoadP3DObject does.
        /// </summary>
        private DataNode FindLoadP3DEquipment(PlantObjectId poi, int dwgId)
        {
            var equipmentGrpNode = FindEquipmentGroupNode(dwgId, true);

            if (equipmentGrpNode == null)
            {
                return null;
            }

            equipmentGrpNode.Explore();
           
            var idFromP3dPlantObject = GenerateIdentifierForObject(poi, true);

            if (_idToNodeDict.ContainsKey(idFromP3dPlantObject))
            {
                return _idToNodeDict[idFromP3dPlantObject];
            }
            
            // In Project mode, a piece of equipment with no P3D location falls back to its linked
            // P&ID object. This fallback is reached only if the equipment group exists.
            if (_modelDataSource == TreeDataModelSource.Project)
            {
                var objLocation = GetP3dObjectLocation(poi, P3dObjectType.Equipment, out var pidObjId);

                if (objLocation == ObjectLocation.None)
                {
                    if (pidObjId.IsPlaced)
                    {
                        var correspondingPidDwgId = ((int)pidObjId.RowId).GetObjectDrawing(PidDlm);
                        return FindPIDPlacedObject((int)pidObjId.RowId, correspondingPidDwgId);
                    }

                    if (pidObjId.IsNotPlaced)
                    {
                        return FindPIDNotPlacedObject(pidObjId);
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Entry point for Plant 3D objects. It switches a Pid-sourced model to P3d, classifies the
        /// row, and dispatches to the pipe run component, equipment or nozzle lookup. Any other P3D
        /// type returns null.
        /// </summary>
        private DataNode FindLoadP3DObject(int rowId, int dwgId)
        {
            if (_modelDataSource == TreeDataModelSource.Pid)
            {
                SetModelDataSource(TreeDataModelSource.P3d);
            }
            
            var poi = GeneratePlantObjectId(rowId, PlantObjectType.Placed, ClassType.PID);
            var p3dObjectType = GetP3dObjectType(poi);

            if (p3dObjectType == P3dObjectType.PipeRunComponent)
            {
                return FindLoadPipeRunComponent(poi, dwgId);
            }

            if (p3dObjectType == P3dObjectType.Equipment)
            {
                return FindLoadP3DEquipment(poi, dwgId);
            }

            if (p3dObjectType == P3dObjectType.Nozzle)
            {
                return FindLoadP3DNozzle(poi, dwgId);
            }

            return null;
        }

        /// <summary>
        /// The root is explored first so that top-level groups, or the drawing nodes, exist. When
        /// PLGFilteredByDwg is true the key includes the drawing id, so the same group row can have
        /// one node per drawing.
        /// </summary>
        private DataNode FindLoadPipeLineGroupNode(int plgId, int dwgId)
        {
            if (!_rootNode.IsExplored)
            {
                _rootNode.Explore();
            }

            var plgObjId = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.PID);
            var idFromPlgRowId = GenerateIdentifierForPLG(plgObjId, dwgId, false);

            if (_idToNodeDict.ContainsKey(idFromPlgRowId))
            {
                return _idToNodeDict[idFromPlgRowId];
            }
            
            // With drawings shown, line groups live under drawing nodes. A drawing id of -1 cannot
            // be resolved, and an unexplored drawing node is explored to register its groups.
            if (ShowDrawingsInModel)
            {
                if (dwgId == -1)
                {
                    return null;
                }

                var idFromDwgId = GenerateIdentifierForDrawingOrFolderNode(dwgId, false);

                if (_idToNodeDict.ContainsKey(idFromDwgId))
                {
                    var dwgNode = _idToNodeDict[idFromDwgId];
                    if (!dwgNode.IsExplored)
                    {
                        dwgNode.Explore();
                    }
                }
            }

            if (_idToNodeDict.ContainsKey(idFromPlgRowId))
            {
                return _idToNodeDict[idFromPlgRowId];
            }

            return null;
        }

        /// <summary>
        /// A segment is reached through its line group. GetPipeLineGroupId gives the group, or -1
        /// for none. GetDrawingId gives the segment's drawing, which selects the right group node
        /// when groups are split per drawing.
        /// </summary>
        private DataNode FindLoadPipeLineSegment(int plsId)
        {
            var plsObjId = GeneratePlantObjectId(plsId, PlantObjectType.Placed, ClassType.PID);
            var idFromPlsRowId = GenerateIdentifierForObject(plsObjId, false);

            if (_idToNodeDict.ContainsKey(idFromPlsRowId))
            {
                return _idToNodeDict[idFromPlsRowId];
            }

            var pid = PidPrjMng.GetPipeLineGroupId(plsId);

            if (pid == -1)
            {
                return null;
            }

            var dwgId = PidPrjMng.GetDrawingId(plsObjId);
            var pidn1 = FindLoadPipeLineGroupNode(pid, dwgId);

            if (pidn1 == null)
            {
                return null;
            }

            if (!pidn1.IsExplored)
            {
                pidn1.Explore();
            }

            if (_idToNodeDict.ContainsKey(idFromPlsRowId))
            {
                return _idToNodeDict[idFromPlsRowId];
            }

            return null;
        }

        /// <summary>
        /// A P&amp;ID nozzle sits under its equipment. The equipment row comes from PidPrjMng, and
        /// -1 means none. The equipment node is loaded with the nozzle's drawing id and explored
        /// before the nozzle is looked up.
        /// </summary>
        private DataNode FindLoadPIDNozzles(int rowId, int dwgId)
        {
            if (!ShowNozzles)
            {
                return null;
            }
            
            var equipmentId = PidPrjMng.GetNozzleEquipment(rowId);

            if (equipmentId == -1)
            {
                return null;
            }

            var equipmentNode = FindLoadPIDEquipment(equipmentId, dwgId);

            if (equipmentNode == null)
            {
                return null;
            }

            if (!equipmentNode.IsExplored)
            {
                equipmentNode.Explore();
            }
            
            var idFromPidPlantObject = GenerateIdentifierForObject(GeneratePlantObjectId(rowId, PlantObjectType.Placed, ClassType.PID), false);

            if (_idToNodeDict.ContainsKey(idFromPidPlantObject))
            {
                return _idToNodeDict[idFromPidPlantObject];
            }
            
            return null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Maps the node's tree type to the matching P&amp;ID object type and hands off to the
        /// PlantObjectId overload. Node types outside the six listed return null.
        /// </summary>
        internal List<int> GetCorrespondingP3DObjects(ObjectDataNode objDataNode)
        {
            List<int> correspondingPids = null;

            switch (objDataNode.NodeType)
            {
                case DataNodeType.PipeLineGroup:
                {
                    return GetCorrespondingP3DObjects(objDataNode.PlantObjectId, PidObjectType.PipeLineGroup);
                }

                case DataNodeType.PipeLineSegment:
                {
                    return GetCorrespondingP3DObjects(objDataNode.PlantObjectId, PidObjectType.PipeLineSegment);
                }

                case DataNodeType.InlineAsset:
                {
                    return GetCorrespondingP3DObjects(objDataNode.PlantObjectId, PidObjectType.InlineAsset);
                }

                case DataNodeType.InlineInstrument:
                {
                    return GetCorrespondingP3DObjects(objDataNode.PlantObjectId, PidObjectType.InlineInstrument);
                }

                case DataNodeType.Equipment:
                {
                    return GetCorrespondingP3DObjects(objDataNode.PlantObjectId, PidObjectType.Equipment);
                }

                case DataNodeType.Nozzle:
                {
                    return GetCorrespondingP3DObjects(objDataNode.PlantObjectId, PidObjectType.Nozzle);
                }
            }

            return correspondingPids;
        }

        /// <summary>
        /// Zooms in the given document and block table record with the given scale factor. Failures
        /// are logged and rethrown, so callers still see them.
        /// </summary>
        internal void ZoomOntoP3DObject(PlantObjectId p3dObjId, Document currentDocument,
            BlockTableRecord blockTableRecord, double zoomScaleFact = 1.25)
        {
            try
            {
                _prjMng.ZoomObject(p3dObjId, true, currentDocument, blockTableRecord, zoomScaleFact);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// For a P&amp;ID node, this zooms to the matching P3D object: segments pass true, while
        /// equipment, inline objects and nozzles pass false. Line groups and other P&amp;ID types
        /// do nothing. A P3D node is zoomed directly, but only when ConfigsMng is present, even
        /// though that path does not use it.
        /// </summary>
        internal void ZoomOntoP3DObject(ObjectDataNode dataNode)
        {
            try
            {
                if (_prjMng.ConfigsMng == null)
                {
                    return;
                }
                
                if (dataNode.IsPidObject)
                {
                    if (dataNode.NodeType == DataNodeType.Equipment ||
                        dataNode.NodeType == DataNodeType.InlineAsset ||
                        dataNode.NodeType == DataNodeType.InlineInstrument ||
                        dataNode.NodeType == DataNodeType.Nozzle)
                    {
                        _prjMng.ConfigsMng.ZoomCorrespondingP3DObject(dataNode.PlantObjectId, false);
                    }
                    else if (dataNode.NodeType == DataNodeType.PipeLineSegment)
                    {
                        _prjMng.ConfigsMng.ZoomCorrespondingP3DObject(dataNode.PlantObjectId, true);
                    }
                }
                else if (dataNode.IsP3DObject)
                {
                    _prjMng.ZoomObject(dataNode.PlantObjectId, true, true, true);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// This mirrors ZoomOntoP3DObject. A P&amp;ID node zooms in place, and a P3D node zooms to
        /// its matching P&amp;ID object through ConfigsMng.
        /// </summary>
        internal void ZoomOntoPIDObject(ObjectDataNode dataNode)
        {
            try
            {
                if (_prjMng.ConfigsMng == null)
                {
                    return;
                }
                
                if (dataNode.IsPidObject)
                {
                    _prjMng.ZoomObject(dataNode.PlantObjectId, false, true, true);
                }
                else if (dataNode.IsP3DObject)
                {
                    _prjMng.ConfigsMng.ZoomCorrespondingPIDObject(dataNode.PlantObjectId);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns the first AcPpObjectId that the matching data links manager knows for the node's
        /// row. It returns null when no manager is available (a P3D node without a piping part),
        /// the id is invalid, or the list is empty.
        /// </summary>
        internal PpObjectId? GetPpObjectIdForViewer(ObjectDataNode dataNode)
        {
            PpObjectId? pp;
            pp = null;
            var pid = PlantObjectId.Null;

            DataLinksManager dlm = null;

            try
            {
                dlm = dataNode.IsPidObject ? PidDlm : P3dDlm;

                if (dlm != null)
                {
                    pid = dataNode.PlantObjectId;

                    if (pid.IsValid)
                    {
                        var rowId = (int)pid.RowId;
                        var oids = dlm.FindAcPpObjectIds(rowId);

                        // This property pattern covers both a null collection and an empty one
                        // whose First node is null.
                        if (oids is { First: not null })
                        {
                            pp = oids.First.Value;
                        }
                    }
                }
                
                return pp;
            }
            catch (Exception e)
            {
                // Exceptions never escape this method. They are logged only when the object is an
                // engineering or non-engineering item, and null is returned in every failure case.
                if (dlm != null && pid.IsValid)
                {
                    if (dlm.IsObjectOfType(pid, "EngineeringItems") ||
                        dlm.IsObjectOfType(pid, "NonEngineeringItems"))
                    {
                        Log.Error(e.Message, e);
                    }
                }

                pp = null;
                return pp;
            }
        }

        /// <summary>
        /// Returns null when the relevant project part manager is missing.
        /// </summary>
        internal string GetObjectClassName(PlantObjectId plantObjectId, bool isP3D = false)
        {
            if (isP3D)
            {
                return P3dPrjMng?.GetObjectClassname(plantObjectId);
            }
            
            return PidPrjMng?.GetObjectClassname(plantObjectId);
        }
        
        /// <summary>
        /// The class definition is looked up by the object's class name in the matching part's
        /// database. It is null when that part manager is missing.
        /// </summary>
        internal IClassDefinition GetObjectClassDefinition(PlantObjectId plantObjectId, bool isP3D)
        {
            if (isP3D)
            {
                if (P3dPrjMng != null)
                {
                    var objClassName = P3dPrjMng.GetObjectClassname(plantObjectId);
                    return P3dPrjMng.Database.GetClassDefinition(objClassName);
                }
            }
            else
            {
                if (PidPrjMng != null)
                {
                    var objClassName = PidPrjMng.GetObjectClassname(plantObjectId);
                    return PidPrjMng.Database.GetClassDefinition(objClassName);
                }
            }

            return null;
        }

        /// <summary>
        /// If a class has no image, the method walks up its parent classes until one has an image
        /// or the name runs out. A found ancestor image is cached under the original class name.
        /// For example, if A has none and its parent B does, B's image is stored for A, and the
        /// next call for A finds it directly.
        /// </summary>
        internal Image GetObjectTreeImage(PlantObjectId plantObjectId, bool isP3D)
        {
            var objClassName = GetObjectClassName(plantObjectId, isP3D);
            var firstClassName = objClassName;

            if (string.IsNullOrEmpty(objClassName))
            {
                return null;
            }

            var img = ClassImagesProvider.GetClassImage(objClassName, isP3D);

            // The loop stops when GetParentClassName yields a null or empty name. The image lookup
            // for that last name still runs before the condition is checked again.
            while (img == null && !string.IsNullOrEmpty(objClassName))
            {
                objClassName = GetParentClassName(objClassName, isP3D);
                img = ClassImagesProvider.GetClassImage(objClassName, isP3D);
                if (img != null)
                {
                    ClassImagesProvider.SetClassImage(firstClassName, isP3D, img);
                    return img;
                }
            }

            return img;
        }

        internal void ShowTreeSettings()
        {
            if (_prjMng == null)
            {
                return;
            }

            // The configuration property is reset to null and then read back. A null result ends
            // the method before anything is opened.
            SettingsManager.Instance.PaletteSettingsConfiguration = null;
            var psdSetts = SettingsManager.Instance.PaletteSettingsConfiguration;

            if (psdSetts == null)
            {
                return;
            }
            
            // If the zip cannot be opened, the method returns outside the try. CloseZipFile and
            // re-enabling the file monitor therefore run only after a successful open.
            if (!SettingsManager.Instance.OpenZipFile())
            {
                return;
            }
            
            try
            {
                // File change monitoring is off while the editor is open and is turned back on in
                // the finally block, even if the dialog throws.
                FileChangeMonitor.Enabled = false;
            
                using var settsEditor = new PaletteSettingsEditor(_prjMng, psdSetts);
                settsEditor.ReadOnly = false;

                // Only an OK result notifies listeners and then rebuilds the tree through Refresh,
                // in that order. Cancel leaves the model untouched.
                if (settsEditor.ShowDialog() == DialogResult.OK)
                {
                    PaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
                    Refresh();
                }
            }
            finally
            {
                SettingsManager.Instance.CloseZipFile();
                FileChangeMonitor.Enabled = true;
            }
        }

        /// <summary>
        /// Forwards to the configs manager, and does nothing when the project manager or its
        /// configs manager is null.
        /// </summary>
        internal void UpdateSpecDataInActiveDrawing()
        {
            _prjMng?.ConfigsMng?.UpdateSpecDataInActiveDrawing();
        }

        /// <summary>
        /// Project-wide counterpart of the active-drawing update, with the same null handling.
        /// </summary>
        internal void UpdateSpecDataProject()
        {
            _prjMng?.ConfigsMng?.UpdateSpecDataInProject();
        }

        #endregion
    }
}
