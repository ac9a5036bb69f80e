/*
 * Static helpers for building and editing Plant 3D piping objects. They move pipe end points, link
 * parts to a pipeline group row, read port positions, and look up spec parts by type and exact
 * nominal diameter. They also assemble a connector from a joint's elements and hand it to a
 * PipingObjectAdder, and connect two parts by named ports. CreateConnector builds the connector's
 * sub-parts alongside a matching PartSizePropertiesCollection, then calls AddObjectToDatabase,
 * which opens its own transaction inside the caller's. FetchSpecPart serves both CreateConnector
 * and P3dPartReplacer. AddRelationshipsBetweenPlgAndPart works in the caller's transaction, while
 * the other database methods start their own.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using System.Collections.Generic;
using System;
using log4net;
using System.Collections.Specialized;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.AcPlant.Extensions;

namespace FenroNor.PlantSpecDriven
{
    internal static class P3dHelpers
    {
        /// <summary>
        /// Resolves the logger through LogHelper on every access instead of caching it in a field.
        /// </summary>
        static ILog Log { get => LogHelper.Log(); }

        /// <summary>
        /// Opens the object for write in its own transaction; if the id is not a Pipe nothing
        /// changes, but the transaction still commits.
        /// </summary>
        internal static void SetPipeStartPoint(Database db, ObjectId pipeObjId, Point3d newStartPoint)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var pipe = tr.GetObject(pipeObjId, OpenMode.ForWrite) as Pipe;
                if (pipe is not null)
                {
                    pipe.StartPoint = newStartPoint;
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Same pattern as SetPipeStartPoint: a non-Pipe id leaves the database unchanged, and the
        /// transaction still commits.
        /// </summary>
        internal static void SetPipeEndPoint(Database db, ObjectId pipeObjId, Point3d newEndPoint)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var pipe = tr.GetObject(pipeObjId, OpenMode.ForWrite) as Pipe;
                if (pipe is not null)
                {
                    pipe.EndPoint = newEndPoint;
                } 
                tr.Commit();
            }
        }

        /// <summary>
        /// Ids that are not a Part are ignored. For a Part, its data-links row is related to the
        /// pipeline group row plgRowId. A Connector also gets one relationship for each of its
        /// sub-parts.
        /// </summary>
        internal static void AddRelationshipsBetweenPlgAndPart(
            ProjectManager prjMng, Transaction tr, int plgRowId, ObjectId partObjId)
        {
            var part = tr.GetObject(partObjId, OpenMode.ForRead) as Part;
            if (part is not null)
            {
                var man = prjMng.PipingProjectPartManager;
                var partRowId = man.DataLinksManager.ObjectIdToRowId(partObjId);
                man.AddRelationshipBetweenPLGAndPart(plgRowId, partRowId);

                var conn = part as Connector;
                if (conn is not null)
                {
                    // To make connector visible in PartList tool add relationship 
                    // between PLG and connector subparts with bolts
                    for (int boltId = 0; boltId < conn.AllSubParts.Count; boltId++)
                    {
                        // Sub-part numbers are passed as boltId + 1, so a connector with two
                        // sub-parts (for example a weld and a bolt set) relates sub-parts 1 and 2,
                        // not only bolts.
                        var boltPpObjectId = man.DataLinksManager.MakeAcPpObjectId(partObjId, boltId + 1);
                        int boltRowId = man.DataLinksManager.FindAcPpRowId(boltPpObjectId);
                        man.AddRelationshipBetweenPLGAndPart(plgRowId, boltRowId);
                    }
                }
            }
        }


        /// <summary>
        /// Returns Point3d.Origin when the id is null or the part has no nominal ports; otherwise
        /// it returns the position of the nominal port named portName. The transaction only reads
        /// and is never committed.
        /// </summary>
        internal static Point3d GetPortPosition(ObjectId partObjId, string portName, Database db)
        {
            Point3d pos = Point3d.Origin;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                if (partObjId != ObjectId.Null)
                {
                    Part part = tr.GetObject(partObjId, OpenMode.ForRead) as Part;
                    PortCollection portcoll = part.GetPorts(PortType.Nominal);
                    if (portcoll.Count > 0)
                        pos = portcoll[portName].Position;
                }
            }
            return pos;
        }

        /// <summary>
        /// Walks the joint's elements in order. Each element it handles adds one entry to propColl
        /// and one sub-part to the connector, so the two stay aligned index by index. Elements of
        /// any other type add nothing. The npos entries supply a size record id for catalog classes
        /// that match an element type.
        /// </summary>
        internal static ObjectId CreateConnector(Document doc, ProjectManager prjMng, 
            ISpecLink specLink, string specName, NominalDiameter nd, P3dJoint joint, 
            Point3d position, Vector3d xAxis, Vector3d zAxis, PipingObjectAdder pipingObjectAdder,
            List<PlantObjectId> npos)
        {
            var connectorPartObjId = ObjectId.Null;
            using (var tr = doc.TransactionManager.StartTransaction())
            {
                PartSizePropertiesCollection propColl = new PartSizePropertiesCollection();
                SpecManager specManager = SpecManager.GetSpecManager();
                ContentManager contentManager = ContentManager.GetContentManager();
                Connector connector = new Connector();

                foreach (P3dJointElement element in joint.JointElements)
                {
                    // Bolt sets come from the pipe spec when it lists the BoltSet type, and
                    // otherwise from a placeholder spec chosen by the diameter's units.
                    if (element.PartType == "BoltSet")
                    {
                        bool add = false;

                        if (specManager.HasType(specName, element.PartType))
                        {
                            string? sizeRecordId = null;

                            StringCollection scNames = new StringCollection();
                            StringCollection scValues = new StringCollection();
                            // Only the first npos entry whose catalog class matches supplies the
                            // size record id; later matches are ignored.
                            foreach (PlantObjectId id in npos)
                            {
                                if (specLink.GetCatalogPartClassName(id) == element.PartType)
                                {
                                    sizeRecordId = prjMng.PidProjectPartManager
                                        .GetObjectPropertyAsString(id, specLink.SizeRecordIdClassProperty);
                                    break;
                                }
                            }
                            // With no size record id, the query in FetchSpecPart filters only by
                            // type and then by exact diameter.
                            if (!string.IsNullOrEmpty(sizeRecordId))
                            { 
                                scNames.Add("SizeRecordId");
                                scValues.Add(sizeRecordId);
                            }

                            SpecPart boltPart = FetchSpecPart(specName, nd.Value, element.PartType, 
                                scNames, scValues);
                            if (boltPart is not null)
                            {
                                propColl.Add(boltPart);
                                add = true;
                            }
                        }
                        else
                        {
                            string verifyphspecname = "";
                           
                            // Only the unit "in" (any case) selects the imperial placeholder;
                            // every other unit falls through to metric.
                            if (nd.Units.Equals("in", StringComparison.OrdinalIgnoreCase))
                            {
                                verifyphspecname = "PlaceHolder Imperial";
                            }
                            else
                            {
                                verifyphspecname = "PlaceHolder Metric";
                            }

                            if (specManager.HasType(verifyphspecname, element.PartType))
                            {
                                StringCollection scNames = new StringCollection();
                                StringCollection scValues = new StringCollection();

                                scNames.Add("NominalDiameter");
                                // The placeholder query is filtered by the diameter's string form
                                // instead of a size record id.
                                scValues.Add(nd.ToString());

                                SpecPart boltPart = FetchSpecPart(verifyphspecname, nd.Value, element.PartType,
                                scNames, scValues);
                                if (boltPart is not null)
                                {
                                    propColl.Add(boltPart);
                                    add = true;

                                }
                            }

                        }
                        // The bolt sub-part is added only when a matching spec part was added to
                        // propColl, so both collections keep the same count.
                        if (add)
                        {
                            // BoltSetSubPart - subpart with bolt and gaskets
                            BoltSetSubPart bolt = new BoltSetSubPart();
                            bolt.PartSizeProperties.NominalDiameter = nd;
                            // Bolt length is twice the nominal diameter value, for example ND 4
                            // gives length 8, in the same units.
                            bolt.Length = nd.Value * 2;
                            connector.AddSubPart(bolt);
                        }
                    }
                    else if (specManager.HasType(specName, element.PartType))
                    {
                        string? sizeRecordId = null;
                        StringCollection scNames = new StringCollection();
                        StringCollection scValues = new StringCollection();
                        foreach (PlantObjectId id in npos)
                        {
                            if (specLink.GetCatalogPartClassName(id) == element.PartType)
                            {
                                sizeRecordId = prjMng.PidProjectPartManager
                                    .GetObjectPropertyAsString(id, specLink.SizeRecordIdClassProperty);
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(sizeRecordId))
                        { 
                            scNames.Add("SizeRecordId");
                            scValues.Add(sizeRecordId);
                        }

                        // A null result (no part of that diameter) skips the element, so subparts
                        // and propColl stay in step.
                        SpecPart partPart = FetchSpecPart(specName, nd.Value, element.PartType, 
                            scNames, scValues);
                        if (partPart is null)
                        {
                            continue;
                        }
                        propColl.Add(partPart);

                        BlockSubPart blkSubPart = new BlockSubPart();
                        // A symbol is fetched only when the spec part has a content geometry
                        // definition; otherwise the sub-part keeps its default SymbolId.
                        if (partPart.PropValue("ContentGeometryParamDefinition") != null)
                        {
                            blkSubPart.SymbolId = contentManager.GetSymbol(partPart, doc.Database);
                        }
                        blkSubPart.PartSizeProperties.NominalDiameter = nd;
                        // If assigning nd still reads back as diameter 0, the value and unit are
                        // written directly as raw properties.
                        if (blkSubPart.PartSizeProperties.NominalDiameter.Value == 0)
                        {
                            blkSubPart.PartSizeProperties.SetPropValue("NominalDiameter", nd.Value);
                            blkSubPart.PartSizeProperties.SetPropValue("NominalUnit", nd.Units);
                        }
                        // Add part-subPart to the connector
                        connector.AddSubPart(blkSubPart);

                    }
                    else if (element.PartType.Equals("Buttweld", StringComparison.InvariantCultureIgnoreCase) ||
                        element.PartType.Equals("Socketweld", StringComparison.InvariantCultureIgnoreCase) ||
                        element.PartType.Equals("Tapweld", StringComparison.InvariantCultureIgnoreCase) ||
                        element.PartType.Equals("Fusionweld", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Weld types match case-insensitively and are not looked up in the spec; a
                        // NonSpecPart built from nd and the element name stands in as their
                        // properties entry.
                        NonSpecPart part = new NonSpecPart();
                        part.Name = element.PartType;
                        part.Type = element.PartType;
                        part.NominalDiameter = nd;
                        part.Spec = specName;
                        PartSizeProperties partSizeProp = part;
                        partSizeProp.SetPropValue("NominalDiameter", nd.Value);
                        partSizeProp.SetPropValue("NominalUnit", nd.Units);
                        partSizeProp.SetPropValue("PartSizeLongDesc", element.PartType);
                        partSizeProp.SetPropValue("ShortDescription", element.PartType);

                        propColl.Add(partSizeProp);

                        var weldWidth = 0.0; 
                        string useweldgaps = "";
                        // The weld gap width stays 0 unless project variable USEWELDGAPS equals
                        // "TRUE" ignoring case. WELDGAPSIZE is then parsed, so "3" gives 3.0, and
                        // an unparsable value also leaves 0 because TryParse writes 0 on failure.
                        prjMng.PipingProjectPartManager.Project.GetProjectVariable("USEWELDGAPS", ref useweldgaps);
                   
                        if (0 == string.Compare("TRUE", useweldgaps, true))   
                        {
                            string gapSize = "";
                            prjMng.PipingProjectPartManager.Project.GetProjectVariable("WELDGAPSIZE", ref gapSize);
                            if (!string.IsNullOrEmpty(gapSize))
                            {
                                double.TryParse(gapSize, out weldWidth);   
                            }
                        }

                        WeldSubPart weld = new WeldSubPart();
                        weld.Width = weldWidth;
                        weld.PartSizeProperties.NominalDiameter = nd;
                        weld.PartSizeProperties.Type = element.PartType;
                        weld.PartSizeProperties.Spec = specName;
                        connector.AddSubPart(weld);
                    }
                }
                // Tolerances, position and orientation are set only after all sub-parts have been
                // added and before the adder sees the connector.
                connector.SlopeTolerance = joint.SlopeTolerance;
                connector.OffsetTolerance = joint.OffsetTolerance;
                connector.Position = position;
                connector.SetOrientation(xAxis, zAxis);
                // No SpecPart is passed because a connector is described by joint.Name and
                // propColl. AddObjectToDatabase runs its own transaction nested inside tr.
                connectorPartObjId = AddObjectToDatabase(doc, null, connector, joint.Name, 
                    propColl, pipingObjectAdder);

                tr.Commit();

                return connectorPartObjId;
            }
        }

        /// <summary>
        /// Returns the first part whose Type equals partName exactly (case-sensitive) and whose
        /// nominal diameter equals nd exactly. It returns null when the spec lacks the type or no
        /// part matches. The property filter is used only when at least one name is given.
        /// </summary>
        internal static SpecPart? FetchSpecPart(string specName, double nd, string partName,
            StringCollection propertyNames, StringCollection propertyValues)
        {
            SpecPart? result = null;

            SpecManager specManager = SpecManager.GetSpecManager();
            if (specManager.HasType(specName, partName))
            {
                SpecPartReader reader = (propertyNames is not null && propertyNames.Count > 0)
                        ? specManager.SelectParts(specName, partName, propertyNames, propertyValues)
                        : specManager.SelectParts(specName, partName);
                while (reader.Next())
                {
                    SpecPart part = reader.Current;
                    double pvalue = part.NominalDiameter.Value;

                    // By default DN from the query contains value could be 0 for BoltSet for 
                    // example, so additionally check pvalue condition
                    if (part.Type.Equals(partName) && pvalue == nd)
                    {
                        result = part;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Dispatch is on the exact runtime type, so subclasses of Pipe, PipeInlineAsset or
        /// Connector match no branch. Pipes and inline assets are added with specPart; connectors
        /// use connectionName and connectionPropColl. A part of any other type only gets registered
        /// with the transaction.
        /// </summary>
        internal static ObjectId AddObjectToDatabase(Document doc, SpecPart? specPart, 
            Part part, string connectionName, PartSizePropertiesCollection connectionPropColl,
            PipingObjectAdder pipeObjAdder)
        {
            ObjectId objId = ObjectId.Null;
            using (Transaction tx = doc.Database.TransactionManager.StartTransaction())
            {
                if (part.GetType() == typeof(Pipe))
                {
                    Pipe pipe = part as Pipe;
                    pipeObjAdder.Add(specPart, pipe);
                }
                else if (part.GetType() == typeof(PipeInlineAsset))
                {
                    PipeInlineAsset inlineAsset = part as PipeInlineAsset;
                    pipeObjAdder.Add(specPart, inlineAsset);
                }
                else if (part.GetType() == typeof(Connector))
                {
                    Connector connector = part as Connector;
                    // An exception from the adder is passed on, and the connector is then
                    // not added to the database.
                    pipeObjAdder.Add(connectionName, connectionPropColl, connector);
                }
                // The id is read after the adder call and before AddNewlyCreatedDBObject, and it
                // is returned after the commit.
                objId = part.ObjectId;
                tx.AddNewlyCreatedDBObject(part, true);
                tx.Commit();
            }
            return objId;
        }

        /// <summary>
        /// Opens both parts for read, takes the named nominal port from each and connects them
        /// through a ConnectionManager. The pairs are passed as connector first, then pipe or
        /// inline asset.
        /// </summary>
        internal static void ConnectParts(Document doc, 
            ObjectId oidPipeOrInlineAssetPart, string portnamePipeOrInlineAssetPart, 
            ObjectId oidConnectorPart, string portnameConnectorPart)
        {
            using (Transaction tx = doc.Database.TransactionManager.StartTransaction())
            {
                ConnectionManager conMngr = new ConnectionManager();
                Part other1 = null;
                Part other2 = null;
                if (oidPipeOrInlineAssetPart != ObjectId.Null)
                {
                    other1 = tx.GetObject(oidPipeOrInlineAssetPart, OpenMode.ForRead) as Part;
                }
                if (oidConnectorPart != ObjectId.Null)
                {
                    other2 = tx.GetObject(oidConnectorPart, OpenMode.ForRead) as Part;
                }

                PortCollection pc1 = other1.GetPorts(PortType.Nominal);
                PortCollection pc2 = other2.GetPorts(PortType.Nominal);
                Pair pair1 = new Pair { Port = pc1[portnamePipeOrInlineAssetPart], ObjectId = other1.ObjectId };
                Pair pair2 = new Pair { Port = pc2[portnameConnectorPart], ObjectId = other2.ObjectId };
                conMngr.Connect(pair2, pair1);

                tx.Commit();
            }
        }

        /// <summary>
        /// The start port is whichever port lies nearest the pipe's StartPoint.
        /// </summary>
        internal static Port GetPipeStartPort(Pipe pipe)
        {
            return GetClosestPortToPosition(pipe, pipe.StartPoint);
        }

        /// <summary>
        /// The end port is whichever port lies nearest the pipe's EndPoint.
        /// </summary>
        internal static Port GetPipeEndPort(Pipe pipe)
        {
            return GetClosestPortToPosition(pipe, pipe.EndPoint);
        }

        /// <summary>
        /// Scans ports of every type. Because the comparison is strict, a tie keeps the earlier
        /// port; distances 5, 2, 2 pick the second port. Returns null when the part has no ports.
        /// </summary>
        internal static Port GetClosestPortToPosition(Part part, Point3d position)
        {
            Port closestPort = null;
            double minDistance = Double.MaxValue;
            foreach (Port port in part.GetPorts(PortType.All))
            {
                Vector3d v = port.Position - position;
                if (minDistance > v.Length)
                {
                    minDistance = v.Length;
                    closestPort = port;
                }
            }
            return closestPort;
        }


    }
}
