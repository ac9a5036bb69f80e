/*
 * Builds and maintains the plant tree's node collection for P&ID and P3D objects. The create
 * methods construct a typed node, attach it to its parent, register it in _idToNodeDict under its
 * identifier and optionally raise an added event; AddNodeToDictionary and DeleteNode keep that
 * dictionary in step with the parent-child links. Whether a node is created and what it is called
 * come from the palette settings, evaluated per class definition, with default names from the
 * project managers as fallback. Location, catalog status and P3D correspondence lookups are routed
 * to the active spec, equipment or nozzle config handler according to the object type, and the
 * cached-event lookups scan _cachedEvents.
 */
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

using DevExpress.XtraEditors;

using log4net;


using System;
using System.Collections.Generic;

using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree;

internal partial class TreeDataModel: IDisposable
{
    #region Private methods

    /// <summary>
    /// Expands a placed inline instrument by adding one child node per object related to it in the
    /// Main relationship role; an unplaced instrument or a missing plant database leaves the node
    /// without children.
    /// </summary>
    private void ExploreInlineInstrumentsNode(DataNode node)
    {
        // Both the runtime type and the NodeType value must agree; a node passing only one of the
        // two checks is rejected with an ArgumentException.
        if (node is not InlineInstrumentDataNode instrDataNode || node.NodeType != DataNodeType.InlineInstrument)
            throw new ArgumentException("Unexpected node type");

        if (instrDataNode.PlantObjectId.IsNotPlaced)
            return;

        var plantDataAccessor = PidPrjMng.Database.ACPDatabase;
        if (plantDataAccessor == null)
            return;

        var relationships = plantDataAccessor.GetRelationships(instrDataNode.PlantObjectId, RelationshipRole.Main, false);
        foreach (var rs in relationships)
        {
            var identif = GenerateIdentifierForObject(rs.RelatedPlantObjectId, false);
            // Children built here pass false for isReducer and for raiseAddedEvent, so no added
            // event is raised for them from this method.
            CreateInlineInstrumentDataNode(node, identif, rs.RelatedPlantObjectId, false, false);
        }
    }

    /// <summary>
    /// Removes a node and its whole subtree by identifier; an identifier not in the dictionary is
    /// ignored, so repeated deletes are harmless.
    /// </summary>
    private void DeleteNode(string identif)
    {
        if (!_idToNodeDict.ContainsKey(identif))
            return;

        var node = _idToNodeDict[identif];

        // Always deletes the first child and loops until none remain, relying on each recursive
        // call detaching that child from this node so ChildCount falls; descendants therefore
        // leave the dictionary and raise their deleted events before their parent.
        while (node.ChildCount > 0)
            DeleteNode(node.FirstChild.Identifier);

        node.ParentNode.DeleteNode(node);
        _idToNodeDict.Remove(identif);

        // The deleted event is raised only after the node is both detached from its parent and
        // removed from the dictionary.
        RaiseDeletedEvent(node);
    }

    /// <summary>
    /// Validity is judged by identifier alone: a node counts as valid while any node with the same
    /// identifier is registered.
    /// </summary>
    private bool IsNodeValid(DataNode node) => _idToNodeDict.ContainsKey(node.Identifier);

    /// <summary>
    /// Registers a node by identifier. If the identifier is already taken, the registered node and
    /// its subtree are deleted first (removed from its own parent, unregistered, deleted event
    /// raised), so the new node replaces it rather than coexisting with it.
    /// </summary>
    private void AddNodeToDictionary(DataNode node)
    {
        if (_idToNodeDict.ContainsKey(node.Identifier))
        {
            Log.Warn($"[AddNodeToDictionary] - Node already in dict - it will be deleted: {node.Identifier}");

            if (node.ParentNode != null) Log.Warn($"[AddNodeToDictionary] - node parent: {node.ParentNode.Identifier}");
            if (_idToNodeDict[node.Identifier].ParentNode != null) Log.Warn($"[AddNodeToDictionary] - existing node parent: {_idToNodeDict[node.Identifier].ParentNode.Identifier}");
            // DeleteNode looks the identifier up in the dictionary, so it removes the previously
            // registered node, not the node passed in, which the create methods have already
            // attached to its parent.
            DeleteNode(node.Identifier);
        }
        _idToNodeDict[node.Identifier] = node;
    }

