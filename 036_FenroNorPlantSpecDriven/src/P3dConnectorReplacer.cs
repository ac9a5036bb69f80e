/*
 * Swaps an existing Plant 3D inline connector for a newly created one at the same placement. The
 * constructor stores the document, project, spec link, target connector, spec, size, NPO list and
 * pipeline group id. Replace then works in this order: it records the two neighbours joined at the
 * connector's inline ports, its position and axes, and its joint definition. Next it disconnects
 * and erases the old connector. Finally it creates the new connector from that data and reconnects
 * both neighbours by the old port names, all inside one outer transaction.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.PnP3dDataLinks;
using Autodesk.ProcessPower.PnP3dObjects;
using System.Collections.Generic;

namespace FenroNor.PlantSpecDriven
{
    internal class P3dConnectorReplacer
    {
        private readonly Document _doc;
        private readonly ProjectManager _prjMng;
        private readonly SpecDrivenClassLink _specLink;
        private readonly ObjectId _prevConnectorObjId;
        private readonly string _specName;
        private readonly Autodesk.ProcessPower.PartsRepository.NominalDiameter _nd;
        private readonly List<PlantObjectId> _npos;
        /// <summary>
        /// A value of -1 means the new connector gets no pipeline group relationship; any other
        /// value is passed to AddRelationshipsBetweenPlgAndPart.
        /// </summary>
        private readonly int _plgId;

        public P3dConnectorReplacer(Document doc, ProjectManager prjMng, SpecDrivenClassLink specLink,
            ObjectId connectorObjId, string specName, Autodesk.ProcessPower.PartsRepository.NominalDiameter nd, List<PlantObjectId> npos, int plgId)
        {
            _doc = doc; _prjMng = prjMng; _specLink = specLink;
            _prevConnectorObjId = connectorObjId;
            _specName = specName;
            _nd = nd;
            _npos = npos;
            _plgId = plgId;
        }

        /// <summary>
        /// Returns the new connector's id, or ObjectId.Null if the stored id does not open as a
        /// Connector. It throws when the connector does not have exactly two inline ports or when
        /// its joint type has no definition.
        /// </summary>
        public ObjectId Replace()
        {
            using (_doc.LockDocument())
            {
                using (Transaction tr = _doc.TransactionManager.StartTransaction())
                {
                    Connector con = tr.GetObject(_prevConnectorObjId, OpenMode.ForRead) as Connector;
                    if (con == null)
                        return ObjectId.Null;

                    ConnectionManager connectionMgr = new ConnectionManager();
                    PortCollection portColl = con.GetPorts(PortType.Inline);
                    // The new connector is rebuilt between exactly two neighbours, one per inline
                    // port, so any other port count aborts before anything is modified.
                    if (portColl.Count != 2)
                        throw new System.Exception(string.Format("Failed to replace connector"));
                    Pair connector_1 = new Pair
                    {
                        Port = portColl[0],
                        ObjectId = con.ObjectId
                    };
                    // Each neighbour pair is captured while the connections still exist, because
                    // after Disconnect the connection manager can no longer report it.
                    Pair other_connector_1 = connectionMgr.GetConnectedPairAt(connector_1);

                    Pair connector_2 = new Pair
                    {
                        Port = portColl[1],
                        ObjectId = con.ObjectId
                    };

                    Pair other_connector_2 = connectionMgr.GetConnectedPairAt(connector_2);

                    // Placement is copied before the erase so the new connector gets the same
                    // position and orientation.
                    Point3d position = con.Position;
                    Vector3d xAxis = con.XAxis;
                    Vector3d zAxis = con.ZAxis;

                    // The joint type is read from the old connector's data properties so that the
                    // replacement uses the same joint definition; the returned row is discarded.
                    string jointType = _prjMng.PipingProjectPartManager.DataLinksManager.GetObjectProperty(con.ObjectId, "JointType", out Autodesk.ProcessPower.DataObjects.PnPRow _);
                    var joint = _prjMng.PipingProjectPartManager.GetJoint(jointType);
                    if (joint == null)
                        throw new System.Exception(PlantToolResources.Resources.PlantToolsResources.Msg_JointDefNotFound + jointType);

                    // The nested transaction's commit only merges into tr, so the disconnect and
                    // erase become final when tr commits and are rolled back if anything later
                    // throws.
                    using (Transaction newTr = _doc.TransactionManager.StartTransaction())
                    {
                        foreach (Connection connection in connectionMgr.GetConnections(con))
                        {
                            connectionMgr.Disconnect(connection.ObjectId1, connection.ObjectId2);
                        }
                        // The connector was opened ForRead and must be upgraded before it can be
                        // erased.
                        con.UpgradeOpen();
                        con.Erase();
                        newTr.Commit();
                    }

                    var adder = new PipingObjectAdder(DataLinksManager3d.Get3dManager(_prjMng.PipingProjectPartManager.DataLinksManager), _doc.Database);
                    ObjectId objId = P3dHelpers.CreateConnector(_doc, _prjMng, _specLink, _specName, _nd, joint, position, xAxis, zAxis, adder, _npos);
                    // The old connector's port names are reused on the new one, which relies on
                    // the created connector exposing ports with the same names.
                    P3dHelpers.ConnectParts(_doc, other_connector_1.ObjectId, other_connector_1.Port.Name, objId, connector_1.Port.Name);
                    P3dHelpers.ConnectParts(_doc, other_connector_2.ObjectId, other_connector_2.Port.Name, objId, connector_2.Port.Name);
                    if (_plgId != -1)
                    {
                        P3dHelpers.AddRelationshipsBetweenPlgAndPart(_prjMng, tr, _plgId, objId);
                    }

                    tr.Commit();
                    return objId;
                }
            }
        }
    }
}
