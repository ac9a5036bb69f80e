/*
 * Replaces a flange that sits between a flanged part and a pipe with a flange of another size
 * record, and rebuilds the connectors on both sides. Replace reads the old flange's spec and
 * nominal diameter and fetches the replacement SpecPart filtered by the stored size record id. It
 * then walks the flange's connectors to record port names and axes on the flanged-part side and on
 * the pipe side. After that it erases those connectors and the old flange in nested transactions.
 * It builds outward from the flanged part: first a connector, then the new flange, then a second
 * connector, and finally it moves the pipe end onto that second connector. The new objects get
 * NPOs from the P&ID flange and flanged port and join the old flange's pipeline group; any
 * exception is logged and rethrown.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.PnP3dDataLinks;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FenroNor.PlantSpecDriven
{
    internal class P3dFlangeReplacer
    {
        private static ILog Log => LogHelper.Log();

        private readonly Document _doc;
        private readonly ProjectManager _prjMng;
        private readonly SpecDrivenClassLink _specLink;
        private readonly ObjectId _existingP3dFlangeObjId;
        private readonly string _sizeRecordId;
        private readonly ObjectId _p3dFlangedObjId;
        private readonly PlantObjectId _pidFlangedPlObjId;
        private readonly PlantObjectId _pidFlangePlObjId;
        private readonly string _pidFlangedPort;

        public P3dFlangeReplacer(Document doc, ProjectManager prjMng, SpecDrivenClassLink specLink, ObjectId existingP3dFlangeObjId, string sizeRecordId,
            ObjectId p3dFlangedObjId, PlantObjectId pidFlangedPlObjId, PlantObjectId pidFlangePlObjId, string pidFlangedPort)
        {
            _doc = doc;
            _prjMng = prjMng;
            _specLink = specLink;
            _existingP3dFlangeObjId = existingP3dFlangeObjId;
            _sizeRecordId = sizeRecordId;
            _p3dFlangedObjId = p3dFlangedObjId;
            _pidFlangedPlObjId = pidFlangedPlObjId;
            _pidFlangePlObjId = pidFlangePlObjId;
            _pidFlangedPort = pidFlangedPort;
        }

        /// <summary>
        /// The out ids start as Null so an early return leaves Null for every object not created.
        /// Exceptions are never swallowed.
        /// </summary>
        public void Replace(out ObjectId newFlangeObjId, out ObjectId valveConnectorObjId, out ObjectId pipeConnectorObjId)
        {
            newFlangeObjId = ObjectId.Null;
            valveConnectorObjId = ObjectId.Null;
            pipeConnectorObjId = ObjectId.Null;
            try
            {
                using (_doc.LockDocument())
                {
                    using (Transaction tr = _doc.TransactionManager.StartTransaction())
                    {
                        // The existing id must open as a PipeInlineAsset and the flanged id as a
                        // Part, otherwise the method throws before any change.
                        if (!(tr.GetObject(_existingP3dFlangeObjId, OpenMode.ForRead) is PipeInlineAsset flange))
                        {
                            throw new System.Exception("Invalid flange object id");
                        }

                        if (!(tr.GetObject(_p3dFlangedObjId, OpenMode.ForRead) is Part flanged))
                        {
                            throw new System.Exception("Part is null");
                        }

                        // The new flange and both new connectors take the spec and nominal
                        // diameter of the old flange.
                        string specName = flange.PartSizeProperties.Spec;
                        var nd = flange.PartSizeProperties.NominalDiameter;

                        SpecPart specPart = GetSpecPartForNewFlange(specName, nd);
                        if (specPart == null)
                        {
                            throw new System.Exception("Spec part is null");
                        }

                        // These locals hold port names and axes captured from the old connectors.
                        // Anything the connection scan does not find stays null or a zero vector.
                        ObjectId pipeObjId = ObjectId.Null;
                        string pipeFlangePort = null;
                        string flangePipePort = null;
                        // pipeValveXAxis and pipeValveZAxis hold the old flange's own axes and are
                        // later used to orient the new flange.
                        Vector3d pipeValveXAxis = flange.XAxis, pipeValveZAxis = flange.ZAxis;
                        string flangeValvePort = null;
                        string pipeValvePort = null;
                        string valvePort = null;
                        string valveEndCond = null;
                        Vector3d valveFlangeXAxis = new Vector3d(), valveFlangeZAxis = new Vector3d();
                        string valveFlangePort = null;
                        string valveConnectorFlangePort = null;
                        Vector3d flangePipeXAxis = new Vector3d(), flangePipeZAxis = new Vector3d();
                        string pipeConnectorFlangePort = null;

                        ConnectionManager cm = new ConnectionManager();
                        var cmColl = cm.GetConnections(flange);
                        // For each flange connection, ObjectId2 is treated as the connector and
                        // Port1 as the flange's port. In the inner loop, Port1 is the connector's
                        // port and Port2 the neighbour's port. A neighbour equal to the flanged
                        // part fills the flanged-part side; a neighbour of type Pipe fills the
                        // pipe side. Connections whose other end is not a Connector are skipped.
                        foreach (Connection item in cmColl)
                        {
                            Connector connector = tr.GetObject(item.ObjectId2, OpenMode.ForWrite) as Connector;
                            if (connector == null)
                                continue;
                            foreach (Connection item2 in cm.GetConnections(connector))
                            {
                                if (item2.ObjectId2 == _p3dFlangedObjId)
                                {
                                    valveFlangeXAxis = connector.XAxis;
                                    valveFlangeZAxis = connector.ZAxis;
                                    valveFlangePort = item2.Port1.Name;
                                    valveConnectorFlangePort = item.Port2.Name;
                                    flangeValvePort = item.Port1.Name;
                                    valvePort = item2.Port2.Name;
                                    // The flanged part's end condition at this port is later
                                    // matched with the new flange's end condition to choose the
                                    // joint.
                                    valveEndCond = flanged.PortProperties(valvePort).EndCondition;
                                }
                                else if (_prjMng.PipingProjectPartManager.DataLinksManager.IsObjectOfType(item2.ObjectId2, "Pipe"))
                                {
                                    flangePipeXAxis = connector.XAxis;
                                    flangePipeZAxis = connector.ZAxis;
                                    flangePipePort = item2.Port1.Name;
                                    pipeConnectorFlangePort = item.Port2.Name;
                                    pipeFlangePort = item2.Port2.Name;
                                    pipeValvePort = item.Port1.Name;
                                    pipeObjId = item2.ObjectId2;
                                }
                            }
                        }

                        //disconnect and erase the connectors connected to the existing flange
                        using (Transaction newTr = _doc.TransactionManager.StartTransaction())
                        {
                            // Second pass over the same connection list: each connector is
                            // disconnected from every neighbour and then erased. This is committed
                            // into tr, not yet to the drawing.
                            foreach (Connection item in cmColl)
                            {
                                Connector connector = newTr.GetObject(item.ObjectId2, OpenMode.ForWrite) as Connector;
                                if (connector == null)
                                    continue;
                                foreach (Connection item2 in cm.GetConnections(connector))
                                {
                                    cm.Disconnect(item2.ObjectId1, item2.ObjectId2);
                                }
                                connector.Erase();
                            }
                            newTr.Commit();
                        }

                        Pipe pipe = pipeObjId.IsNull ? null : tr.GetObject(pipeObjId, OpenMode.ForRead) as Pipe;
                        // Without a pipe neighbour the method returns without committing tr, so
                        // the connector erasure above is rolled back with it and all out ids stay
                        // Null.
                        if (pipe == null)
                            return;

                        List<PlantObjectId> npos = new List<PlantObjectId>();
                        // One combined list holds the NPOs owned by the P&ID flange plus those
                        // owned by the flanged part at the given port; both new connectors receive
                        // this same list.
                        var pipeNpos = _specLink.GetOwnedNPOs(_pidFlangePlObjId);
                        npos.AddRange(pipeNpos);
                        var flangedPartNpos = _specLink.GetOwnedNPOs(_pidFlangedPlObjId, _pidFlangedPort);
                        npos.AddRange(flangedPartNpos);

                        // End conditions are looked up on the new spec part using the old flange's
                        // port names, so the replacement part must have ports with those names.
                        string endCond = pipe.PortProperties(pipeFlangePort).EndCondition;
                        string flangeCondForValve = specPart.Port(flangeValvePort).EndCondition;
                        string flangeCondForPipe = specPart.Port(pipeValvePort).EndCondition;
                        // The pipeline group is read from the old flange's row before the flange
                        // is erased; -1 means it has none.
                        int flangeRowId = _prjMng.PipingProjectPartManager.DataLinksManager.ObjectIdToRowId(_existingP3dFlangeObjId);
                        int plgId = _prjMng.PipingProjectPartManager.GetPartPipeLineGroup(flangeRowId);

                        using (Transaction newTr = _doc.TransactionManager.StartTransaction())
                        {
                            // The flange is erased only after all its data has been read, in a
                            // nested transaction that still rolls back if tr does not commit.
                            flange.UpgradeOpen();
                            flange.Erase();

                            newTr.Commit();
                        }

                        var adder = new PipingObjectAdder(DataLinksManager3d.Get3dManager(_prjMng.PipingProjectPartManager.DataLinksManager), _doc.Database);
                        // The flanged-part side joint is chosen from the new flange's end
                        // condition and the flanged part's end condition; only the first match is
                        // used.
                        var joints = _prjMng.PipingProjectPartManager.GetJoints(flangeCondForValve, valveEndCond);
                        if (joints == null || joints.Count == 0)
                        {
                            throw new System.Exception(string.Format("No joints defined for connection between port '{0}' and '{1}'", flangeCondForValve, valveEndCond));
                        }
                        // The first connector sits at the flanged part's port and keeps the
                        // orientation of the connector it replaces.
                        Point3d valveFlangedPos = P3dHelpers.GetPortPosition(_p3dFlangedObjId, valvePort, _doc.Database);
                        valveConnectorObjId = P3dHelpers.CreateConnector(_doc, _prjMng, _specLink, specName, nd, joints[0], valveFlangedPos, valveFlangeXAxis, valveFlangeZAxis, adder, npos);
                        P3dHelpers.ConnectParts(_doc, _p3dFlangedObjId, valvePort, valveConnectorObjId, valveFlangePort);

                        //1. valve-flange
                        Point3d valveFlangePos = P3dHelpers.GetPortPosition(valveConnectorObjId, valveConnectorFlangePort, _doc.Database);
                        // The new flange is placed at the new connector's flange-facing port and
                        // gets the old flange's orientation and the symbol for the new spec part's
                        // size.
                        PipeInlineAsset flange1 = new PipeInlineAsset
                        {
                            Position = valveFlangePos
                        };
                        flange1.SetOrientation(pipeValveXAxis, pipeValveZAxis);
                        flange1.SymbolId = ContentManager.GetContentManager().GetSymbol(specPart.PartSizeProperties, _doc.Database);
                        newFlangeObjId = P3dHelpers.AddObjectToDatabase(_doc, specPart, flange1, string.Empty, null, adder);
                        P3dHelpers.ConnectParts(_doc, newFlangeObjId, flangeValvePort, valveConnectorObjId, valveConnectorFlangePort);

                        //2. pipe -> flange
                        joints = _prjMng.PipingProjectPartManager.GetJoints(flangeCondForPipe, endCond);
                        if (joints == null || joints.Count == 0)
                        {
                            throw new System.Exception(string.Format("No joints defined for connection between port '{0}' and '{1}'", flangeCondForPipe, endCond));
                        }
                        // The second connector is placed at the new flange's pipe-side port, so
                        // its position depends on the new flange's geometry.
                        Point3d pipeValvePos = P3dHelpers.GetPortPosition(newFlangeObjId, pipeValvePort, _doc.Database);
                        pipeConnectorObjId = P3dHelpers.CreateConnector(_doc, _prjMng, _specLink, specName, nd, joints[0], pipeValvePos, flangePipeXAxis, flangePipeZAxis, adder, npos);
                        P3dHelpers.ConnectParts(_doc, newFlangeObjId, pipeValvePort, pipeConnectorObjId, pipeConnectorFlangePort);
                        Point3d pipeFlangePos = P3dHelpers.GetPortPosition(pipeConnectorObjId, flangePipePort, _doc.Database);
                        // Port "S1" is handled as the pipe's start, and any other port as its end.
                        // That end is moved onto the connector so the pipe meets the new flange
                        // whatever its length.
                        if (pipeFlangePort == "S1")
                        {
                            P3dHelpers.SetPipeStartPoint(_doc.Database, pipeObjId, pipeFlangePos);
                        }
                        else
                        {
                            P3dHelpers.SetPipeEndPoint(_doc.Database, pipeObjId, pipeFlangePos);
                        }
                        P3dHelpers.ConnectParts(_doc, pipeObjId, pipeFlangePort, pipeConnectorObjId, flangePipePort);

                        // All three new objects join the old flange's pipeline group when it has
                        // one.
                        if (plgId != -1)
                        {
                            P3dHelpers.AddRelationshipsBetweenPlgAndPart(_prjMng, tr, plgId, valveConnectorObjId);
                            P3dHelpers.AddRelationshipsBetweenPlgAndPart(_prjMng, tr, plgId, newFlangeObjId);
                            P3dHelpers.AddRelationshipsBetweenPlgAndPart(_prjMng, tr, plgId, pipeConnectorObjId);
                        }

                        tr.Commit();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and rethrown with its original stack.
                Log.Error("[Replace] - ex", ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches a "Flange" spec part of the given spec and nominal diameter value whose
        /// SizeRecordId equals the stored size record id.
        /// </summary>
        private SpecPart GetSpecPartForNewFlange(string specName, Autodesk.ProcessPower.PartsRepository.NominalDiameter nd)
        {
            StringCollection filter = new StringCollection();
            StringCollection filterVal = new StringCollection();
            filter.Add("SizeRecordId");
            filterVal.Add(_sizeRecordId);
            return P3dHelpers.FetchSpecPart(specName, nd.Value, "Flange", filter, filterVal);
        }
    }
}