    /// <summary>
    /// Adds inline asset or inline instrument child nodes for the given row ids; a null or empty
    /// array does nothing, and rows of any other type are skipped.
    /// </summary>
    private void AddInlineObject(
        DataLinksManager dlm,
        DataNode parentNode,
        PnPRowIdArray rowIdArray,
        bool isEndLineObject,
        int plsId,
        bool raiseAddedEvent
        )
    {
        if (rowIdArray == null || rowIdArray.Count <= 0)
            return;

        foreach (int rowId in rowIdArray)
        {
            var isInlineAsset = dlm.IsObjectOfType(rowId, "InLineAssets");
            var isInlineInstr = dlm.IsObjectOfType(rowId, "InlineInstruments");

            if (isInlineAsset || isInlineInstr)
            {
                var plantObjId = GeneratePlantObjectId(rowId, PlantObjectType.Placed, FenroNor.ElriTor.Enums.ClassType.PID);
                var identif = GenerateIdentifierForObject(plantObjId, false);
                var isReducer = dlm.IsObjectOfType(rowId, "Reducers");
                // Objects whose identifier is already registered are skipped, so calling this
                // again for the same rows does not duplicate nodes.
                var skipObject = _idToNodeDict.ContainsKey(identif);
                // For end-line objects the object's PLS must match plsId: with plsId 42, an object
                // reporting 42 is added, while one reporting 17, or -1 when no PLS is found, is
                // skipped.
                if (isEndLineObject)
                {
                    var objLineNoId = PidPrjMng.GetInlineObjectPLS(rowId, isReducer, false, false);

                    if (objLineNoId == -1 || plsId != objLineNoId)
                        skipObject = true;
                }

                if (!skipObject)
                {
                    // The asset check comes first, so a row that is of both types becomes an asset
                    // node.
                    if (isInlineAsset)
                        CreateInlineAssetDataNode(parentNode, identif, plantObjId, isReducer, raiseAddedEvent);
                    else if (isInlineInstr)
                        CreateInlineInstrumentDataNode(parentNode, identif, plantObjId, isReducer, raiseAddedEvent);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first cached relationship event with exactly this ordered pair, or null; the
    /// order matters, so a cached (5, 9) does not match a lookup for (9, 5).
    /// </summary>
    private PidRelationshipEventInfo? GetCachedRelationshipEventInfo(int rowId1, int rowId2)
    {
        foreach (var item in _cachedEvents)
        {
            if (item is PidRelationshipEventInfo rsItem)
            {
                if (rsItem.RowId1 == rowId1 && rsItem.RowId2 == rowId2)
                    return rsItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first cached P&amp;ID object event with this row id, or null; earlier entries in
    /// _cachedEvents take precedence and the scan is linear in the cache size.
    /// </summary>
    private EventInfo? GetCachedPidObjectEventInfo(int rowId)
    {
        foreach (var item in _cachedEvents)
        {
            if (item is PidObjectEventInfo objItem)
            {
                if (objItem.RowId == rowId)
                    return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Same scan as the P&amp;ID lookup, restricted to P3D object events.
    /// </summary>
    private EventInfo? GetCachedPartObjectEventInfo(int rowId)
    {
        foreach (var item in _cachedEvents)
        {
            if (item is P3dObjectEventInfo objItem)
            {
                if (objItem.RowId == rowId)
                    return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Same scan, restricted to pipe line group events.
    /// </summary>
    private EventInfo? GetCachedPipeLineGroupEventInfo(int rowId)
    {
        foreach (var item in _cachedEvents)
        {
            if (item is PidPipeLineGroupEventInfo objItem)
            {
                if (objItem.RowId == rowId)
                    return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Same scan, restricted to drawing folder events.
    /// </summary>
    private EventInfo? GetCachedDrawingEventInfo(int rowId)
    {
        foreach (var item in _cachedEvents)
        {
            if (item is DrawingFolderEventInfo objItem)
            {
                if (objItem.RowId == rowId)
                    return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when the project manager for the requested side is not available.
    /// </summary>
    private string? GetParentClassName(string className, bool isP3D)
    {
        if (isP3D)
        {
            if (P3dPrjMng != null)
                return P3dPrjMng.GetParentClassName(className);
        }
        else
        {
            if (PidPrjMng != null)
                return PidPrjMng.GetParentClassName(className);
        }

        return null;
    }

    /// <summary>
    /// Checks whether the object is included in the object filter palette,
    /// if the object is P&ID, the class filter of P&ID is checked, otherwise the P3D class filter is checked
    /// </summary>
    /// <param name="plantObjectId"></param>
    /// <param name="isP3D"></param>
    /// <returns></returns>
    private bool IsObjectIncluded(PlantObjectId plantObjectId, bool isP3D = false)
    {
        // Decision order: an invalid id is excluded; missing palette settings or class definition
        // include the object; an explicitly excluded class excludes it; an empty filter or no
        // evaluator includes it; otherwise the filter evaluator's Fit result decides.
        bool isIncluded = true;

        if (!plantObjectId.IsValid)
        {
            isIncluded = false;
            return isIncluded;
        }

        PaletteSettings paletteSettings = SettingsManager.Instance.PaletteSettingsConfiguration;

        if (paletteSettings == null)
        {
            isIncluded = true;
            return isIncluded;
        }

        var classDef = GetObjectClassDefinition(plantObjectId, isP3D);
        if (classDef == null)
        {
            isIncluded = true;
            return isIncluded;
        }
        // Class exclusion is checked before the filter expression, so an excluded class is
        // rejected without evaluating any filter.
        if (paletteSettings.IsClassExcluded(classDef, isP3D))
        {
            isIncluded = false;
            return isIncluded;
        }
        string classFilter = paletteSettings.GetClassFilter(classDef, isP3D);
        if (string.IsNullOrEmpty(classFilter))
            return isIncluded;
        // The evaluator comes from _paletteSettingsCache for this class definition and filter
        // text.
        var evaluator = _paletteSettingsCache.GetFilterEvaluator(classDef, classFilter);
        if (evaluator == null)
            return isIncluded;

        IObjectDataAccessor dataAccessor;
        // The property accessor reads from the P3D or P&ID project manager, matching the side
        // whose class definition and filter were used.
        if (isP3D) dataAccessor = P3dPrjMng;
        else dataAccessor = PidPrjMng;

        ObjectPropertyAccessor objPropAccessor = null;

        try
        {
            objPropAccessor = new ObjectPropertyAccessor(dataAccessor, plantObjectId);
            isIncluded = evaluator.Fit(objPropAccessor);
            return isIncluded;
        }
        catch (FormatException)
        {
            isIncluded = false;
            return isIncluded;
        }
        catch (Exception ex)
        {
            Log.Error($"<{objPropAccessor}>, <{dataAccessor}>, <{plantObjectId}>, <{classFilter}>, <{classDef}>, <{evaluator}>", ex);
            isIncluded = false;
            return isIncluded;
        }
    }

    /// <summary>
    /// All Create*Name helpers delegate to GenerateObjectName and differ only in the P3D flag: the
    /// P3d variants and CreatePartName pass true, the rest false.
    /// </summary>
    private string CreatePipeLineSegmentName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, false);

    private string CreatePipeLineGroupName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, false);

    private string CreateP3dPipeLineGroupName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, true);

    private string CreateEquipmentName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, false);

    private string CreateP3dEquipmentName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, true);

    private string? CreateNozzleName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, false);

    private string? CreateP3dNozzleName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, true);

    private string? CreateInlineObjectName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, false);

    private string? CreatePartName(PlantObjectId plantObjId) => GenerateObjectName(plantObjId, true);

    /// <summary>
    /// Resolves a display name: the class expression from the palette settings is evaluated against
    /// the object's properties and its ToString result is used when non-empty; otherwise the
    /// project manager's default name is returned.
    /// </summary>
    private string? GenerateObjectName(PlantObjectId plantObjectId, bool isP3D)
    {
        string? objectName = null;

        try
        {
            // Invalid ids yield null without consulting settings or defaults.
            if (!plantObjectId.IsValid)
                return objectName;

            IClassDefinition classDef = GetObjectClassDefinition(plantObjectId, isP3D);
            PaletteSettings paletteSettings = SettingsManager.Instance.PaletteSettingsConfiguration;

            if (paletteSettings != null)
            {
                string classExpr = paletteSettings.GetClassExpression(classDef, isP3D);

                if (!string.IsNullOrEmpty(classExpr))
                {
                    var evaluator = _paletteSettingsCache.GetExpressionEvaluator(classDef, classExpr);
                    if (evaluator != null)
                    {
                        IObjectDataAccessor dataAccessor = null;

                        if (isP3D)
                        {
                            if (P3dPrjMng != null)
                                dataAccessor = P3dPrjMng;
                        }
                        else
                        {
                            dataAccessor = PidPrjMng;
                        }

                        if (dataAccessor != null)
                        {
                            var objPropAccessor = new ObjectPropertyAccessor(dataAccessor, plantObjectId);
                            object res = evaluator.Evaluate(objPropAccessor);
                            // A null evaluation result leaves objectName null, so the default name
                            // below is used.
                            if (res != null)
                                objectName = res.ToString();
                        }
                    }
                }
            }

            // An empty evaluated name counts as no name and falls through to the default.
            if (!string.IsNullOrEmpty(objectName))
                return objectName;

            // On the P3D side the result is null when P3dPrjMng is missing; the P&ID side always
            // asks PidPrjMng.
            if (isP3D)
            {
                if (P3dPrjMng != null)
                    return P3dPrjMng.GenerateDefaultObjectName(plantObjectId);
            }
            else
            {
                return PidPrjMng.GenerateDefaultObjectName(plantObjectId);
            }

            return objectName;
        }
        catch (Exception ex)
        {
            // Errors are logged and rethrown, so callers such as the create methods see the
            // exception.
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    #region The below methods retrieve the object location, PLS or spec color information from the P&ID objects or P3D objects

    /// <summary>
    /// Returns Unknown when there is no active spec handler or its BaseLink is not an ISpecLink;
    /// otherwise the link supplies the status.
    /// </summary>
    private CatalogDataStatus GetInlineObjectCatalogStatus(PlantObjectId plantObjId)
    {
        var res = CatalogDataStatus.Unknown;

        var specConfigHandler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
        if (specConfigHandler == null)
            return res;

        if (specConfigHandler.BaseLink is not ISpecLink specLink)
            return res;

        res = specLink.GetObjectCatalogStatus(plantObjId);

        return res;
    }

    /// <summary>
    /// Routes by object type: Equipment to the equipment handler, Nozzle to the nozzle handler, any
    /// other type to the spec handler; returns null when the chosen handler or its link is missing.
    /// </summary>
    private List<int>? GetCorrespondingP3DObjects(PlantObjectId plantObjId, PidObjectType pidObjType)
    {
        List<int>? p3dObjects = null;

        if (pidObjType == PidObjectType.Equipment)
        {
            var eqpConfigHandler = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
            if (eqpConfigHandler == null)
                return p3dObjects;

            var baseLink = eqpConfigHandler.BaseLink;
            if (baseLink != null)
                p3dObjects = baseLink.GetCorrespondingP3DObjects(plantObjId, false);
        }
        else if (pidObjType == PidObjectType.Nozzle)
        {
            var nzlConfigHandler = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
            if (nzlConfigHandler == null)
                return p3dObjects;

            var baseLink = nzlConfigHandler.BaseLink;
            if (baseLink != null)
                p3dObjects = baseLink.GetCorrespondingP3DObjects(plantObjId, false);
        }
        else
        {
            var specHandler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (specHandler == null)
                return p3dObjects;

            var baseLink = specHandler.BaseLink;
            if (baseLink != null)
                p3dObjects = baseLink.GetCorrespondingP3DObjects(plantObjId, false);
        }

        return p3dObjects;
    }

    /// <summary>
    /// Same routing as GetCorrespondingP3DObjects; p3dRowIds is assigned null first so every early
    /// return leaves it defined, and a missing handler or link gives None.
    /// </summary>
    private ObjectLocation GetPidObjectLocation(PlantObjectId plantObjId, PidObjectType pidObjType, out List<int>? p3dRowIds)
    {
        p3dRowIds = null;
        ObjectLocation res = ObjectLocation.None;

        if (pidObjType == PidObjectType.Equipment)
        {
            var eqpConfigHandler = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
            if (eqpConfigHandler == null)
                return res;

            var baseLink = eqpConfigHandler.BaseLink;
            if (baseLink != null)
                res = baseLink.GetPIDObjectLocation(plantObjId, out p3dRowIds);
        }
        else if (pidObjType == PidObjectType.Nozzle)
        {
            var nzlConfigHandler = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
            if (nzlConfigHandler == null)
                return res;

            var baseLink = nzlConfigHandler.BaseLink;
            if (baseLink != null)
                res = baseLink.GetPIDObjectLocation(plantObjId, out p3dRowIds);
        }
        else
        {
            var specHandler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (specHandler == null)
                return res;

            var baseLink = specHandler.BaseLink;
            if (baseLink != null)
                res = baseLink.GetPIDObjectLocation(plantObjId, out p3dRowIds);
        }

        return res;
    }

    /// <summary>
    /// Spec-handler-only variant that also reports inconsistencies; both out values stay null and
    /// the result is None when the handler or link is missing.
    /// </summary>
    private ObjectLocation GetPidObjectLocation(PlantObjectId plantObjId, out List<int>? p3dRowIds, out List<InconsistencyData>? inconsistencies)
    {
        p3dRowIds = null;
        inconsistencies = null;
        ObjectLocation res = ObjectLocation.None;

        var specHandler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
        if (specHandler == null)
            return res;

        var baseLink = specHandler.BaseLink;
        if (baseLink != null)
            res = baseLink.GetPIDObjectLocation(plantObjId, out p3dRowIds, out inconsistencies);

        return res;
    }

    /// <summary>
    /// Equipment-handler counterpart of the spec lookup above, with the same null and None
    /// defaults.
    /// </summary>
    private ObjectLocation GetEquipmentPidObjectLocation(PlantObjectId plantObjId, out List<int>? p3dRowIds, out List<InconsistencyData>? inconsistencies)
    {
        p3dRowIds = null;
        inconsistencies = null;
        ObjectLocation res = ObjectLocation.None;

        var eqpConfigHandler = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
        if (eqpConfigHandler == null)
            return res;

        var baseLink = eqpConfigHandler.BaseLink;
        if (baseLink != null)
            res = baseLink.GetPIDObjectLocation(plantObjId, out p3dRowIds, out inconsistencies);

        return res;
    }

    /// <summary>
    /// Nozzle-handler counterpart, with the same null and None defaults.
    /// </summary>
    private ObjectLocation GetNozzlePidObjectLocation(PlantObjectId plantObjId, out List<int>? p3dRowIds, out List<InconsistencyData>? inconsistencies)
    {
        p3dRowIds = null;
        inconsistencies = null;
        ObjectLocation res = ObjectLocation.None;

        var nzlConfigHandler = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
        if (nzlConfigHandler == null)
            return res;

        var baseLink = nzlConfigHandler.BaseLink;
        if (baseLink != null)
            res = baseLink.GetPIDObjectLocation(plantObjId, out p3dRowIds, out inconsistencies);

        return res;
    }

    /// <summary>
    /// Routes P3D objects: pipe run components and line groups to the spec handler, Equipment and
    /// Nozzle to their own handlers; any other type returns None with pidIObjId left as
    /// PlantObjectId.Null.
    /// </summary>
    private ObjectLocation GetP3dObjectLocation(PlantObjectId plantObjId, P3dObjectType p3dObjType, out PlantObjectId pidIObjId)
    {
        pidIObjId = PlantObjectId.Null;
        ObjectLocation res = ObjectLocation.None;

        if (p3dObjType == P3dObjectType.PipeRunComponent || p3dObjType == P3dObjectType.P3DLineGroup)
        {
            var specHandler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (specHandler == null)
                return res;

            var baseLink = specHandler.BaseLink;
            if (baseLink != null)
                res = baseLink.GetP3DObjectLocation(plantObjId, out pidIObjId);
        }
        else if (p3dObjType == P3dObjectType.Equipment)
        {
            var equipmentHandler = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
            if (equipmentHandler == null)
                return res;

            var baseLink = equipmentHandler.BaseLink;
            if (baseLink != null)
                res = baseLink.GetP3DObjectLocation(plantObjId, out pidIObjId);
        }
        else if (p3dObjType == P3dObjectType.Nozzle)
        {
            var nozzleHandler = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
            if (nozzleHandler == null)
                return res;

            var baseLink = nozzleHandler.BaseLink;
            if (baseLink != null)
                res = baseLink.GetP3DObjectLocation(plantObjId, out pidIObjId);
        }

        return res;
    }

    /// <summary>
    /// The links return a single InconsistencyData; it is wrapped in a one-element list so callers
    /// get the same list shape as the P&amp;ID lookups, while null stays null.
    /// </summary>
    private ObjectLocation GetP3dObjectLocation(PlantObjectId plantObjId, P3dObjectType p3dObjType, out PlantObjectId pidIObjId, out List<InconsistencyData>? inconsistencies)
    {
        pidIObjId = PlantObjectId.Null;
        inconsistencies = null;
        ObjectLocation res = ObjectLocation.None;

        if (p3dObjType == P3dObjectType.PipeRunComponent || p3dObjType == P3dObjectType.P3DLineGroup)
        {
            var specHandler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (specHandler == null)
                return res;

            var baseLink = specHandler.BaseLink;
            if (baseLink == null)
                return res;

            InconsistencyData inconsistencyData;

            res = baseLink.GetP3DObjectLocation(plantObjId, out pidIObjId, out inconsistencyData);

            if (inconsistencyData != null)
                inconsistencies = new List<InconsistencyData>() { inconsistencyData };
        }
        else if (p3dObjType == P3dObjectType.Equipment)
        {
            // Equipment and nozzle lookups are delegated to the dedicated methods, which apply the
            // same wrapping.
            return GetP3dEquipmentObjectLocation(plantObjId, out pidIObjId, out inconsistencies);
        }
        else if (p3dObjType == P3dObjectType.Nozzle)
        {
            return GetP3dNozzleObjectLocation(plantObjId, out pidIObjId, out inconsistencies);
        }

        return res;
    }

    /// <summary>
    /// Equipment variant: None, a Null id and no inconsistencies when the handler or link is
    /// missing.
    /// </summary>
    private ObjectLocation GetP3dEquipmentObjectLocation(PlantObjectId plantObjId, out PlantObjectId pidIObjId, out List<InconsistencyData>? inconsistencies)
    {
        pidIObjId = PlantObjectId.Null;
        inconsistencies = null;
        ObjectLocation res = ObjectLocation.None;

        var eqpConfigHandler = _prjMng.ConfigsMng.ActiveEquipmentConfigHandler;
        if (eqpConfigHandler == null)
            return res;

        var baseLink = eqpConfigHandler.BaseLink;
        if (baseLink == null)
            return res;

        InconsistencyData inconsistencyData;

        res = baseLink.GetP3DObjectLocation(plantObjId, out pidIObjId, out inconsistencyData);

        if(inconsistencyData != null)
            inconsistencies = new List<InconsistencyData>() { inconsistencyData };

        return res;
    }

    /// <summary>
    /// Nozzle variant with the same defaults as the equipment one.
    /// </summary>
    private ObjectLocation GetP3dNozzleObjectLocation(PlantObjectId plantObjId, out PlantObjectId pidIObjId, out List<InconsistencyData>? inconsistencies)
    {
        pidIObjId = PlantObjectId.Null;
        inconsistencies = null;
        ObjectLocation res = ObjectLocation.None;

        var nzlConfigHandler = _prjMng.ConfigsMng.ActiveNozzleConfigHandler;
        if (nzlConfigHandler == null)
            return res;

        var baseLink = nzlConfigHandler.BaseLink;
        if (baseLink == null)
            return res;

        InconsistencyData inconsistencyData;

        res = baseLink.GetP3DObjectLocation(plantObjId, out pidIObjId, out inconsistencyData);

        if (inconsistencyData != null)
            inconsistencies = new List<InconsistencyData>() { inconsistencyData };

        return res;
    }
    #endregion

    #region The methods below create data management node of the corresponding type and add it to the collection for later display on the plant tree
    /// <summary>
    /// Folder and drawing nodes are never filtered. Like every create method here, the node is
    /// attached to its parent and registered before the added event, so event handlers find it both
    /// in the tree and in the dictionary.
    /// </summary>
    private DataNode CreateFolderNode(DataNode parentNode, string identifier, string name, bool raiseEvent)
    {
        FolderDataNode node = new(this, parentNode, identifier, name);

        parentNode.AddNode(node);
        AddNodeToDictionary(node);

        if (raiseEvent)
            RaiseAddedEvent(node);

        return node;
    }

    /// <summary>
    /// The drawing id, type and file path are passed to the node's constructor.
    /// </summary>
    private DataNode CreateDrawingNode(DataNode parentNode, string identifier, string name, int dwgId, bool raiseEvent, DrawingDataNode.DrawingType dwgType, string dwgFilePath)
    {
        DrawingDataNode node = new(this, parentNode, identifier, name, dwgId, dwgType, dwgFilePath);

        parentNode.AddNode(node);
        AddNodeToDictionary(node);

        if (raiseEvent)
            RaiseAddedEvent(node);

        return node;
    }

    /// <summary>
    /// A filtered-out object gets no node unless ShowFilteredOutObjects is set; when shown it is
    /// marked IsObjectFilteredOut so the tree can tell it apart.
    /// </summary>
    private DataNode? CreatePipeLineGroupNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, int? dwgId, bool raiseEvent)
    {
        var objIncluded = IsObjectIncluded(plantObjId, false);

        if (!ShowFilteredOutObjects && !objIncluded)
            return null;

        string name = CreatePipeLineGroupName(plantObjId); ;
        PipeLineGroupDataNode node = new(this, parentNode, identifier, name, plantObjId, dwgId)
        {
            PlantObjId = plantObjId,
            IsObjectFilteredOut = !objIncluded
        };

        parentNode.AddNode(node);
        AddNodeToDictionary(node);

        if (raiseEvent)
            RaiseAddedEvent(node);

        return node;
    }

    /// <summary>
    /// An invalid id returns null before filtering; any exception is logged and rethrown.
    /// </summary>
    private DataNode? CreateP3DPipeLineGroupNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, int? dwgId, bool raiseEvent)
    {
        P3DLineGroupDataNode? node = null;

        try
        {
            if (!plantObjId.IsValid)
                return null;

            bool objIncluded = IsObjectIncluded(plantObjId, true);

            if (!ShowFilteredOutObjects && !objIncluded)
                return node;

            string name = CreateP3dPipeLineGroupName(plantObjId);
            node = new(this, parentNode, identifier, name, plantObjId, dwgId)
            {
                PlantObjId = plantObjId,
                IsObjectFilteredOut = !objIncluded
            };

            parentNode.AddNode(node);
            AddNodeToDictionary(node);

            if (raiseEvent)
                RaiseAddedEvent(node);

            return node;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    /// sortIndex defaults to 0 and is stored on the node with the filter flag.
    /// </summary>
    private DataNode? CreatePipeLineSegmentNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool raiseEvent, double sortIndex = 0)
    {
        var objIncluded = IsObjectIncluded(plantObjId, false);

        if (!ShowFilteredOutObjects && !objIncluded)
            return null;

        string name = CreatePipeLineSegmentName(plantObjId);
        PipeLineSegmentDataNode node = new(this, parentNode, identifier, name, plantObjId)
        {
            PlantObjId = plantObjId,
            SortIndex = sortIndex,
            IsObjectFilteredOut = !objIncluded
        };

        parentNode.AddNode(node);
        AddNodeToDictionary(node);

        if (raiseEvent)
            RaiseAddedEvent(node);

        return node;
    }

    /// <summary>
    /// Applies the same filter rule as the other object nodes, then gathers the class name and, for
    /// P&amp;ID-sourced trees only, the flange and branch-symbol flags and a sort index from
    /// GetParamOnline; for other sources those stay false and 0.
    /// </summary>
    private DataNode? CreateInlineAssetDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool isReducer, bool raiseEvent)
    {
        var objIncluded = IsObjectIncluded(plantObjId, false);

        if (!ShowFilteredOutObjects && !objIncluded)
            return null;

        var name = CreateInlineObjectName(plantObjId);
        double sortIndex = 0;
        string? className = null;
        bool isFlange = false;
        bool isBranchSymbol = false;

        if (ModelDataSource == TreeDataModelSource.Pid)
        {
            className = GetObjectClassName(plantObjId, false);
            isFlange = _prjMng.PidProjectPartManager.IsFlange(plantObjId);
            isBranchSymbol = _prjMng.PidProjectPartManager.IsBranchSymbol(plantObjId);
            sortIndex = _prjMng.PidProjectPartManager.GetParamOnline(plantObjId);
        }
        else
        {
            className = GetObjectClassName(plantObjId, true);
        }

        var isReducerFlipped = false;

        // A reducer is flipped when the value GetHighestSize picks equals Size2; when both sizes
        // are equal strings, e.g. "4" and "4", the result equals Size2 and the reducer counts as
        // flipped. A blank size leaves it unflipped.
        if (isReducer)
        {
            // Sizes are read through the P&ID part manager whatever the tree's data source.
            var size = _prjMng.PidProjectPartManager.GetObjectPropertyAsString(plantObjId, "Size");
            var size2 = _prjMng.PidProjectPartManager.GetObjectPropertyAsString(plantObjId, "Size2");

            if (!string.IsNullOrWhiteSpace(size) &&
                !string.IsNullOrWhiteSpace(size2))
            {
                var highSize = PnIdObjectUtils.GetHighestSize(size, size2);
                isReducerFlipped = highSize.Equals(size2);
            }
        }

        InlineAssetDataNode node = new(
            this,
            parentNode,
            identifier,
            name,
            plantObjId,
            DataNodeType.InlineAsset)
        {
            PlantObjId = plantObjId,
            IsFlange = isFlange,
            IsBranchSymbol = isBranchSymbol,
            IsReducer = isReducer,
            IsReducerFlipped = isReducerFlipped,
            ClassName = className,
            SortIndex = sortIndex,
            IsObjectFilteredOut = !objIncluded
        };

        parentNode.AddNode(node);
        AddNodeToDictionary(node);

        // Call GetChildren in order to trigger creation/updating of the "Instruments" node
        node.GetChildren();

        // The added event follows the GetChildren call, so it fires only after the node is
        // attached, registered and has had GetChildren run.
        if (raiseEvent)
            RaiseAddedEvent(node);

        return node;
    }
    #endregion

    #endregion
}
