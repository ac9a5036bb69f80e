/*
 * Static helpers build and wire Plant 3D piping objects from spec data. CreateConnector turns a
 * joint definition into a Connector whose bolt set, block and weld subparts each get a matching
 * size-property entry. It finds spec parts through FetchSpecPart and stores the result through
 * AddObjectToDatabase. ConnectParts then joins a pipe or inline asset port to a connector port,
 * while the port helpers find ports by name or by distance. The pipe point setters,
 * GetPortPosition, CreateConnector, AddObjectToDatabase and ConnectParts each open their own
 * transaction, whereas AddRelationshipsBetweenPlgAndPart works inside the caller's transaction and
 * does not commit it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;

using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven
{
    internal static class P3dHelpers
    {
        /// <summary>
        /// The logger is fetched from LogHelper on each access rather than kept in a field.
        /// </summary>
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Only the start point is moved; if the id opens as something other than a Pipe the object
        /// is left as is, but the transaction is still committed.
        /// </summary>
        internal static void SetPipeStartPoint(
            Database db,
            ObjectId pipeObjId,
            Point3d newStartPoint)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Pipe currentPipe = tr.GetObject(pipeObjId, OpenMode.ForWrite) as Pipe;

                if (currentPipe != null)
                {
                    //Change the start point of the pipe
                    currentPipe.StartPoint = newStartPoint;
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Same pattern as SetPipeStartPoint for the end point: a non-Pipe object is left unchanged
        /// and the transaction still commits.
        /// </summary>
        internal static void SetPipeEndPoint(
            Database db,
            ObjectId pipeObjId,
            Point3d newEndPoint)
        {
            // Use a transaction to change the end
            // point of a pipe through the .NET API
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Pipe currentPipe = tr.GetObject(pipeObjId, OpenMode.ForWrite) as Pipe;

                if (currentPipe != null)
                {
                    //Change the end point of the pipe
                    currentPipe.EndPoint = newEndPoint;
                }

                // Save the changes and dispose of the transaction
                tr.Commit();
            }
        }

        /// <summary>
        /// Links a part and, for connectors, each of its subparts to the row given by plgRowId. It
        /// opens the part in the caller's transaction and neither commits nor disposes it, so the
        /// caller must commit. An id that does not open as a Part adds no relationship at all.
        /// </summary>
        internal static void AddRelationshipsBetweenPlgAndPart(
                    ProjectManager prjMng,
                    Transaction tr,
                    int plgRowId,
                    ObjectId partObjId
                )
        {
            Part part = tr.GetObject(partObjId, OpenMode.ForRead) as Part;

            if (part != null)
            {
                // Add the part
                PipingProjectPartManager pipingProjectPartManager =
                    prjMng.PipingProjectPartManager;

                // The whole part's own row is linked first; the subpart rows are looked up
                // separately below.
                int partRowId = pipingProjectPartManager.DataLinksManager
                    .ObjectIdToRowId(partObjId);

                pipingProjectPartManager.AddRelationshipBetweenPLGAndPart(plgRowId, partRowId);

                // Add the subparts
                Connector connector = part as Connector;

                if (connector != null)
                {
                    // Subpart ids are 1-based: for a connector with three subparts, si = 0, 1, 2
                    // builds ids with indices 1, 2 and 3, and each row found is linked.
                    for (int si = 0; si < connector.AllSubParts.Count; si++)
                    {
                        PpObjectId partPpObjId = pipingProjectPartManager.DataLinksManager
                            .MakeAcPpObjectId(partObjId, si + 1);

                        int partSubPartRowId = pipingProjectPartManager.DataLinksManager
                            .FindAcPpRowId(partPpObjId);

                        pipingProjectPartManager.AddRelationshipBetweenPLGAndPart(plgRowId, partSubPartRowId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the position of the open port named portName, or Point3d.Origin when the id is
        /// null or the part has no open ports. The transaction is disposed without a commit, which
        /// is harmless here because nothing is written.
        /// </summary>
        internal static Point3d GetPortPosition(ObjectId partObjId, string portName, Database db)
        {
            var portPos = Point3d.Origin;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                if (partObjId != ObjectId.Null)
                {
                    var part = tr.GetObject(partObjId, OpenMode.ForRead) as Part;
                    PortCollection portCollection = part.GetPorts(PortType.Open);

                    if (portCollection.Count > 0)
                    {
                        // Only ports returned for PortType.Open are searched by name.
                        portPos = portCollection[portName].Position;
                    }
                }
            }

            return portPos;
        }

        /// <summary>
        /// Builds a Connector from the joint's elements in order, collecting one size-property
        /// entry per subpart in propColl. It then sets tolerances, position and orientation and
        /// stores the connector through AddObjectToDatabase, whose own transaction runs nested
        /// inside the one opened here. npos supplies P&amp;ID objects whose catalog class names are
        /// matched against element part types to carry over a size record id. Returns the new
        /// connector's id.
        /// </summary>
        internal static ObjectId CreateConnector(
            Document doc,
            ProjectManager prjMng,
            ISpecLink specLink,
            string specName,
            NominalDiameter nd,
            P3dJoint joint,
            Point3d position,
            Vector3d xAxis,
            Vector3d zAxis,
            PipingObjectAdder pipingObjectAdder,
            List<PlantObjectId> npos
            )
        {
            var connectorObjId = ObjectId.Null;

            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                var propColl = new PartSizePropertiesCollection();
                SpecManager specManager = SpecManager.GetSpecManager();
                ContentManager contentManager = ContentManager.GetContentManager();

                Connector connector = new Connector();

                // Each element takes exactly one branch: bolt sets first, then types the spec
                // defines, then the four weld types; any other element adds nothing.
                foreach (P3dJointElement pje in joint.JointElements)
                {
                    if (pje.PartType == "BoltSet")
                    {
                        bool isAtLeastOnePartFound = false;
                        // When the spec itself has bolt sets, the part is filtered by the size
                        // record of the first npos object whose catalog class is BoltSet; with no
                        // such object or an empty value, the search uses type and diameter alone.
                        if(specManager.HasType(specName, pje.PartType))
                        {
                            string sizeRecordId = null;

                            //New Version from flange class!
                            foreach(var objId in npos)
                            {
                                if(specLink.GetCatalogPartClassName(objId) == pje.PartType)
                                {
                                    sizeRecordId = prjMng.PidProjectPartManager.GetObjectPropertyAsString(objId, specLink.SizeRecordIdClassProperty);
                                    break;
                                }
                            }
                            
                            var propNames = new StringCollection();
                            var propValues = new StringCollection();

                            if (!string.IsNullOrEmpty(sizeRecordId))
                            {
                                propNames.Add("SizeRecordId");
                                propValues.Add(sizeRecordId);
                            }

                            var specPart1 = FetchSpecPart(specName, nd.Value, pje.PartType, propNames, propValues);

                            if (specPart1 != null)
                            {
                                propColl.Add(specPart1);
                                isAtLeastOnePartFound = true;
                            }
                        }
                        else
                        {
                            // Otherwise a placeholder spec supplies the bolt set, chosen by unit:
                            // "in" in any letter case selects the imperial one, and any other unit
                            // selects the metric one, filtered by the diameter's string form.
                            string symbSpecName;
                            if (nd.Units.Equals("in", StringComparison.OrdinalIgnoreCase))
                            {
                                symbSpecName = "PlaceHolder Imperial";
                            }
                            else
                            {
                                symbSpecName = "PlaceHolder Metric";
                            }

                            if(specManager.HasType(symbSpecName, pje.PartType))
                            {
                                var propNames = new StringCollection();
                                var propValues = new StringCollection();
                                propNames.Add("NominalDiameter");
                                propValues.Add(nd.ToString());

                                var specPart2 = FetchSpecPart(symbSpecName, nd.Value, pje.PartType, propNames, propValues);

                                if(specPart2 != null)
                                {
                                    propColl.Add(specPart2);
                                    isAtLeastOnePartFound = true;
                                }
                            }

                            
                        }

                        // The subpart is added only together with a size-property entry, so a bolt
                        // set found in neither spec leaves the connector without one.
                        if(isAtLeastOnePartFound)
                        { 
                            var boltSetSubPart = new BoltSetSubPart();
                            // Set size property
                            boltSetSubPart.PartSizeProperties.NominalDiameter = nd;
                            // Length is twice the nominal value; for example, a value of 6 gives a
                            // length of 12.
                            boltSetSubPart.Length = nd.Value * 2; // x to get nice pictures
                            connector.AddSubPart(boltSetSubPart);
                        }
                    }
                    else if (specManager.HasType(specName, pje.PartType))
                    {
                        //New Version from flange class!
                        string sizeRecordId = null;
                        StringCollection propNames = new System.Collections.Specialized.StringCollection();
                        StringCollection propValues = new System.Collections.Specialized.StringCollection();
                        // Same first-match size record lookup as in the bolt set branch.
                        foreach (var objId in npos)
                        {
                            if (specLink.GetCatalogPartClassName(objId) == pje.PartType)
                            {
                                sizeRecordId = prjMng.PidProjectPartManager.GetObjectPropertyAsString(objId, specLink.SizeRecordIdClassProperty);
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(sizeRecordId))
                        {
                            propNames.Add("SizeRecordId");
                            propValues.Add(sizeRecordId);
                        }

                        SpecPart specPart = FetchSpecPart(specName, nd.Value, pje.PartType, propNames, propValues);
                        // FetchSpecPart returns null when no part matches nd; the element is then
                        // skipped so subparts and propColl stay in step.
                        if (specPart == null)
                        {
                            continue;
                        }
                        propColl.Add(specPart);

                        // a block-like part
                        var blockSubPart = new BlockSubPart();

                        // A symbol is built only when the spec part defines content geometry;
                        // otherwise no symbol id is set here.
                        if (specPart.PropValue("ContentGeometryParamDefinition") != null)
                        {
                            blockSubPart.SymbolId = contentManager.GetSymbol(specPart, doc.Database);
                        }

                        blockSubPart.PartSizeProperties.NominalDiameter = nd;
                        // If the assigned diameter reads back with a value of 0, the value and
                        // unit are also written as plain properties.
                        if(blockSubPart.PartSizeProperties.NominalDiameter.Value == 0)
                        {
                            blockSubPart.PartSizeProperties.SetPropValue("NominalDiameter",nd.Value);
                            blockSubPart.PartSizeProperties.SetPropValue("NominalUnit", nd.Units);
                        }

                        connector.AddSubPart(blockSubPart);
                    }
                    else if (pje.PartType.Equals("Buttweld", StringComparison.InvariantCultureIgnoreCase) ||
                            pje.PartType.Equals("Socketweld", StringComparison.InvariantCultureIgnoreCase) ||
                            pje.PartType.Equals("Tapweld", StringComparison.InvariantCultureIgnoreCase) ||
                            pje.PartType.Equals("Fusionweld", StringComparison.InvariantCultureIgnoreCase)
                            )
                    {
                        // Weld types are matched ignoring case, but only when the spec has no part
                        // type of that name; the weld is described by a NonSpecPart whose name,
                        // type and descriptions are all the element's part type.
                        NonSpecPart nonSpecPart = new NonSpecPart();
                        nonSpecPart.Name = pje.PartType;
                        nonSpecPart.Type = pje.PartType;
                        nonSpecPart.NominalDiameter = nd;
                        nonSpecPart.Spec = specName;

                        PartSizeProperties propSet = nonSpecPart;

                        propSet.SetPropValue("NominalDiameter", nd.Value);
                        propSet.SetPropValue("NominalUnit", nd.Units);

                        // Leave two of these properties unchanged or totally empty:
                        // SteelThickness and EndPreparation
                        // They will be obtained from the pipe instead
                        propSet.SetPropValue("PartSizeLongDesc", pje.PartType);
                        propSet.SetPropValue("ShortDescription", pje.PartType);

                        propColl.Add(propSet);

                        // Determine a weld width
                        double weldWidth = 0d;
                        string strValue;
                        // A gap width is used only when USEWELDGAPS equals TRUE ignoring case;
                        // otherwise, or when WELDGAPSIZE is empty or fails to parse with the
                        // current culture, the width stays 0. For example "TRUE" and "2.5" give
                        // 2.5, while "abc" gives 0 because TryParse resets its output.
                        prjMng.PipingProjectPartManager.Project.GetProjectVariable("USEWELDGAPS", out strValue);
                        if (string.Compare("TRUE", strValue, true) == 0)
                        {
                            string weldWidthStr;
                            prjMng.PipingProjectPartManager.Project.GetProjectVariable("WELDGAPSIZE", out weldWidthStr);
                            if (!string.IsNullOrEmpty(weldWidthStr))
                            {
                                double.TryParse(weldWidthStr, out weldWidth);
                            }
                        }

                        // Create a weld subpart
                        WeldSubPart weldSubPart = new WeldSubPart
                        {
                            Width = weldWidth
                        };

                        // The weld subpart carries the same diameter, type and spec as the
                        // NonSpecPart entry added to propColl.
                        weldSubPart.PartSizeProperties.NominalDiameter = nd;
                        weldSubPart.PartSizeProperties.Type = pje.PartType;
                        weldSubPart.PartSizeProperties.Spec = specName;

                        connector.AddSubPart(weldSubPart);
                    }
                }

                // Set tolerance properties
                connector.SlopeTolerance = joint.SlopeTolerance;
                connector.OffsetTolerance = joint.OffsetTolerance;

                // Set position and orientation
                connector.Position = position;
                connector.SetOrientation(xAxis, zAxis);

                // No spec part is passed, because the connector path of AddObjectToDatabase uses
                // the joint name and the collected size properties instead.
                connectorObjId = AddObjectToDatabase(doc, null, connector, joint.Name, propColl, pipingObjectAdder);

                tr.Commit();
            }

            return connectorObjId;
        }

        /// <summary>
        /// Returns the first part from the spec's reader whose type equals partName exactly
        /// (case-sensitive) and whose nominal value equals nd exactly, or null when the spec lacks
        /// that type or nothing matches. Property filters are applied only when names are given,
        /// and the names are passed together with propertyValues.
        /// </summary>
        internal static SpecPart FetchSpecPart(
                    string specName,
                    double nd,
                    string partName,
                    StringCollection propertyNames,
                    StringCollection propertyValues)
        {
            SpecPart specPart = null;

            SpecManager sm = SpecManager.GetSpecManager();
            if (sm.HasType(specName, partName))
            {
                SpecPartReader spr;
                if (propertyNames != null && propertyNames.Count > 0)
                {
                    spr = sm.SelectParts(specName, partName, propertyNames, propertyValues);
                }
                else
                {
                    spr = sm.SelectParts(specName, partName);
                }
                while (spr.Next())
                {
                    SpecPart sp = spr.Current;
                    double nd2 = sp.NominalDiameter.Value;
                    // Diameters compare with ==, so 2 matches 2.0 but 1.9999 does not match 2.
                    if (sp.Type.Equals(partName) && nd2 == nd)
                    {
                        specPart = sp;
                        break;
                    }
                }
            }

            return specPart;
        }

        /// <summary>
        /// Hands a new Pipe, PipeInlineAsset or Connector to the adder by its exact runtime type,
        /// so a subclass of these matches no branch; any other part skips the adder but is still
        /// registered with the transaction. specPart is used for pipes and inline assets, while
        /// connectionName and connectionPropColl are used for connectors.
        /// </summary>
        internal static ObjectId AddObjectToDatabase(
                Document doc,
                SpecPart specPart,
                Part part,
                string connectionName,
                PartSizePropertiesCollection connectionPropColl,
                PipingObjectAdder pipeObjAdder
            )
        {
            var c = ObjectId.Null;

            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                if (part.GetType() == typeof(Pipe))
                {
                    Pipe pipe = part as Pipe;
                    pipeObjAdder.Add(specPart, pipe);
                }
                else if (part.GetType() == typeof(PipeInlineAsset))
                {
                    PipeInlineAsset pipeInlineAsset = part as PipeInlineAsset;
                    pipeObjAdder.Add(specPart, pipeInlineAsset);
                }
                else if (part.GetType() == typeof(Connector))
                {
                    // Failures while adding a connector are passed on to the caller, and the
                    // part is then not registered with the transaction.
                    Connector connector = part as Connector;
                    pipeObjAdder.Add(connectionName, connectionPropColl, connector);
                }

                // The id is read after the adder call and before the part is registered with the
                // transaction.
                c = part.ObjectId;

                tr.AddNewlyCreatedDBObject(part, true);
                tr.Commit();
            }

            return c;
        }

        /// <summary>
        /// Opens both parts read-only, takes the named open port of each and connects the two. Both
        /// ids must resolve to parts and both names must name open ports, since the results are
        /// used without checks.
        /// </summary>
        internal static void ConnectParts(
            Document doc,
            ObjectId oidPipeOrInlineAssetPart,
            string portnamePipeOrInlineAssetPart,
            ObjectId oidConnectorPart,
            string portnameConnectorPart
            )
        {
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                ConnectionManager conMng = new ConnectionManager();

                Part pipeOrInlineAssetPart = null;
                Part connectorPart = null;

                if (oidPipeOrInlineAssetPart != ObjectId.Null)
                {
                    // openErased is false, so an erased object is not opened.
                    pipeOrInlineAssetPart = tr.GetObject(oidPipeOrInlineAssetPart, OpenMode.ForRead, false) as Part;
                }
                if (oidConnectorPart != ObjectId.Null)
                {
                    connectorPart = tr.GetObject(oidConnectorPart, OpenMode.ForRead, false) as Part;
                }

                PortCollection aPorts = pipeOrInlineAssetPart.GetPorts(PortType.Open);
                PortCollection bPorts = connectorPart.GetPorts(PortType.Open);

                Pair a = new Pair()
                {
                    Port = aPorts[portnamePipeOrInlineAssetPart],
                    ObjectId = pipeOrInlineAssetPart.ObjectId,
                };

                Pair b = new Pair()
                {
                    Port = bPorts[portnameConnectorPart],
                    ObjectId = connectorPart.ObjectId,
                };

                // The connector's pair is passed first and the pipe or inline asset pair second.
                conMng.Connect(b, a);

                tr.Commit();
            }
        }

        /// <summary>
        /// The start port is whichever port lies nearest the pipe's start point; GetPipeEndPort
        /// does the same for the end point.
        /// </summary>
        internal static Port GetPipeStartPort(Pipe pipe)
        {
            return GetClosestPortToPosition(pipe, pipe.StartPoint);
        }

        internal static Port GetPipeEndPort(Pipe pipe)
        {
            return GetClosestPortToPosition(pipe, pipe.EndPoint);
        }

        /// <summary>
        /// Searches all ports, open or not, and returns the one nearest to position, or null if the
        /// part has none. The strict comparison keeps the earlier port on a tie: if two ports are
        /// both 5 away, the first one is returned.
        /// </summary>
        internal static Port GetClosestPortToPosition(Part part, Point3d position)
        {
            Port port = null;

            double maxLen = double.MaxValue;

            foreach (Port p in part.GetPorts(PortType.All))
            {
                Vector3d v = p.Position - position;
                if (maxLen > v.Length)
                {
                    maxLen = v.Length;
                    port = p;
                }
            }

            return port;
        }

    }
}
