/*
 * Creates, keeps or deletes not-placed objects (NPOs) at the connection ports of one P&ID asset,
 * following the Autopipe NPO rules in the spec-driven link configuration. Start validates the
 * asset, opens it in a transaction and calls ProcessPort for each attachment point it selects.
 * ProcessPort finds the connected line segment, the object on the other side and the port names of
 * both sides, then calls CheckAddNPOs for each side that has a rule, in rule-list order.
 * CheckAddNPOs matches rules by class, evaluates their conditions through
 * IsNPORuleConditionFulfilled, and reuses, replaces or creates NPOs owned by a line segment and
 * related to the object. Flags and the owner id set in Start are read by ProcessPort, and
 * notification sets on the spec link make each configuration error raise an exception only the
 * first time it occurs.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnIDObjects;
using AcPlantApp = Autodesk.ProcessPower.PlantInstance.PlantApplication;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using FenroNor.PlantProjectConfig.Exceptions;
using ErrorType = FenroNor.PlantToolsCommon.ErrorType;

namespace FenroNor.PlantSpecDriven;

/// <summary>
/// One handler serves one asset. The instance fields carry state from Start into ProcessPort, and
/// the private methods are reached only through Start.
/// </summary>
internal class AutopipeNPOHandler : IDisposable
{
    #region Public

    /// <summary>
    /// Only stores its arguments and resolves the data-links manager and its PnP database from the
    /// project part manager; no drawing object is opened until Start.
    /// </summary>
    public AutopipeNPOHandler(ProjectPartManager prjPartMng,
        Document doc, SpecDrivenClassLink specLink, ObjectId assetObjId)
    {
        _prjPartMng = prjPartMng;
        _doc = doc;
        _dlm = _prjPartMng.DataLinksManager;
        _pnpDb = _dlm.GetPnPDatabase();
        _assetObjId = assetObjId;
        _specLink = specLink;
    }

    #region IDisposable Members

    /// <summary>
    /// Nothing to release; the transaction used by Start is scoped to that call.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion

    public void Start()
    {
        // An invalid or erased id ends the call before any transaction starts, so nothing is
        // committed.
        if (!_assetObjId.IsValid || _assetObjId.IsErased)
        {
            return;
        }

        // A drawing object without a plant id falls back to PlantObjectId.Null, and the later rule
        // lookups then run against that null id.
        _assetPlantObjId = _dlm.ObjectIdToPlantObjectId(_assetObjId) ?? PlantObjectId.Null;

        // Stops before the drawing is opened when the P&ID part manager has no ACP database.
        if (_specLink.PidProjectPartMng.Database.ACPDatabase == null)
        {
            return;
        }

        var npoRules = _specLink.LinkConfig.NotPlacedObjectRulesSettings.AutopipeNPORules;

        // A null or empty rule list means there is nothing to place, so the asset is not even
        // opened.
        if (npoRules is not { Count: > 0 })
        {
            return;
        }

        var assetDisplayName = _specLink.PidProjectPartMng.GetObjectDisplayName(_assetPlantObjId);

        using var tr = _doc.TransactionManager.StartTransaction();
        // The flag is set only in the catch block. Finally therefore commits after normal
        // completion and after every early return inside the try, and skips the commit when an
        // exception propagates, leaving the using declaration to dispose the uncommitted
        // transaction.
        var isSuccess = false;
        try
        {
            // Objects that are not P&ID assets are ignored; the transaction is still committed by
            // finally.
            if (tr.GetObject(_assetObjId, OpenMode.ForRead) is not Asset asset)
            {
                return;
            }

            // Ports are addressed by attachment-point index, so an asset without attachment points
            // has nothing to process.
            if (asset.AttachmentPoints.Count == 0)
            {
                Log.Warn("[Start] - no attachment points");
                return;
            }

            var assetClassName = _dlm.GetObjectClassname(_assetObjId);
            var assetTableDescription = _pnpDb.Tables[assetClassName];
            // Nozzles are processed even when their class is not among the selected classes,
            // because the check below lets them through.
            _isNozzle = assetTableDescription.IsKindOf("Nozzles");

            var isCorrectClass = false;
            // The first selected class that IsKindOf accepts for the asset's table is enough to
            // qualify the asset.
            foreach (var activeName in _specLink.LinkConfig.ClassSelectedSettings.ClassNames)
            {
                if (!assetTableDescription.IsKindOf(activeName))
                {
                    continue;
                }

                isCorrectClass = true;
                break;
            }

            if (!isCorrectClass && !_isNozzle)
            {
                return;
            }

            if (_isNozzle)
            {
                // For a nozzle, ProcessPort passes this owning asset's id, instead of the nozzle's
                // own id, to the opposite-object search.
                _nozzleOwnerId = asset.OwnerAssetId;
            }

            // The left and right flags come from the block symbol name and limit which attachment
            // point the loop below processes.
            if (assetTableDescription.IsKindOf(_specLink.FlangesClassName))
            {
                var symbolName = ProjectUtils.GetAssetSymbolName(_doc, _assetObjId);
                _isLeftFlange = PnIdObjectUtils.IsLeftSymbol(symbolName);
                _isRightFlange = PnIdObjectUtils.IsRightSymbol(symbolName);
            }

            // An asset that is not connected to any line segment has no port to process.
            if (asset.LineSegmentIds.Count == 0)
            {
                return;
            }

            // Example: a left flange with two attachment points processes only index 1. A left
            // flange with a single point processes index 0, because the Count > 1 test fails. A
            // right flange processes only index 0, and every other asset processes all its points.
            for (var i = 0; i < asset.AttachmentPoints.Count; i++)
            {
                if (_isLeftFlange && asset.AttachmentPoints.Count > 1 && i != 1)
                {
                    continue;
                }

                if (_isRightFlange && i != 0)
                {
                    continue;
                }

                ProcessPort(tr, asset, assetDisplayName, i);
            }
        }
        catch (Exception)
        {
            isSuccess = true;
            throw;
        }
        finally
        {
            if (!isSuccess)
            {
                tr.Commit();
            }
        }
    }

    #endregion

    #region Privat

    private readonly ProjectPartManager _prjPartMng;
    private readonly Document _doc;
    private readonly DataLinksManager _dlm;
    private readonly PnPDatabase _pnpDb;
    private readonly SpecDrivenClassLink _specLink;
    private readonly ObjectId _assetObjId;
    /// <summary>
    /// Set in Start and read by ProcessPort; stays Null when the asset has no plant id.
    /// </summary>
    private PlantObjectId _assetPlantObjId = PlantObjectId.Null;
    /// <summary>
    /// Both the vector and the point tolerance are 0.1, so two points closer than about 0.1 drawing
    /// units count as the same attachment point. This decides which line segment and which opposite
    /// port match.
    /// </summary>
    private readonly Tolerance _tolerance = new(ToleranceValue, ToleranceValue);
    private const double ToleranceValue = 0.1;

    /// <summary>
    /// Set only for flange assets, from their symbol name, and read only in the port loop of Start.
    /// </summary>
    private bool _isLeftFlange;
    private bool _isRightFlange;

    private bool _isNozzle;
    /// <summary>
    /// Meaningful only when _isNozzle is true; it holds the OwnerAssetId of the asset.
    /// </summary>
    private ObjectId _nozzleOwnerId;

    private static log4net.ILog Log => LogHelper.Log();

    /// <summary>
    /// Handles one attachment point: it finds the segment touching the point, the piping object and
    /// second segment across the connection, and the port names of both sides, then runs
    /// CheckAddNPOs for each side that has a rule.
    /// </summary>
    private void ProcessPort(Transaction tr, Asset asset, string assetDisplayName, int attachmentPointIndex)
    {
        // The port name comes from the index alone, the same way GetOppositeObjectPortNumber
        // derives the opposite port name.
        var assetPortName = PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(attachmentPointIndex);
        var assetAttachmentPoint = asset.AttachmentPoints[attachmentPointIndex];
        var lineSegmentObjectId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(tr, asset, assetAttachmentPoint, _tolerance);
        // No segment at this point within tolerance means the port is unconnected, and it is
        // skipped.
        if (!lineSegmentObjectId.IsValid)
        {
            return;
        }

        ObjectId oppositePipingObjId;
        ObjectId secondLineSegmentId;
        List<LineObject> se2lineObjects;
        PnIdObjectUtils.GetOppositeObjectAndLineForPort(tr,
            _isNozzle ? _nozzleOwnerId : _assetObjId,
            lineSegmentObjectId,
            assetAttachmentPoint,
            _tolerance,
            _dlm, true, out oppositePipingObjId, out secondLineSegmentId, out se2lineObjects);

        // Both the opposite object and its segment are needed, because the NPOs of each side are
        // owned by that side's segment.
        if (oppositePipingObjId.IsNull ||
            secondLineSegmentId.IsNull)
        {
            return;
        }

        // Missing mappings fall back to PlantObjectId.Null.
        var lineSegmentPlantObjectId = _dlm.ObjectIdToPlantObjectId(lineSegmentObjectId) ?? PlantObjectId.Null;
        var oppositeObjPlantObjId = _dlm.ObjectIdToPlantObjectId(oppositePipingObjId) ?? PlantObjectId.Null;
        var se2lypePlantObjId = _dlm.ObjectIdToPlantObjectId(secondLineSegmentId) ?? PlantObjectId.Null;

        //We cannot get opposite port number fro secondLineSegmentId, because if line segment is split, than the port will be always 0
        var oppositePortName = GetOppositeObjectPortNumber(tr, oppositePipingObjId, assetAttachmentPoint);
        // Without the opposite port name no NPO can be matched or tagged, so neither side is
        // processed for this port.
        if (oppositePortName == null)
        {
            Log.Error("Failed to detect opposite object port number");
        }
        else
        {
            // A rule index is the position of the first rule whose class matches; -1 means no rule
            // applies.
            var assetRuleIndex = GetRuleIndexForClass(_assetPlantObjId);
            var oppositeObjRuleIndex = GetRuleIndexForClass(oppositeObjPlantObjId);

            // The side whose class matches an earlier rule runs first. Example: asset index 2 and
            // opposite index 0 runs the opposite object, then the asset. Asset -1 with opposite 0
            // takes the else branch and runs only the opposite object. Opposite -1 with asset 1
            // takes this branch and runs only the asset. Equal indexes run the asset first.
            if (oppositeObjRuleIndex < assetRuleIndex)
            {
                //asset has higher priority than opposite object
                if (oppositeObjRuleIndex != -1)
                {
                    // The arguments mirror the asset call: the opposite object's NPOs are owned by
                    // its own segment and tagged with its own port, and the asset's port is the
                    // one checked on the other side.
                    CheckAddNPOs(oppositeObjPlantObjId, se2lypePlantObjId, _assetPlantObjId, oppositePortName.Value, assetPortName);
                }

                if (assetRuleIndex != -1)
                {
                    CheckAddNPOs(_assetPlantObjId, lineSegmentPlantObjectId, oppositeObjPlantObjId, assetPortName, oppositePortName.Value);
                }
            }
            else
            {
                if (assetRuleIndex != -1)
                {
                    CheckAddNPOs(_assetPlantObjId, lineSegmentPlantObjectId, oppositeObjPlantObjId, assetPortName, oppositePortName.Value);
                }

                if (oppositeObjRuleIndex != -1)
                {
                    CheckAddNPOs(oppositeObjPlantObjId, se2lypePlantObjId, _assetPlantObjId, oppositePortName.Value, assetPortName);
                }
            }
        }
    }


    /// <summary>
    /// Gets index of NPO rule from settings for specific object.
    /// Returns -1 if such rule does not exist.
    /// </summary>
    /// <param name="objId"></param>
    /// <returns></returns>
    private int GetRuleIndexForClass(PlantObjectId objId)
    {
        // Rules are scanned in list order and the first class match wins, so the order in the
        // configuration sets the precedence ProcessPort uses.
        var index = -1;

        // Uses the same ACP database that CheckAddNPOs writes to; without it no rule applies.
        if (_prjPartMng.ACPDatabase == null)
        {
            return index;
        }

        var npoRules = _specLink.LinkConfig.NotPlacedObjectRulesSettings.AutopipeNPORules;

        if (npoRules is not { Count: > 0 })
        {
            return index;
        }

        for (int ruleIndex = 0; ruleIndex < npoRules.Count; ruleIndex++)
        {
            var rule = npoRules[ruleIndex];
            if (_prjPartMng.IsObjectOfType(objId, rule.ClassName))
            {
                index = ruleIndex;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Finds the opposite port by geometry: the first of the opposite asset's attachment points
    /// within tolerance of this asset's point gives the index, which is converted to a port name as
    /// for the asset. The method returns null when the object is not an Asset or no point lies
    /// within 0.1.
    /// </summary>
    private PortName? GetOppositeObjectPortNumber(Transaction tr, ObjectId oppositePlObjId, Point3d attachmentPoint)
    {
        PortName? portNumber = null;

        if (tr.GetObject(oppositePlObjId, OpenMode.ForRead) is Asset oppositeAsset)
        {
            for (var i = 0; i < oppositeAsset.AttachmentPoints.Count; i++)
            {
                if (!oppositeAsset.AttachmentPoints[i].IsEqualTo(attachmentPoint, _tolerance))
                {
                    continue;
                }

                portNumber = PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(i);
                break;
            }
        }

        return portNumber;
    }



    /// <summary>
    /// Brings the NPOs of one object at one port in line with the rules. For each matching rule
    /// whose condition holds, each NGNPO entry is either skipped because the other side already
    /// covers the connection, kept because an existing NPO sits on the same segment, or replaced by
    /// a new NPO. All exceptions are caught here and shown as dialogs, so ProcessPort always goes
    /// on to the second side.
    /// </summary>
    private void CheckAddNPOs(PlantObjectId objId, PlantObjectId lineSegmentPlantObjectId, PlantObjectId oppositePlantObjId,
        PortName portNumber, PortName oppositePortNumber)
    {
        try
        {
            var isAnyRuleForObjFulfilled = false;

            var acpDb = _prjPartMng.ACPDatabase;
            if (acpDb != null)
            {
                var npoRules = _specLink.LinkConfig.NotPlacedObjectRulesSettings.AutopipeNPORules;
                if (npoRules is not { Count: > 0 })
                {
                    return;
                }

                // Name of the NPO property that records the owner's port; both matching and
                // creation depend on it.
                var portPropName = _specLink.LinkConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty;
                if (string.IsNullOrEmpty(portPropName))
                {
                    // The exception is thrown only the first time for this spec link and is caught
                    // by the PSDException handler at the end of this method; later calls return
                    // silently.
                    if (!_specLink.NotifiedAboutNPOOwnerPortNumberEmpty)
                    {
                        _specLink.NotifiedAboutNPOOwnerPortNumberEmpty = true;
                        throw new PSDException(PlantToolsResources.Msg_NPOOwnerPort_NoSpecifiedInWizard, false);
                    }
                    return;
                }

                foreach (var rule in npoRules)
                {
                    // Every rule whose class matches objId is applied, not only the one
                    // GetRuleIndexForClass found; rules without NGNPO entries are ignored.
                    if (!_prjPartMng.IsObjectOfType(objId, rule.ClassName) ||
                        rule.NGNPOList is not { Count: > 0 })
                    {
                        continue;
                    }

                    //Opposite object on whose port value we are checking
                    if (!string.IsNullOrWhiteSpace(rule.Conditions) &&
                        !IsNPORuleConditionFulfilled(rule, objId, oppositePlantObjId, portNumber, oppositePortNumber))
                    {
                        continue;
                    }

                    // Once any rule applies, this flag keeps the clean-up after the loop from
                    // deleting the object's NPOs.
                    isAnyRuleForObjFulfilled = true;

                    foreach (var ngnpo in rule.NGNPOList)
                    {
                        // Get opposite objects of type defined in NGNPO class name connected to the asset object.
                        // And check whether their NPO owner port property value equals the asset object port property value.
                        // If there is a match, no NPO for this rule will be created.
                        if (ngnpo.OnePerConnection)
                        {
                            var isNGNPOFulfilled = false;
                            //find opposite objects connected to object
                            var opositeObjectIds = acpDb.GetOwnedObjects(oppositePlantObjId, ngnpo.ClassName);

                            if (opositeObjectIds.Count > 0)
                            {
                                foreach (var oppositeObjectId in opositeObjectIds)
                                {
                                    // Owner port name value property equal to portNumber can indicates that NPO placed on oppositeObject can interfere with NPO placed on object
                                    if (_prjPartMng.GetObjectPropertyAsString(oppositeObjectId, portPropName) == oppositePortNumber.ToString())
                                    {
                                        isNGNPOFulfilled = true;
                                        break;
                                    }
                                }
                            }

                            // A match on the other side skips this NGNPO entry entirely: no
                            // existing NPO is checked, created or deleted for it.
                            if (isNGNPOFulfilled)
                            {
                                continue;
                            }
                        }

                        // Reset for each NGNPO entry; it tells the code after the search whether a
                        // valid NPO was kept.
                        var isNpoWithPortNumberFound = false;
                        PlantObjectId existingNpoToBeChecked2 = PlantObjectId.Null;


                        //Get objects connected to Object 
                        var relationships = acpDb.GetRelationships(objId, RelationshipRole.Second, false);

                        // Only the first related object of this class carrying this port is
                        // examined, because every branch after the class and port checks ends the
                        // loop. Example: if that NPO's single owning line is a different segment,
                        // it is deleted and a new one is created below on
                        // lineSegmentPlantObjectId.
                        foreach (var relationship in relationships)
                        {
                            var relatedObjId = relationship.RelatedPlantObjectId;
                            if (!_prjPartMng.IsObjectOfType(relatedObjId, ngnpo.ClassName))
                            {
                                continue;
                            }

                            var npoObjPortNumber = _prjPartMng.GetObjectPropertyAsString(relatedObjId, portPropName);
                            if (npoObjPortNumber != portNumber.ToString())
                            {
                                continue;
                            }

                            //find a Line connected to the NPO
                            var connectedLines = acpDb.GetOwners(relatedObjId, "PipeLines");
                            if (connectedLines.Count == 0)
                            {
                                //delete NPO - nothing is connected to it
                                acpDb.DeleteNPO(relatedObjId);
                                // After a deletion isNpoWithPortNumberFound stays false, so a
                                // replacement is created below.
                                break;
                            }

                            if (connectedLines.Count > 1)
                            {
                                //delete NPO - multiple Lines are connected to it
                                acpDb.DeleteNPO(relatedObjId);
                                break;
                            }
                            // check whether a Line segment is connected to the NPO and whether this line segment is the same as in case of command parameter
                            if (connectedLines[0] == lineSegmentPlantObjectId)
                            {
                                existingNpoToBeChecked2 = relatedObjId;
                                isNpoWithPortNumberFound = true;
                                break;
                            }
                            // delete NPO if it is not connected to the same Line segment
                            acpDb.DeleteNPO(relatedObjId);
                            break;
                        }

                        // Each check below logs a warning, throws only the first time its class is
                        // reported for this spec link, and otherwise returns. Either way the whole
                        // method ends, so the remaining NGNPO entries, the remaining rules and the
                        // clean-up step are skipped for this object.
                        if (isNpoWithPortNumberFound == false)
                        {
                            //create new NPO

                            //check that everything is ready
                            var npoClassDef = _prjPartMng.Database.GetClassDefinition(ngnpo.ClassName);
                            if (npoClassDef == null)
                            {
                                var msg = $"Cannot add NPOs because class '{ngnpo.ClassName}' does not exist in the project.";
                                Log.Warn(msg);
                                if (!_specLink.NotifiedMissingNPOClasses.Contains(ngnpo.ClassName))
                                {
                                    _specLink.NotifiedMissingNPOClasses.Add(ngnpo.ClassName);
                                    throw new PSDException(msg, false);
                                }
                                return;
                            }

                            if (!acpDb.HasClassDefined(ngnpo.ClassName))
                            {
                                var msg = $"Cannot add NPOs because class '{ngnpo.ClassName}' does not exist in the ACPProcessPower database. The ACPProcessPower must be synchronized with the project database.";
                                Log.Warn(msg);
                                if (!_specLink.NotifiedMissingNPOClassesInACP.Contains(ngnpo.ClassName))
                                {
                                    _specLink.NotifiedMissingNPOClassesInACP.Add(ngnpo.ClassName);
                                    throw new PSDException(msg, false);
                                }
                                return;
                            }

                            if (!npoClassDef.HasProperty(portPropName, false))
                            {
                                var msg = $"Cannot add NPOs because property '{portPropName}' does not exist in class '{ngnpo.ClassName}'.";
                                Log.Warn(msg);
                                if (!_specLink.NotifiedClassesWithMissingNPOOwnerPortNumber.Contains(ngnpo.ClassName))
                                {
                                    _specLink.NotifiedClassesWithMissingNPOOwnerPortNumber.Add(ngnpo.ClassName);
                                    throw new PSDException(msg, false);
                                }
                                return;
                            }

                            if (!acpDb.HasClassPropertyDefined(ngnpo.ClassName, portPropName))
                            {
                                var msg = $"Cannot add NPOs because property '{portPropName}' does not exist in class '{ngnpo.ClassName}' in ACPProcessPower database. The ACPProcessPower must be synchronized with the project database.";
                                Log.Warn(msg);
                                if (!_specLink.NotifiedClassesWithMissingNPOOwnerPortNumberInACP.Contains(ngnpo.ClassName))
                                {
                                    _specLink.NotifiedClassesWithMissingNPOOwnerPortNumberInACP.Add(ngnpo.ClassName);
                                    throw new PSDException(msg, false);
                                }
                                return;
                            }

                            //check whether 'Pipelines' to npo class relationship is defined in database
                            if (!acpDb.CanRelateObjects("PipeLines", ngnpo.ClassName))
                            {
                                Log.Warn("Objects cannot be related1: PipeLines " + ngnpo.ClassName);
                                if (!_specLink.IsMissingRelationshipTypeNotified("PipeLines", ngnpo.ClassName))
                                {
                                    _specLink.AddMissingRelationshipTypeNotified("PipeLines", ngnpo.ClassName);
                                    var pipeLinsDisplayName = _specLink.PidProjectPartMng.GetClassDisplayName("PipeLines");
                                    var npoClassDisplayName = _specLink.PidProjectPartMng.GetClassDisplayName(ngnpo.ClassName);
                                    var msg = $"Cannot add NPO of type '{npoClassDisplayName}' because there is no relationship type defined between '{pipeLinsDisplayName}' and '{npoClassDisplayName}'.";
                                    // AcPlantException is not a PSDException, so it reaches the
                                    // general handler below and is shown with message 866.
                                    throw new AcPlantException(ErrorType.InvalidSpecDrivenNPOsRelationship, msg);
                                }
                                return;
                            }

                            //check whether corresponding relationship between asset object container and npo exists
                            var objClassName = _specLink.PidProjectPartMng.GetObjectClassname(objId);
                            if (!acpDb.CanRelateObjects(objClassName, ngnpo.ClassName))
                            {
                                Log.Warn("Objects cannot be related2: " + objClassName + " " + ngnpo.ClassName);
                                if (!_specLink.IsMissingRelationshipTypeNotified(objClassName, ngnpo.ClassName))
                                {
                                    _specLink.AddMissingRelationshipTypeNotified(objClassName, ngnpo.ClassName);
                                    var objClassDisplayName = _specLink.PidProjectPartMng.GetClassDisplayName(objClassName);
                                    var npoClassDisplayName = _specLink.PidProjectPartMng.GetClassDisplayName(ngnpo.ClassName);
                                    var msg = $"Cannot add NPO of type '{npoClassDisplayName}' because there is no relationship type defined between '{objClassDisplayName}' and '{npoClassDisplayName}'.";
                                    throw new AcPlantException(ErrorType.InvalidSpecDrivenNPOsRelationship, msg);
                                }
                                return;
                            }

                            //create a new NPO
                            var newNPOPlantObjId = acpDb.AddOwnedNPO(lineSegmentPlantObjectId, npoClassDef, null, null, false, User.CurrentUser);
                            acpDb.AddRelationship(objId, newNPOPlantObjId);
                            _prjPartMng.SetObjectProperty(newNPOPlantObjId, portPropName, portNumber.ToString());

                            // Catalog data is assigned only when the link enables it; the last
                            // constructor argument is true for a new NPO and false for the
                            // existing one below.
                            if (_specLink.LinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
                            {
                                var assigner = new CatalogDataAssigner(_doc, _dlm, _specLink, false, newNPOPlantObjId, true);
                                assigner.Start(out var log, out var isPartInCatalogNotFound);
                            }
                        }
                        else if (existingNpoToBeChecked2.IsValid && _specLink.LinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
                        {
                            //found NPO - update catalog data, if required
                            var assigner = new CatalogDataAssigner(_doc, _dlm, _specLink, false, existingNpoToBeChecked2, false);
                            assigner.Start(out _, out var isPartInCatalogNotFound);
                        }
                    }
                }

                //Try to delete existing NPOs for this object
                if (!isAnyRuleForObjFulfilled)
                {
                    // When no rule applied to objId, every not-placed object related to it in the
                    // Second role is deleted, whatever its class. A rule whose condition no longer
                    // holds therefore loses the NPOs it created earlier.
                    var relatedObjects = _prjPartMng.ACPDatabase.GetRelationships(objId, RelationshipRole.Second, false);
                    if (relatedObjects is not null)
                    {
                        foreach (var relatedObject in relatedObjects)
                        {
                            var relatedObjId = relatedObject.RelatedPlantObjectId;
                            if (relatedObjId.IsNotPlaced)
                            {
                                _prjPartMng.ACPDatabase.DeleteNPO(relatedObject.RelatedPlantObjectId);
                            }
                        }
                    }
                }
            }
        }
        catch (PSDException ex)
        {
            Log.Error("[CheckAddNPO] - ex", ex);
            // NotSpecified errors are shown only once per spec link, through
            // NotifiedAboutMissingPortEndTypeProperty; other PSD errors are shown every time.
            if (ex.ErrorType == PSDErrorType.NotSpecified)
            {
                if (!_specLink.NotifiedAboutMissingPortEndTypeProperty)
                {
                    _specLink.NotifiedAboutMissingPortEndTypeProperty = true;
                    const int msgId = 864;
                    GenericDialog.ShowError(msgId, PlantToolsResources.ErrorText, ex.Message);
                }
            }
            else
            {
                const int msgId = 865;
                GenericDialog.ShowError(msgId, PlantToolsResources.ErrorText, ex.Message);
            }
        }
        catch (Exception ex)
        {
            // Any other exception, including AcPlantException from the relationship checks and
            // rethrows from IsNPORuleConditionFulfilled, is logged and shown, and the method then
            // returns normally.
            Log.Error("[CheckAddNPO] - ex", ex);
            const int msgId = 866;
            GenericDialog.ShowError(msgId, PlantToolsResources.ErrorText, ExceptionHelper.GetExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Evaluates the rule's Conditions for objId and the opposite object with AutopipeRuleEvaluator
    /// against the P&amp;ID project database.
    /// </summary>
    private bool IsNPORuleConditionFulfilled(AutopipeNPORule rule, PlantObjectId objId, PlantObjectId oppositeObjId, PortName portNumber, PortName oppositePortNumber)
    {
        try
        {
            //Flanges and Nozzle do not have port number because THEY only have one port so port number is 0
            var portNo = portNumber;
            var oppositePortNo = oppositePortNumber;

            // Only the values handed to the evaluator are replaced; CheckAddNPOs still stores and
            // matches the real port names.
            if (_prjPartMng.IsObjectOfType(objId, _specLink.FlangesClassName) || _prjPartMng.IsObjectOfType(objId, "Nozzles"))
            {
                portNo = (PortName)0;
            }

            if (_prjPartMng.IsObjectOfType(oppositeObjId, _specLink.FlangesClassName) || _prjPartMng.IsObjectOfType(oppositeObjId, "Nozzles"))
            {
                oppositePortNo = (PortName)0;
            }

            var evaluator = new AutopipeRuleEvaluator(rule, objId, oppositeObjId, _specLink.PidProjectPartMng.Database, _specLink, portNo, oppositePortNo);
            return evaluator.IsConditionFulfilled();
        }
        catch (Exception ex)
        {
            // The error is shown here and then rethrown, so the handlers in CheckAddNPOs log it
            // again and show a second dialog.
            Log.Error("[IsNPORuleConditionFulfilled] - ex", ex);
            const int msgId = 867;
            GenericDialog.ShowError(msgId, PlantToolsResources.ErrorText, ex.Message, ex);
            throw;
        }
    }

    #endregion
}
