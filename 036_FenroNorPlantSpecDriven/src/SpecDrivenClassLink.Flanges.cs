/*
 * Finds the P&ID flange assets next to a line's ports or an equipment nozzle, and links them to
 * the matching Plant 3D flanges and connector sub parts while copying P&ID properties across. The
 * P&ID lookups open the drawing with OpenPidDrawingIfNeeded, read the asset in a transaction and
 * ask PnIdObjectUtils.GetOppositeObjectAndLineForPort for the object across a port, keeping it
 * only when IsPIDFlange accepts it. On the Plant 3D side, a pipe's connections are followed
 * through connectors to the joined part. CheckPipeEndFlanges matches that part by its stored P&ID
 * PnPID. CheckNozzleFlanges matches equipment by Tag, then compares the P&ID size record id with
 * the P3D part GUID and either links the flange or replaces it. Every link here is made by
 * ConnectPIDAndP3DObjects followed by TransferPropertiesFromPIDToP3D.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;
using Tolerance = Autodesk.AutoCAD.Geometry.Tolerance;
using TransactionManager = Autodesk.AutoCAD.DatabaseServices.TransactionManager;
using Vector3d = Autodesk.AutoCAD.Geometry.Vector3d;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven;

/// <summary>
/// Class to manage the link between PID perulations on SPD and the P3D model
/// </summary>
internal partial class SpecDrivenClassLink : ISpecLink
{
    /// <summary>
    /// Returns the row id of the P&amp;ID flange across the nozzle of the equipment, searched along
    /// the line row held by plsPlObjId. It returns -1 when the drawing is not opened, either row is
    /// not an Asset, the nozzle has no attachment points, or the object found is not a flange.
    /// </summary>
    private int GetPIDFlangeForEquipment(int eqRowId, int nozzleRowId, PlantObjectId plsPlObjId)
    {
        try
        {
            // The first placement of the equipment row decides which P&ID drawing is opened and
            // searched.
            var pidDataLinksMng = PidProjectPartMng.DataLinksManager;
            
            //找到pid设备
            var ppObjectId = pidDataLinksMng.FindAcPpObjectIds(eqRowId, false).First.Value;
            var pidDwgId = ppObjectId.DwgId;
            
            //打开pid设备
            Database eqDwg = null;
            Document eqDwgDoc = null;
            var mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
            // find pid nozzle
            eqDwg = OpenPidDrawingIfNeeded(pidDwgId, PidProjectPartMng, out eqDwgDoc, mdiActiveDocument, MustBeCtrlActivation);
            // A null drawing skips the whole search, and the method falls through to return -1.
            if (eqDwg != null)
            {

                // All three object ids are resolved through the P&ID data links manager before the
                // transaction starts. The line id comes from plsPlObjId, not from the equipment.
                var plsLineNozzleObjId = pidDataLinksMng.RowIdToObjectId((int)plsPlObjId.RowId);
                var eqObjId = pidDataLinksMng.RowIdToObjectId(eqRowId);
                var eqNozzleObjId = pidDataLinksMng.RowIdToObjectId(nozzleRowId);

                // The transaction is only read from and is never committed, so disposing it,
                // including on the early returns below, leaves the drawing unchanged.
                using (var eqTrans = eqDwg.TransactionManager.StartTransaction())
                {
                    if (eqTrans.GetObject(eqObjId, OpenMode.ForRead) is not Asset assetEq)
                    {
                        return -1;
                    }

                    if (eqTrans.GetObject(eqNozzleObjId, OpenMode.ForRead) is not Asset assetNozzle)
                    {
                        return -1;
                    }

                    if (assetNozzle.AttachmentPoints.Count > 0)
                    {
                        Point3d attachPointEq;
                        // find in pid the flange connected to the nozzle
                        if (assetNozzle.AttachmentPoints.Count == 1)
                        {
                            attachPointEq = assetNozzle.AttachmentPoints[0];
                        }
                        else
                        {
                            attachPointEq = assetNozzle.AttachmentPoints[1];
                        }

                        // Get opposite pid flanges
                        PnIdObjectUtils.GetOppositeObjectAndLineForPort(eqTrans, eqObjId, plsLineNozzleObjId, attachPointEq,
                            Tolerance, pidDataLinksMng, true, out var secAssetOID,
                            out var secLineOID, out var analysedLineWithSecAsset);

                        // The opposite object must both exist and pass IsPIDFlange. A valid asset
                        // of another kind gives -1.
                        if (secAssetOID.IsValid && IsPIDFlange(secAssetOID))
                        {
                            // The object id is converted back to a P&ID row id, because callers
                            // build PlantObjectIds from row ids.
                            return pidDataLinksMng.ObjectIdToRowId(secAssetOID); //found flange
                        }
                    }
                }
            }

            return -1;
        }
        catch (System.Exception e)
        {
            // The exception is only logged at debug level and then rethrown unchanged, so callers
            // still see the failure.
            Log.Debug(e.Message, e);
            throw;
        }
    }

    /// <summary>
    /// Maps port names of a placed P&amp;ID asset to the row id of the flange across each port. It
    /// returns null, never an empty dictionary, when the asset is not placed, is not an Asset, or
    /// no port reaches a flange.
    /// </summary>
    private Dictionary<string, int> GetPIDFlangeForPorts(PlantObjectId pidPlObjId)
    {
        Dictionary<string, int> result = null;
        try
        {
            if (pidPlObjId.IsNotPlaced)
            {
                return result;
            }

            Database plLineDwg = null;
            Document plLineDwgDoc = null;
            var mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
            var pidDataLinksMng = PidProjectPartMng.DataLinksManager;

            // The drawing comes from the first placement of the row, and the same row is resolved
            // to the object id read below.
            var ppObjectId = pidDataLinksMng.FindAcPpObjectIds((int)pidPlObjId.RowId, false).First.Value;
            var pidDwgId = ppObjectId.DwgId;
            var plsLineNozzleObjId = pidDataLinksMng.RowIdToObjectId((int)pidPlObjId.RowId);
            // find pid nozzle
            plLineDwg = OpenPidDrawingIfNeeded(pidDwgId, PidProjectPartMng, out plLineDwgDoc, mdiActiveDocument,MustBeCtrlActivation);

            // The transaction is only read from and is aborted at the end. An early return through
            // the is-not-Asset branch disposes it without commit.
            using (var plLineTrans = plLineDwg.TransactionManager.StartTransaction())
            {
                if (plLineTrans.GetObject(plsLineNozzleObjId, OpenMode.ForRead) is not Asset plsLineNozzleAsset)
                {
                    return result;
                }

                // Ports are named S1 to Sn for n attachment points.
                // GetAttachmentPointIndexFromPortName turns each name back into an index into
                // AttachmentPoints, so the result's keys use the naming that GetPIDFlangeForPort
                // accepts.
                for (int i = 1; i <= plsLineNozzleAsset.AttachmentPoints.Count; i++)
                {
                    var portName = $"S{i}";
                    int curAttachmentPointIdx = portName.GetAttachmentPointIndexFromPortName();
                    var attachPoint = plsLineNozzleAsset.AttachmentPoints[curAttachmentPointIdx];

                    // Only ports with a line segment on them are searched. A port without a line
                    // adds no entry.
                    var lineAtPort = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(plLineTrans, plsLineNozzleAsset, attachPoint, Tolerance);

                    if (lineAtPort.IsValid)
                    {
                        ObjectId secAssetOID;
                        ObjectId secLineOID;

                        // The metric or imperial flange tolerance is chosen from the project
                        // standard. The two calls differ only in that value.
                        if (Manager.Instance.ProjectMetricStandard)
                        {
                            PnIdObjectUtils.GetOppositeObjectAndLineForPort(plLineTrans, plsLineNozzleObjId, lineAtPort, attachPoint,
                                _flangeMetricTolerance, pidDataLinksMng, true, out secAssetOID,
                                out secLineOID, out var analysedLineWithSecAsset);
                        }
                        else
                        {
                            PnIdObjectUtils.GetOppositeObjectAndLineForPort(plLineTrans, plsLineNozzleObjId, lineAtPort, attachPoint,
                                _flangeImperialTolerance, pidDataLinksMng, true, out secAssetOID,
                                out secLineOID, out var analysedLineWithSecAsset);
                        }

                        if (secAssetOID.IsValid)
                        {
                            if (IsPIDFlange(secAssetOID))
                            {
                                // The dictionary is created on the first flange found. For an
                                // asset with three attachment points where only S2 reaches the
                                // flange of row 57, the result is {"S2": 57}.
                                result ??= new Dictionary<string, int>();
                                result[portName] = pidDataLinksMng.ObjectIdToRowId(secAssetOID); //found flange
                            }
                        }
                    }
                }

                // Nothing was changed, so the transaction is discarded rather than committed.
                plLineTrans.Abort();
            }
        }
        catch (System.Exception e)
        {
            Log.Debug(e.Message, e);
            throw;
        }

        return result;
    }

    /// <summary>
    /// Single-port form of GetPIDFlangeForPorts: the row id of the flange across the named port, or
    /// -1 when the asset is not placed, not an Asset, has no line at that port, or the object found
    /// is not a flange.
    /// </summary>
    private int GetPIDFlangeForPort(PlantObjectId pidPlObjId, string portName)
    {
        try
        {
            if (pidPlObjId.IsNotPlaced)
            {
                return -1;
            }

            Database plLineDwg = null;
            Document plLineDwgDoc = null;
            var mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
            var pidDataLinksMng = PidProjectPartMng.DataLinksManager;

            var ppObjectId = pidDataLinksMng.FindAcPpObjectIds((int)pidPlObjId.RowId, false).First.Value;
            var pidDwgId = ppObjectId.DwgId;
            // find pid nozzle
            plLineDwg = OpenPidDrawingIfNeeded(pidDwgId, PidProjectPartMng, out plLineDwgDoc, mdiActiveDocument,MustBeCtrlActivation);

            var plsLineNozzleObjId = pidDataLinksMng.RowIdToObjectId((int)pidPlObjId.RowId);
            // The port name must map to an index inside the asset's AttachmentPoints, because the
            // point is read by that index below.
            int curAttachmentPointIdx = portName.GetAttachmentPointIndexFromPortName();

            using (var plLineTrans = plLineDwg.TransactionManager.StartTransaction())
            {
                if (plLineTrans.GetObject(plsLineNozzleObjId, OpenMode.ForRead) is not Asset plsLineNozzleAsset)
                {
                    return -1;
                }

                var attachPoint = plsLineNozzleAsset.AttachmentPoints[curAttachmentPointIdx];

                // The line segment is found with the general Tolerance. Only the opposite-object
                // search below uses the flange tolerances.
                var lineAtPort = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(plLineTrans, plsLineNozzleAsset, attachPoint, Tolerance);

                if (lineAtPort.IsValid)
                {
                    ObjectId secAssetOID;
                    ObjectId secLineOID;
                    
                    if (Manager.Instance.ProjectMetricStandard)
                    {
                        PnIdObjectUtils.GetOppositeObjectAndLineForPort(plLineTrans, plsLineNozzleObjId, lineAtPort, attachPoint,
                            _flangeMetricTolerance, pidDataLinksMng, true, out secAssetOID,
                            out secLineOID, out var analysedLineWithSecAsset);
                    }
                    else
                    {
                        PnIdObjectUtils.GetOppositeObjectAndLineForPort(plLineTrans, plsLineNozzleObjId, lineAtPort, attachPoint,
                            _flangeImperialTolerance, pidDataLinksMng, true, out secAssetOID,
                            out secLineOID, out var analysedLineWithSecAsset);
                    }

                    if (secAssetOID.IsValid)
                    {
                        if (IsPIDFlange(secAssetOID))
                        {
                            //found flange
                            return pidDataLinksMng.ObjectIdToRowId(secAssetOID);
                        }
                    }
                }

            }
        }
        catch (System.Exception e)
        {
            Log.Debug(e.Message, e);
            throw;
        }

        // Reached when the port has no line, no opposite object, or an opposite object that is not
        // a flange.
        return -1;
    }

    /// <summary>
    /// Checks if there is a property called <see cref="propertyName"/>.
    /// </summary>
    /// <param name="p3dRowId"></param>
    /// <param name="pipingDataLinksMng"></param>
    /// <param name="propertyName"></param>
    /// <param name="baseTablesFirst"></param>
    /// <exception cref="PSDException"></exception>
    public static void CheckForExistingPropertyForObject(int p3dRowId, DataLinksManager pipingDataLinksMng, string propertyName, bool baseTablesFirst)
    {
        // Nothing is done when the property already resolves for the row. Otherwise the candidate
        // tables are scanned for the first one that lacks the column.
        if (!pipingDataLinksMng.HasProperty(p3dRowId, propertyName))
        {
            var p3dClass = pipingDataLinksMng.GetObjectClassname(p3dRowId);
            var p3dTableList = new List<string>() { p3dClass };
            if (baseTablesFirst)
            {
                // With baseTablesFirst, the shared base tables are checked before the object's own
                // class table, in this fixed order.
                p3dTableList = new List<string>() { "EngineeringItems", "P3dLineGroup", "PipeBendGroup", p3dClass };
            }
            var p3dDatabase = pipingDataLinksMng.GetPnPDatabase();
            foreach (var table in p3dTableList)
            {
                // Tables absent from the database are skipped rather than treated as lacking the
                // column.
                if (!p3dDatabase.Tables.Contains(table))
                {
                    continue;
                }

                // A table that already has the column is passed over, and the scan moves to the
                // next table in the list.
                if (p3dDatabase.Tables[table].AllColumns.Contains(propertyName))
                {
                    continue;
                }

                //if not create a new column in the part
                var p3dObjPnPTable = pipingDataLinksMng.GetPnPDatabase().Tables[p3dClass];
                // The column is a string column of length 50, and the loop ends after adding it
                // once.
                var createdColumn = new PnPColumn(propertyName, typeof(System.String), 50);
                p3dObjPnPTable.Columns.Add(createdColumn);
                break;
            }
            // The property is checked again after the scan. When it still does not resolve, a
            // PSDException carrying the row id and class name is thrown.
            if (!pipingDataLinksMng.HasProperty(p3dRowId, propertyName))
            {
                throw new PSDException($"Property '{propertyName}' does not exist for placed P3D object PnPID={p3dRowId} inside class {p3dClass}.", false);
            }
        }
    }

    /// <summary>
    /// Checks whether the P3D has the right the P3D-PID PnPID property.
    /// </summary>
    /// <param name="p3dRowId"></param>
    /// <returns></returns>
    private string CheckP3dPidPnPidProperty(int p3dRowId)
    {
        // Returns the configured P3D property that stores the P&ID PnPID, adding its column when
        // missing. A PSDException escapes when it still cannot be resolved.
        string p3dPnPIDPropertyName = null;
        //make sure the property exists in the P3D object, if not create it
        p3dPnPIDPropertyName = _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty;

        CheckForExistingPropertyForObject(p3dRowId, PipingDataLinksMng, p3dPnPIDPropertyName, true);

        return p3dPnPIDPropertyName;
    }
    

    /// <summary>
    /// Groups P&amp;ID objects by sub part. An object goes under a sub part's row id when its size
    /// record id equals the sub part's PartGuid, ignoring case through ToUpper.
    /// </summary>
    private Dictionary<int, List<PlantObjectId>> MatchNposWithConnectorSubParts_MatchWithNPOs(List<PlantObjectId> npos, List<SubPartInfo> subParts)
    {
        var result = new Dictionary<int, List<PlantObjectId>>();

        foreach (SubPartInfo subPartInfo in subParts)
        {
            SubPart subPart = subPartInfo.SubPart;
            int subPartRowId = subPartInfo.SubPartRowId;

            foreach (var npo in npos)
            {
                if (!PidProjectPartMng.GetObjectPropertyAsString(npo, SizeRecordIdClassProperty).ToUpper().Equals(subPart.PartSizeProperties.PartGuid.ToUpper()))
                {
                    continue;
                }

                List<PlantObjectId> listPlsPlObjId;
                // A key is created only on the first match, so sub parts with no matching object
                // are absent from the result rather than mapped to empty lists.
                if (result.ContainsKey(subPartRowId))
                {
                    listPlsPlObjId = result[subPartRowId];
                }
                else
                {
                    result[subPartRowId] = listPlsPlObjId = new List<PlantObjectId>();
                }

                // An object is listed once per sub part but can appear under several sub parts
                // that share the same GUID.
                if (!listPlsPlObjId.Contains(npo))
                {
                    listPlsPlObjId.Add(npo);
                }
            }
        }
        return result;
    }

    
    /// <summary>
    /// Picks at most one P&amp;ID object per sub part and returns the links keyed by that object. A
    /// single candidate is taken as is. Several candidates are settled through the P3D parts
    /// connected to the sub part and the object-to-P&amp;ID-flange relations.
    /// </summary>
    private Dictionary<PlantObjectId, int> MatchNposWithConnectorSubParts_CheckPossibleLinks(Dictionary<int, List<PlantObjectId>> foundPossibleLinks, Dictionary<int, List<PlantObjectId>> subPartInfoConnectedParts , Dictionary<PlantObjectId, PlantObjectId> npoPidFlangeRelations)
    {
        var result = new Dictionary<PlantObjectId, int>();
        foreach (KeyValuePair<int, List<PlantObjectId>> kvp in foundPossibleLinks)
        {
            int subPartRowId = kvp.Key;
            List<PlantObjectId> foundNpos = kvp.Value;

            if (foundNpos != null && foundNpos.Count > 0)
            {
                // This stays a freshly constructed id when no candidate is settled, and the
                // IsValid check below decides whether anything is added.
                PlantObjectId usableNpo = new PlantObjectId();
                if (foundNpos.Count == 1)
                {
                    usableNpo = foundNpos.First();
                }
                else if (foundNpos.Count >= 1)
                {
                    GetNewPlantObjectId(subPartRowId, PlantObjectType.Placed);
                    if (subPartInfoConnectedParts.TryGetValue(subPartRowId, out var p3dConnectedFlanges))
                    {
                        foreach (var p3dConnectedFlange in p3dConnectedFlanges)
                        {
                            PlantObjectId foundP3dConnectedNpo = new PlantObjectId();
                            // Reads the P&ID PnPID stored on the connected P3D part. The property
                            // column is created first when missing, which can throw a
                            // PSDException.
                            var pidPnPID = PipingDataLinksMng.GetObjectProperty((int)p3dConnectedFlange.RowId,
                                CheckP3dPidPnPidProperty((int)p3dConnectedFlange.RowId), out _);

                            foreach (var foundNpo in foundNpos)
                            {
                                foreach (var npoPidFlangeRelation in npoPidFlangeRelations)
                                {
                                    // A relation counts when its P&ID flange RowGuid equals the
                                    // stored PnPID and its key is the candidate itself. Both
                                    // comparisons ignore case with the current culture.
                                    if (pidPnPID.Equals(npoPidFlangeRelation.Value.RowGuid, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        if (npoPidFlangeRelation.Key.RowGuid.Equals(foundNpo.RowGuid, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            foundP3dConnectedNpo = foundNpo;
                                            break;
                                        }
                                    }
                                }

                                // The first candidate settled for a connected part ends the
                                // search, and the first connected part that settles one wins.
                                if (foundP3dConnectedNpo.IsValid)
                                {
                                    break;
                                }
                            }

                            if (foundP3dConnectedNpo.IsValid)
                            {
                                usableNpo = foundP3dConnectedNpo;
                                break;
                            }
                        }
                    }

                }

                // Because the result is keyed by the P&ID object, a later sub part that picks the
                // same object replaces the earlier one's row id.
                if (usableNpo.IsValid)
                {
                    result[usableNpo] = subPartRowId;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Creates every link in the map, in the same connect-then-transfer order as the single-pair
    /// overload below.
    /// </summary>
    private void MatchNposWithConnectorSubParts_CreateLinkUpdateProperties( Dictionary<PlantObjectId, int> linksToCreate)
    {
        foreach (KeyValuePair<PlantObjectId, int> kvp in linksToCreate)
        {
            var pidPlantObjectId = kvp.Key;
            var p3dRowId = kvp.Value;

            //link found PID component with connectedPart
            ConnectPIDAndP3DObjects(pidPlantObjectId, p3dRowId);

            //transfer connectedPart.pidPnPid
            TransferPropertiesFromPIDToP3D(pidPlantObjectId, p3dRowId);
        }
    }
    
    private void MatchNposWithConnectorSubParts_CreateLinkUpdateProperties(PlantObjectId pidPlantObjectId, int p3dPartRowId)
    {
        //link found PID component with connectedPart
        ConnectPIDAndP3DObjects(pidPlantObjectId, p3dPartRowId);

        //transfer connectedPart.pidPnPid
        TransferPropertiesFromPIDToP3D(pidPlantObjectId, p3dPartRowId);
    }

    /// <summary>
    /// For each connection of the pipe, follows its first port to the joined part and processes
    /// that part as placed when its stored P&amp;ID PnPID matches one of the line's start/end
    /// assets. Returns true when at least one part was processed.
    /// </summary>
    private bool CheckPipeEndFlanges(Document p3dDoc, PlantObjectId plsPlObjId, int pipe)
    {
        bool atLeastOneFlangUpdated = false;
        var p3dDataLinksMng = PipingDataLinksMng;
        // A line with no start/end assets returns false before any P3D lookup.
        var pidStartEndLineOnAssets = PidProjectPartMng.GetStartEndLineAssets((int)plsPlObjId.RowId);
        if (pidStartEndLineOnAssets.Count == 0)
        {
            return atLeastOneFlangUpdated;
        }

        var pipeObjectId = p3dDataLinksMng.RowIdToObjectId(pipe);
        var pipingConnectionManager = new ConnectionManager();

        foreach (Connection conn in pipingConnectionManager.GetConnections(pipeObjectId))
        {
            var p3dPartPlantObjectId = PlantObjectId.Null;
            if (IsPipeConnectedWithAPart(p3dDoc, pipeObjectId, conn.Port1, out var p3dFlangeObjId, out var p3dEqObjId,
                    out var p3dEqPort, out var p3MainObjectId))
            {
                // The joined part's own row id is what ProcessPlacedPart receives when a match is
                // found.
                var p3dPartRowId = p3dDataLinksMng.ObjectIdToRowId(p3MainObjectId);

                // Unlike the sub-part matching above, the PnPID column is read here without first
                // being created when missing.
                var p3dPnPID = p3dDataLinksMng.GetObjectProperty(p3dPartRowId,
                    _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out var row);
                
                foreach (int lineOnAssetRowId in pidStartEndLineOnAssets)
                {
                    // Each start/end asset is formatted into the PnPID form that is stored on P3D
                    // parts, so the two strings can be compared directly.
                    var pidPnPId = PSDUtils.FormatPnPID(GetNewP3dPlantObjectId(lineOnAssetRowId, PlantObjectType.Placed), PidProjectPartMng);

                    // An empty value on either side never matches, so unlinked parts and
                    // unformatted assets are skipped.
                    if (!string.IsNullOrWhiteSpace(pidPnPId) && !string.IsNullOrWhiteSpace(p3dPnPID))
                    {
                        // The comparison ignores case with the invariant culture, and the first
                        // matching asset ends the inner loop.
                        if (pidPnPId.Equals(p3dPnPID, StringComparison.InvariantCultureIgnoreCase))
                        {
                            p3dPartPlantObjectId = GetNewP3dPlantObjectId(lineOnAssetRowId, PlantObjectType.Placed);
                            break;
                        }
                    }
                }


                if (p3dPartPlantObjectId.IsValid)
                {
                    // Each matched connection is processed separately, so a pipe whose two ends
                    // meet matching parts processes both of them.
                    ProcessPlacedPart(p3dDoc, p3dPartPlantObjectId, p3dPartRowId);
                    atLeastOneFlangUpdated = true;
                }
            }
            

        }

        return atLeastOneFlangUpdated;
    }

    /// <summary>
    /// Links the P&amp;ID flange across a line's equipment nozzle with the P3D flange between the
    /// pipe and the equipment, replacing the P3D flange when its GUID differs. It then matches
    /// connectors around that flange, and returns true when at least one flange went through the
    /// whole chain.
    /// </summary>
    private bool CheckNozzleFlanges(Document p3dDoc, PlantObjectId plsPlObjId, int pipe)
    {
        bool atLeastOneFlangUpdated = false;
        var pidDataLinksMng = PidDataLinksMng;
        var p3dDataLinksMng = PipingDataLinksMng;
        // A line with no P&ID nozzles returns false before any P3D lookup.
        var pidNozzleRowIds = PidProjectPartMng.GetLineNozzles((int)plsPlObjId.RowId);
        if (pidNozzleRowIds.Count == 0)
        {
            return atLeastOneFlangUpdated;
        }

        // This list runs parallel to pidNozzleRowIds, with -1 for a nozzle without an owner, so
        // index i below leads back to the nozzle row.
        var pidNozzleRowIdsOwners = new List<int>();
        foreach (int pidNozzleRowId in pidNozzleRowIds)
        {
            var pidNozzleOwner =
                PidProjectPartMng.Database.GetNozzleOwner(GetNewPlantObjectId(pidNozzleRowId,
                    PlantObjectType.Placed));
            if (pidNozzleOwner.IsValid)
            {
                pidNozzleRowIdsOwners.Add((int)pidNozzleOwner.RowId);
            }
            else
            {
                pidNozzleRowIdsOwners.Add(-1);
            }
        }

        var pipeObjectId = p3dDataLinksMng.RowIdToObjectId(pipe);
        var pipingConnectionManager = new ConnectionManager();

        foreach (Connection conn in pipingConnectionManager.GetConnections(pipeObjectId))
        {
            if (IsPipeConnectedWithAnEquipment(p3dDoc, pipeObjectId, conn.Port1, out var p3dFlangeObjId, out var p3dEqObjId,
                    out var p3dEqPort, out var p3MainObjectId))
            {
                //cross check
                var p3dFlangeRowId = p3dDataLinksMng.ObjectIdToRowId(p3dFlangeObjId);
                var p3dEqRowId = p3dDataLinksMng.ObjectIdToRowId(p3dEqObjId);
                var p3dMainObjectRowId = p3dDataLinksMng.ObjectIdToRowId(p3MainObjectId);

                // The equipment Tag is the key used to find the P&ID equipment.
                var p3dTag = p3dDataLinksMng.GetObjectProperty(p3dEqObjId, "Tag", out var row);
                var rowIdToFind = (row as PnPAbstractRow)?.RowId;
                
                // An empty Tag, or one containing "?", is skipped and this connection adds
                // nothing.
                if (!string.IsNullOrEmpty(p3dTag) && !p3dTag.Contains("?"))
                {
                    int? pidEqRowId = null;
                    int pidNozzleRowToUse = -1;
                    // The first nozzle whose owner's Tag equals the P3D Tag, ignoring case, is
                    // used. Owners marked -1 are skipped.
                    for (int i = 0; i < pidNozzleRowIdsOwners.Count; i++)
                    {
                        int pidNozzleRowIdOwner = pidNozzleRowIdsOwners[i];
                        if (pidNozzleRowIdOwner != -1) //is not placed
                        {
                            var pidTag = (pidDataLinksMng).GetObjectProperty(pidNozzleRowIdOwner, "Tag",
                                out row);
                            if (pidTag.Equals(p3dTag, StringComparison.OrdinalIgnoreCase))
                            {
                                pidEqRowId = pidNozzleRowIdOwner;
                                pidNozzleRowToUse = pidNozzleRowIds[i];
                                break;
                            }
                        }
                    }

                    if (pidEqRowId.HasValue && pidNozzleRowToUse != -1)
                    {
                        // Looks for the P&ID flange across that nozzle, seen along this line. -1
                        // ends the work for this connection.
                        var flangeRowIdPID = GetPIDFlangeForEquipment(pidEqRowId.Value, pidNozzleRowToUse, plsPlObjId);
                        if (flangeRowIdPID != -1)
                        {
                            var pidPlantObjectIdNozzleToUse = GetNewPlantObjectId(pidNozzleRowToUse, PlantObjectType.Placed);
                            var pidPlantObjectIdSecondFlange = GetNewPlantObjectId(flangeRowIdPID, PlantObjectType.Placed);
                            // The P&ID flange's size record id is later compared with the P3D
                            // flange's PartGuid to decide between linking it and replacing it.
                            var pidFlangeSizeRecordId = PidProjectPartMng.GetObjectPropertyAsString(pidPlantObjectIdSecondFlange,
                                SizeRecordIdClassProperty);

                            string p3dFlangeGuid = null;
                            
                            // The transaction only reads the PartGuid. If the object is not a
                            // Part, the GUID stays null and nothing more is done for this
                            // connection.
                            using (var p3dTr = p3dDoc.TransactionManager.StartTransaction())
                            {
                                if (p3dTr.GetObject(p3dFlangeObjId, OpenMode.ForRead) is Part foundObj)
                                {
                                    p3dFlangeGuid = foundObj.PartSizeProperties.PartGuid;
                                }

                                p3dTr.Commit();
                            }

                            if (!string.IsNullOrEmpty(p3dFlangeGuid))
                            {
                                // The sizes match when the two GUIDs are equal ignoring case, so
                                // the existing P3D flange is linked directly.
                                if (pidFlangeSizeRecordId.ToUpper().Equals(p3dFlangeGuid.ToUpper()))
                                {
                                    var p3dFlangeRowIdOfPid = p3dDataLinksMng.ObjectIdToRowId(p3dFlangeObjId);

                                    ConnectPIDAndP3DObjects(pidPlantObjectIdSecondFlange, p3dFlangeRowIdOfPid);
                                    TransferPropertiesFromPIDToP3D(pidPlantObjectIdSecondFlange, p3dFlangeRowIdOfPid);
                                }
                                else
                                {
                                    using (var p3dTr = p3dDoc.TransactionManager.StartTransaction())
                                    {
                                        //replace flange for another one
                                        var flangeReplacer = new P3dFlangeReplacer(p3dDoc, _prjMng, this, p3dFlangeObjId,
                                            pidFlangeSizeRecordId, p3dEqObjId,
                                            pidPlantObjectIdNozzleToUse, pidPlantObjectIdSecondFlange,
                                            "S2");

                                        flangeReplacer.Replace(out p3dFlangeObjId, out var primaryPort,
                                            out var secondaryPort);
                                        // A null result from the replacer skips the link, but the
                                        // connector matching below still runs.
                                        if (!p3dFlangeObjId.IsNull)
                                        {
                                            var ownerRowId = p3dDataLinksMng.ObjectIdToRowId(p3dFlangeObjId);

                                            ConnectPIDAndP3DObjects(pidPlantObjectIdSecondFlange, ownerRowId);
                                            TransferPropertiesFromPIDToP3D(pidPlantObjectIdSecondFlange, ownerRowId);
                                        }

                                        p3dTr.Commit();
                                    }
                                }

                                // connect first nozzle P&ID/P3D info
                                var connectedParts = new List<ObjectId>();
                                // Collects the connectors joined to the (possibly replaced)
                                // flange. Only the ObjectId2 side of each connection is checked.
                                using (var p3dTr = p3dDoc.TransactionManager.StartTransaction())
                                {
                                    foreach (Connection p3dConn in pipingConnectionManager.GetConnections(p3dFlangeObjId))
                                    {
                                        if (p3dTr.GetObject(p3dConn.ObjectId2, OpenMode.ForRead) is Connector p3dConnector)
                                        {
                                            connectedParts.Add(p3dConnector.ObjectId);
                                        }
                                    }

                                    p3dTr.Commit();
                                }

                                // The pipe line group of the current flange is passed on to
                                // CheckReplaceConnectors.
                                var lineGrp = PipingProjectPartMng.GetPartPipeLineGroup(p3dDataLinksMng.ObjectIdToRowId(p3dFlangeObjId));

                                using (var p3dTr = p3dDoc.TransactionManager.StartTransaction())
                                {
                                    // The list holds only the P&ID flange, which serves as the
                                    // P&ID object that connectors are checked against.
                                    var pidPlantObjectIdNozzlesToUse = new List<PlantObjectId>() { pidPlantObjectIdSecondFlange };

                                    // CheckReplaceConnectors runs before
                                    // MatchNposWithConnectorSubParts in the same transaction. The
                                    // flag is set only after that transaction commits.
                                    CheckReplaceConnectors(p3dDoc, p3dTr, pidPlantObjectIdNozzleToUse,
                                        pidPlantObjectIdNozzlesToUse,
                                        connectedParts, lineGrp);
                                    MatchNposWithConnectorSubParts(p3dTr, pidPlantObjectIdNozzleToUse, pidPlantObjectIdNozzlesToUse,
                                        connectedParts);
                                    p3dTr.Commit();
                                    atLeastOneFlangUpdated = true;
                                }
                            }

                        }
                    }
                }
            }

        }

        return atLeastOneFlangUpdated;
    }

    /// <summary>
    /// Reports the part directly joined at the pipe's port, looking through a connector, without
    /// requiring equipment.
    /// </summary>
    private bool IsPipeConnectedWithAPart(Document doc, ObjectId pipeObjId, Port port, out ObjectId p3dFlangeObjId, out ObjectId p3dEqObjId, out Port p3dEqPort, out ObjectId p3MainObjectId)
    {
        p3dFlangeObjId = ObjectId.Null;
        p3dEqObjId = ObjectId.Null;
        p3dEqPort = null;
        p3MainObjectId = ObjectId.Null;
        return IsPartConnectedWithOtherPart(doc, pipeObjId, port, out p3dFlangeObjId, out p3dEqObjId, out p3dEqPort, out p3MainObjectId, false);
    }

    /// <summary>
    /// Follows the pipe's connection at the port, through a connector (gasket, bolts) if there is
    /// one, to the part joined there. Without <paramref name="equipmentOnly"/> that part is the
    /// flange and the main object. With it, the answer is true only when that part, or the part
    /// joined to its other end, is equipment: then the equipment is the main object and its port
    /// the equipment port, and a part in between is the flange.
    /// </summary>
    private bool IsPartConnectedWithOtherPart(Document doc, ObjectId pipeObjId, Port port, out ObjectId p3dFlangeObjId, out ObjectId p3dEqObjId, out Port p3dEqPort, out ObjectId p3MainObjectId, bool equipmentOnly)
    {
        p3dFlangeObjId = ObjectId.Null;
        p3dEqObjId = ObjectId.Null;
        p3dEqPort = null;
        p3MainObjectId = ObjectId.Null;

        var connectionManager = new ConnectionManager();
        Pair joined;
        // Reading the connection is done in its own open-close transaction, which is committed
        // before the results are used.
        using (var tr = doc.TransactionManager.StartOpenCloseTransaction())
        {
            joined = GetPartJoinedAt(tr, connectionManager, pipeObjId, port?.Name);
            tr.Commit();
        }

        // No part at that port gives false, with every out value left null.
        if (joined == null)
        {
            return false;
        }

        if (!equipmentOnly)
        {
            p3dFlangeObjId = joined.ObjectId;
            p3MainObjectId = joined.ObjectId;
            return true;
        }

        // Equipment joined directly at the pipe's port leaves the flange id null.
        if (PipingDataLinksMng.IsObjectOfType(joined.ObjectId, "Equipment"))
        {
            p3dEqObjId = joined.ObjectId;
            p3dEqPort = joined.Port;
            p3MainObjectId = joined.ObjectId;
            return true;
        }

        // Otherwise the joined part's other ports are searched for equipment one step further on,
        // such as pipe, gasket, flange, gasket, nozzle.
        using (var tr = doc.TransactionManager.StartOpenCloseTransaction())
        {
            foreach (Connection connection in connectionManager.GetConnections(joined.ObjectId))
            {
                // Takes the joined part's own side of each connection and skips the port facing
                // back toward the pipe.
                Pair mine = connection.ObjectId1 == joined.ObjectId ? connection.Pair1 : connection.Pair2;
                if (mine.Port?.Name == joined.Port?.Name)
                {
                    continue;
                }

                // Looks through a connector on that other port. The first equipment found makes
                // the joined part the flange.
                Pair beyond = GetPartJoinedAt(tr, connectionManager, joined.ObjectId, mine.Port?.Name);
                if (beyond != null && PipingDataLinksMng.IsObjectOfType(beyond.ObjectId, "Equipment"))
                {
                    p3dFlangeObjId = joined.ObjectId;
                    p3dEqObjId = beyond.ObjectId;
                    p3dEqPort = beyond.Port;
                    p3MainObjectId = beyond.ObjectId;
                    // The transaction is committed before the early return, as on the normal exit
                    // below.
                    tr.Commit();
                    return true;
                }
            }

            tr.Commit();
        }

        return false;
    }

    /// <summary>The part (and its port) joined to the object at its port, looking through a connector; null when there is none.</summary>
    private static Pair GetPartJoinedAt(Transaction tr, ConnectionManager connectionManager, ObjectId objectId, string portName)
    {
        // Only the connection on the named port counts, and the first one found decides the
        // result.
        foreach (Connection connection in connectionManager.GetConnections(objectId))
        {
            // Either end of a connection can be this object, so the pairs are ordered as this
            // object's side and the other side.
            bool first = connection.ObjectId1 == objectId;
            Pair mine = first ? connection.Pair1 : connection.Pair2;
            Pair other = first ? connection.Pair2 : connection.Pair1;
            if (mine.Port?.Name != portName)
            {
                continue;
            }

            // When the other side is a connector, the result is the part on the connector's far
            // side. For pipe–gasket–flange, the flange's pair, including its port, is returned.
            if (tr.GetObject(other.ObjectId, OpenMode.ForRead) is Connector)
            {
                foreach (Connection through in connectionManager.GetConnections(other.ObjectId))
                {
                    Pair beyond = through.ObjectId1 == other.ObjectId ? through.Pair2 : through.Pair1;
                    // The connector's first connection to an object other than the starting one
                    // gives the far side. A connector joined only back to it gives null.
                    if (beyond.ObjectId != objectId)
                    {
                        return beyond;
                    }
                }

                return null;
            }

            return other;
        }

        return null;
    }
}
