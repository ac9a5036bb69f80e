/*
 * Collects three kinds of data for spec-driven linking in AutoCAD Plant. It pushes configured
 * attribute values from a P&ID line segment row into the cached set of modified lines. It walks
 * the 3D piping connection graph around a part into a PartConnectionInfo, recording each
 * neighbouring part or connector together with its port data row. It also queues branch symbol
 * placements where a branch line ends on a main line. Branch work depends on shared state: pairs
 * registered through GetBranchSymbolLinesClass sit in _linesToUpdateBranchSymbolDefinitions until
 * HandleBranchSymbol consumes them. HandleBranchSymbolWorker adds placers to
 * _branchSymbolPlacerList, and the dictionary is cleared before ProcessNextBranchSymbol runs.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnIDGUIUtil;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using DBApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using DocApp = Autodesk.AutoCAD.ApplicationServices;
using Exception = System.Exception;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink, IBaseLink, IDisposable
    {
        /// <summary>
        /// Returns without doing anything when the row is missing, when the first linked object
        /// reports drawing id -1, or when that drawing is not open, so no modified-line entry is
        /// ever bound to a closed drawing.
        /// </summary>
        public void PropagateAttributeFlowThroughOPC(int lineRowId)
        {
            PnPRow rowLineSegment = PnIdDb.GetRow(lineRowId);
            if (rowLineSegment == null)
                return;
            PpObjectIdArray pids = PidDataLinksMng.FindAcPpObjectIds(rowLineSegment.RowId);
            // Only the drawing of the first linked graphical object is used to find the document
            // that every recorded property is bound to.
            int cachedDwgId = pids.First.Value.DwgId;
            if (cachedDwgId == -1)
                return;
            if (PidDataLinksMng.IsDrawingOpened(cachedDwgId) == false)
                return;

            var cachedDb = PidDataLinksMng.GetDrawing(cachedDwgId);
            var cachedDoc = DBApp.DocumentManager.GetDocument(cachedDb);

            foreach (AttributeFlowProperty attr in _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowProperties)
            {
                // The null-conditional makes a null cell produce a null value instead of throwing,
                // so an empty property is still recorded as modified.
                string propValue = rowLineSegment[attr.PropertyName]?.ToString();
                // The lookup runs once per configured property, and a new entry is created only
                // when no cached one exists for this row id. The new entry carries the drawing's
                // document so later processing can work in the drawing that owns the segment.
                LineSegmentInfo lineSegmentInfo = GetCachedLineSegmentInfo(lineRowId);
                if (lineSegmentInfo == null)
                {
                    lineSegmentInfo = new LineSegmentInfo
                    {
                        Doc = cachedDoc,
                        LineSegmentRowId = lineRowId
                    };
                    _modifiedLines.Add(lineSegmentInfo);
                }
                lineSegmentInfo.AddModifiedProperty(attr.PropertyName, propValue);
            }

            // Runs once, after every configured property has been recorded, rather than once per
            // property.
            HandleModifiedLines();
        }

        public FenroNor.ElriTor.PlantObjectId GetNewPlantObjectId(int pnpId, FenroNor.ElriTor.PlantObjectType plantObjectType)
        {
            // Widens to long and delegates, so the int and long overloads resolve through the same
            // project manager call.
            return GetNewPlantObjectId((long)pnpId, plantObjectType);
        }

        public FenroNor.ElriTor.PlantObjectId GetNewPlantObjectId(long pnpId, FenroNor.ElriTor.PlantObjectType plantObjectType)
        {
            string objectKey;
            // The object key returned through the out parameter is discarded. The plant object
            // type is passed to the P&ID project manager as its string name.
            return _prjMng.GetPlantObjectId(pnpId, out objectKey, plantObjectType.ToStringFromType());
        }

        public FenroNor.ElriTor.PlantObjectId GetNewP3dPlantObjectId(int pnpId, FenroNor.ElriTor.PlantObjectType plantObjectType)
        {
            return GetNewP3dPlantObjectId((long)pnpId, plantObjectType);
        }

        public FenroNor.ElriTor.PlantObjectId GetNewP3dPlantObjectId(long pnpId, FenroNor.ElriTor.PlantObjectType plantObjectType)
        {
            string objectKey;
            // Same as the P&ID variant, but resolved through the piping (3D) project part manager.
            return PipingProjectPartMng.GetPlantObjectId(pnpId, out objectKey, plantObjectType.ToStringFromType());
        }

        public event EventHandler BranchSymbolCompleted;

        #region Connect 3dPart, BranchSymbol
        /// <summary>
        /// Each public overload first turns its argument into an ObjectId and pairs it with the
        /// active document, so the part is expected to belong to the drawing that currently has
        /// focus. Errors are logged with a per-overload marker and rethrown.
        /// </summary>
        internal PartConnectionInfo GetConnectedParts3d(FenroNor.ElriTor.PlantObjectId base3dRPlantObjectId)
        {
            try
            {
                ObjectId objId = PipingDataLinksMng.PlantObjectIdToObjectId(base3dRPlantObjectId);
                DocApp.Document doc = DBApp.DocumentManager.MdiActiveDocument;

                return GetConnectedParts3d(doc, objId);
            }
            catch (Exception ex)
            {
                Log.Error("...1..." + ex.Message, ex);
                throw;
            }
        }

        internal PartConnectionInfo GetConnectedParts3d(int base3dRowId)
        {
            try
            {
                ObjectId objId = PipingDataLinksMng.RowIdToObjectId(base3dRowId);
                DocApp.Document doc = DBApp.DocumentManager.MdiActiveDocument;

                return GetConnectedParts3d(doc, objId);
            }
            catch (Exception ex)
            {
                Log.Error("...2..." + ex.Message, ex);
                throw;
            }
        }

        internal PartConnectionInfo GetConnectedParts3d(ObjectId base3dObjectId)
        {
            try
            {
                DocApp.Document doc = DBApp.DocumentManager.MdiActiveDocument;

                return GetConnectedParts3d(doc, base3dObjectId);
            }
            catch (Exception ex)
            {
                Log.Error("...3..." + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Connections are numbered from 1 in enumeration order. The counter also advances for
        /// neighbours that are invalid or erased, so a number always matches the connection's
        /// position. Example: with neighbours A (valid), B (erased) and C (valid), A is visited as
        /// connection 1 and C as connection 3.
        /// </summary>
        internal PartConnectionInfo GetConnectedParts3d(DocApp.Document doc, ObjectId baseObjectId)
        {
            PartConnectionInfo partConnectionInfo = null;
            try
            {
                // The transaction is only read through and is disposed without Commit, so nothing
                // it touches is written back.
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    DataLinksManager p3dDlm = PipingDataLinksMng;

                    ConnectionManager cm = new ConnectionManager();

                    var baseObjectPlantId = p3dDlm.ObjectIdToPlantObjectId(baseObjectId) ?? PlantObjectId.Null;

                    ConnectionCollection connections = cm.GetConnections(baseObjectId);

                    // The capacity hint falls back to 0 when GetConnections returns null.
                    partConnectionInfo = new PartConnectionInfo(baseObjectId, baseObjectPlantId, connections?.Count ?? 0);
                    int connectionNO = 1;

                    foreach (Connection connection in connections)
                    {
                        if (connection.Pair2.ObjectId.IsValid && !connection.Pair2.ObjectId.IsErased)
                        {
                            // The base object id is passed twice: once as the connection to skip
                            // when walking the neighbour, and once as the part whose connector
                            // relationships are read afterwards.
                            GetConnectedParts3d(cm, p3dDlm, tr, connection.Pair2.ObjectId, baseObjectId, connectionNO, partConnectionInfo);
                        }
                        connectionNO++;
                    }
                }
                return partConnectionInfo;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Visits one neighbour of the base part. Every connection of the neighbour except the one
        /// leading back to the base is recorded under the base's connection number. The connector
        /// relationships of the base part are then added.
        /// </summary>
        private void GetConnectedParts3d(ConnectionManager cm, DataLinksManager p3dDlm, Transaction tr,
            ObjectId objId, ObjectId skipConnectionWithObjId, int connectionNo, PartConnectionInfo partConnectionInfo)
        {
            try
            {
                FenroNor.ElriTor.PlantObjectId partPlantObjectId = p3dDlm.ObjectIdToPlantObjectId(objId) ?? PlantObjectId.Null;

                ConnectionCollection connections = cm.GetConnections(objId);
                foreach (Connection connection in connections)
                {
                    // Skipping the connection back to the base keeps the base from being recorded
                    // as a part connected to itself.
                    if (connection.Pair2.ObjectId == skipConnectionWithObjId)
                    {
                        continue;
                    }
                    GetConnectedParts3d_Connection(p3dDlm, connection, connectionNo, partConnectionInfo);
                }
                GetConnectedParts3d_ConnectorsInfo(p3dDlm, skipConnectionWithObjId, partConnectionInfo);
            }
            catch (Exception ex)
            {
                Log.Error("...5..." + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Reads P3dPartConnection relationships in which the given part is Part1 and Part2 is the
        /// linked object. The Port1 value is parsed into a number that serves as both port and
        /// connection number. A part entry with no info is added first, and a connector entry with
        /// port data follows only when Part2 is a P3dConnector.
        /// </summary>
        private void GetConnectedParts3d_ConnectorsInfo(DataLinksManager p3dDlm, ObjectId reducerObjectId, PartConnectionInfo partConnectionInfo)
        {
            try
            {
                if (p3dDlm != null && partConnectionInfo != null && reducerObjectId.IsValid)
                {
                    FenroNor.ElriTor.PlantObjectId reducerPlantObjectId = p3dDlm.ObjectIdToPlantObjectId(reducerObjectId) ?? PlantObjectId.Null;
                    if (reducerPlantObjectId.IsValid)
                    {
                        // The row id is cast to int because the relationship and row lookups take
                        // int keys.
                        int reducerPlantObjectRowId = (int)reducerPlantObjectId.RowId;

                        PnPRelationshipType partConnectionRelationshipType = p3dDlm.GetPnPDatabase().RelationshipTypes["P3dPartConnection"];
                        List<PnPRelationship> relationships = partConnectionRelationshipType.GetRelationships(new KeyValuePair<string, int>("Part1", reducerPlantObjectRowId)).ToList();
                        // Relationships without a Port1 property or value are skipped silently,
                        // because the port number cannot be derived without it.
                        if (relationships != null && relationships.Count > 0)
                        {
                            foreach (PnPRelationship relationship in relationships)
                            {
                                int connectorRowId = (int)relationship["Part2"];
                                FenroNor.ElriTor.PlantObjectId connectorPlantObjectId = p3dDlm.RowIdToPlantObjectId(connectorRowId);

                                PnPRelationshipProperties relProperties = partConnectionRelationshipType.Properties;

                                if ((relProperties != null) && relProperties.Contains("Port1"))
                                {
                                    PnPRelationshipPropertyValues portValues = relationship.PropertyValues;
                                    if ((portValues != null) && !portValues.IsNull("Port1"))
                                    {
                                        string portNameValue = (string)portValues["Port1"];
                                        // A port name that yields no number gives -1, so the
                                        // entries are stored under port -1 and connection -1.
                                        // GetConnectedParts3d_Connection_DataRow then treats -1
                                        // like connection 1 and returns the base part's own row.
                                        int portNumber = GetPortNumber(portNameValue);
                                        try
                                        {
                                            partConnectionInfo.AddConnectionPart(portNumber, portNumber, null);
                                            bool isConnector = p3dDlm.IsObjectOfType(connectorPlantObjectId, "P3dConnector");
                                            PortConnectionInfo connectorInfo =
                                                new PortConnectionInfo(p3dDlm.PlantObjectIdToObjectId(connectorPlantObjectId), connectorPlantObjectId);
                                            if (isConnector)
                                            {
                                                partConnectionInfo.AddConnectionConnector(portNumber, portNumber, connectorInfo);
                                                PnPRow dataRow = GetConnectedParts3d_Connection_DataRow(p3dDlm, portNumber, portNumber, partConnectionInfo, connectorInfo);
                                                connectorInfo.SetPortData(dataRow);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error("ConnectorData, " + ex.Message, ex);
                                            throw;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Records both ends of one neighbour connection under the base's connection number. Only
        /// the Pair1 end first gets an entry with no info. For each end, a P3dConnector is stored
        /// as a connector with port data, and any other object is stored as a part through
        /// GetConnectedParts3d_Connection_SizeEndType.
        /// </summary>
        private void GetConnectedParts3d_Connection(DataLinksManager dlm, Connection connection, int mainConnectionNo, PartConnectionInfo partConnectionInfo)
        {
            try
            {
                // Port names that don't parse give -1, which becomes the port key for that end.
                int port1PortNo = GetPortNumber(connection.Port1.Name);
                partConnectionInfo.AddConnectionPart(port1PortNo, mainConnectionNo, null);
                bool isConnector = dlm.IsObjectOfType(connection.Pair1.ObjectId, "P3dConnector");
                PortConnectionInfo port1 = new PortConnectionInfo(connection.Pair1.ObjectId, dlm.ObjectIdToPlantObjectId(connection.Pair1.ObjectId) ?? PlantObjectId.Null);
                if (isConnector)
                {
                    partConnectionInfo.AddConnectionConnector(port1PortNo, mainConnectionNo, port1);
                    PnPRow dataRow = GetConnectedParts3d_Connection_DataRow(dlm, port1PortNo, mainConnectionNo, partConnectionInfo, port1);
                    port1.SetPortData(dataRow);
                }
                else
                {
                    GetConnectedParts3d_Connection_SizeEndType(dlm, port1PortNo, mainConnectionNo, partConnectionInfo, port1);
                }

                int port2PortNo = GetPortNumber(connection.Port2.Name);
                bool isConnector2 = dlm.IsObjectOfType(connection.Pair2.ObjectId, "P3dConnector");
                PortConnectionInfo port2 = new PortConnectionInfo(connection.Pair2.ObjectId, dlm.ObjectIdToPlantObjectId(connection.Pair2.ObjectId) ?? PlantObjectId.Null);
                if (isConnector2)
                {
                    partConnectionInfo.AddConnectionConnector(port2PortNo, mainConnectionNo, port2);
                    PnPRow dataRow = GetConnectedParts3d_Connection_DataRow(dlm, port2PortNo, mainConnectionNo, partConnectionInfo, port2);
                    port2.SetPortData(dataRow);
                }
                else
                {
                    GetConnectedParts3d_Connection_SizeEndType(dlm, port2PortNo, mainConnectionNo, partConnectionInfo, port2);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Picks the row that supplies port data. Connection number 1 or lower (including -1) uses
        /// the base part's own row. Higher numbers use the base part's port row whose name matches
        /// that number. Example: mainConnectionNo 3 looks for a PartPort port named with 3.
        /// </summary>
        private PnPRow GetConnectedParts3d_Connection_DataRow(DataLinksManager dlm, int portNo, int mainConnectionNo, PartConnectionInfo partConnectionInfo, PortConnectionInfo portConnectionInfo)
        {
            PnPRow dataRow = null;
            try
            {
                PnPDatabase pipingPnpDatabase = dlm.GetPnPDatabase();

                FenroNor.ElriTor.PlantObjectId base3dPlantObjectId = partConnectionInfo.Base3dPlantObjectId;

                if (mainConnectionNo > 1)
                {
                    dataRow = GetConnectedParts3d_Connection_DataRowFromPartPart(pipingPnpDatabase, mainConnectionNo, base3dPlantObjectId);
                }
                else
                {
                    dataRow = pipingPnpDatabase.GetRow((int)base3dPlantObjectId.RowId);
                }

                return dataRow;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Scans every PartPort relationship of the base part and keeps the last one that is not
        /// excluded. A port is excluded only when its Name parses to a number other than
        /// mainConnectionNo. Unnamed ports, ports named with no number (parsed as -1, which falls
        /// back to mainConnectionNo), and a relationship type with no Name property all count as
        /// matches. Returns null when no relationship qualifies.
        /// </summary>
        private PnPRow GetConnectedParts3d_Connection_DataRowFromPartPart(PnPDatabase pipingPnpDatabase, int mainConnectionNo, FenroNor.ElriTor.PlantObjectId base3dPlantObjectId)
        {
            PnPRow dataRow = null;
            try
            {
                if ((pipingPnpDatabase != null) && mainConnectionNo > 1 && base3dPlantObjectId.IsValid)
                {
                    PnPRelationshipType pnpRelationshipType = pipingPnpDatabase.RelationshipTypes["PartPort"];
                    PnPRelationshipProperties properties = pnpRelationshipType.Properties;

                    PnPRelationship[] relationships = pnpRelationshipType.GetRelationships(new KeyValuePair<string, int>("Part", (int)base3dPlantObjectId.RowId));

                    if (relationships?.Length > 0)
                    {
                        foreach (PnPRelationship relationship in relationships)
                        {
                            int portRowId = (int)relationship["Port"];
                            if ((properties != null) && properties.Contains("Name"))
                            {
                                PnPRelationshipPropertyValues portValues = relationship.PropertyValues;
                                if (!portValues.IsNull("Name"))
                                {
                                    string portNameValue = portValues["Name"].ToString();
                                    int portNumber = GetPortNumber(portNameValue);
                                    // Example: Name parses to 2 and mainConnectionNo is 2, so the
                                    // port is kept. A parse result of -1 is replaced by
                                    // mainConnectionNo, so an unparsable name always passes the
                                    // check.
                                    int connectionNo = portNumber != -1 ? portNumber : mainConnectionNo;
                                    if (connectionNo != mainConnectionNo)
                                    {
                                        continue;
                                    }
                                }
                            }
                            dataRow = pipingPnpDatabase.GetRow(portRowId);
                        }
                    }
                }
                return dataRow;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the port data before adding the entry, so the PartConnectionInfo receives a port
        /// that already has its row.
        /// </summary>
        private void GetConnectedParts3d_Connection_SizeEndType(DataLinksManager dlm, int portNo, int mainConnectionNo,
            PartConnectionInfo partConnectionInfo, PortConnectionInfo portConnectionInfo)
        {
            try
            {
                PnPRow dataRow = GetConnectedParts3d_Connection_DataRow(dlm, portNo, mainConnectionNo, partConnectionInfo, portConnectionInfo);
                portConnectionInfo.SetPortData(dataRow);
                partConnectionInfo.AddConnectionPart(portNo, mainConnectionNo, portConnectionInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Extracts the numeric group _portSplitterNumber from the name with the _getPortNumber
        /// pattern. Returns -1 when the pattern doesn't match or the group is blank. A null name
        /// makes Regex.IsMatch throw, and captured text that is not a valid Int32 makes
        /// Convert.ToInt32 throw; the callers log these and rethrow.
        /// </summary>
        private int GetPortNumber(string portNameValue)
        {
            int result = -1;
            string numberAsString = null;

            if (_getPortNumber.IsMatch(portNameValue))
            {
                numberAsString = _getPortNumber.Match(portNameValue).Groups[_portSplitterNumber].Value;
                if (!string.IsNullOrWhiteSpace(numberAsString))
                {
                    result = Convert.ToInt32(numberAsString);
                }
            }

            return result;
        }
        #endregion

        #region HandleBranchSymbol

        /// <summary>
        /// Evaluated on every access, so it follows whichever document is active at that moment
        /// rather than a captured one.
        /// </summary>
        public DocApp.Document CurrentDocument => DBApp.DocumentManager.MdiActiveDocument;

        internal Database ProjSymbolStyleDb => Manager.Instance.CurrentProjectManager.PidProjectPartManager.SymbolAndStyleDwg;

        /// <summary>
        /// Returns the queued pair for mainLine and branchLine. When isNew is true and the pair is
        /// not queued yet, it creates and registers it. Otherwise it returns null for an unknown
        /// pair. Each call, lookups included, resets the static FailedBranchSymbolInserts list to
        /// null.
        /// </summary>
        private BranchSymbolLines GetBranchSymbolLinesClass(int mainLine, int branchLine, bool isNew = false)
        {
            FailedBranchSymbolInserts = null;
            if (_linesToUpdateBranchSymbolDefinitions == null)
                _linesToUpdateBranchSymbolDefinitions = new Dictionary<string, BranchSymbolLines>();
            var key = BranchSymbolLines.GetKey(mainLine, branchLine);
            // The non-short-circuit & gives the same result as && here, because both operands are
            // plain booleans with no side effects.
            if (!_linesToUpdateBranchSymbolDefinitions.ContainsKey(key) & isNew)
            {
                var branchSymbolLines = new BranchSymbolLines
                {
                    MainLine = mainLine,
                    BranchLine = branchLine,
                };
                _linesToUpdateBranchSymbolDefinitions[key] = branchSymbolLines;
                return branchSymbolLines;
            }
            if (_linesToUpdateBranchSymbolDefinitions.ContainsKey(key))
            {
                return _linesToUpdateBranchSymbolDefinitions[key];
            }
            return null;
        }

        /// <summary>
        /// Static, so the list is shared by every instance and is cleared by any instance's
        /// GetBranchSymbolLinesClass call.
        /// </summary>
        public static List<BranchSymbolPlacer> FailedBranchSymbolInserts
        {
            get { return _failedBranchSymbolInserts; }
            set { _failedBranchSymbolInserts = value; }
        }

        /// <summary>
        /// Returns the graphical style names of the class. When StyleUtil returns an empty
        /// collection, it falls back to the graphical style names of the derived classes, sorted. A
        /// null result from StyleUtil is returned unchanged, and the fallback list may contain
        /// blank names, which is why callers check the first entry for whitespace.
        /// </summary>
        internal StringCollection GetStyleNames(string className)
        {
            StringCollection classList = new StringCollection() { className };
            StringCollection styleNames;
            StyleUtil.GetStylesForClassName(out styleNames, classList, Autodesk.ProcessPower.Styles.StyleType.GraphicalStyle, false);
            if (styleNames != null && styleNames.Count < 1)
            {
                var classDefinition = Manager.Instance.CurrentProjectManager.PidProjectPartManager.Database.GetClassDefinition(className);
                if (classDefinition != null)
                {
                    var derivedClasses = classDefinition.GetDerivedClasses();
                    if (derivedClasses != null)
                    {
                        List<string> derivedStyles = new List<string>();
                        try
                        {
                            foreach (var derivedClass in derivedClasses)
                            {
                                derivedStyles.Add(derivedClass.GraphicalStyleName);
                            }
                        }
                        catch (InvalidOperationException) { }

                        catch (Exception ex)
                        {
                            GenericDialog.ShowError(913, PlantToolsResources.ErrorText,
                                "[HandleBranchSymbolWorker]\n[branchCollectionList]\n[rules]\n[derivedClasses]\n" + ex.Message, ex);
                            Log.Error("[HandleBranchSymbolWorker]\n[branchCollectionList]\n[rules]\n[derivedClasses]\n"
                                + ex.Message, ex);
                        }
                        derivedStyles.Sort();
                        styleNames = new StringCollection();
                        styleNames.AddRange(derivedStyles.ToArray());
                    }
                }
            }
            return styleNames;
        }

        /// <summary>
        /// Derives point and vector tolerance from the symbols of the branch rules. Each valid
        /// connection point at a positive distance from the symbol base updates the rule's
        /// MinAxisLength and MaxAxisLength, where 0 means unset. The tolerance becomes the smallest
        /// half distance, capped at the starting 0.1. Example: distances 0.5 and 0.12 give axis
        /// lengths 0.12 to 0.5 and a tolerance of min(0.1, 0.25, 0.06) = 0.06.
        /// </summary>
        internal Tolerance CalculateBranchSymbolTolerance(List<BranchClass> rules)
        {
            double eqTol = 0.1;
            if (rules != null)
            {
                foreach (BranchClass branchClass in rules)
                {
                    // Only the first style name of each rule's class is measured.
                    var styleNames = GetStyleNames(branchClass.ClassName);
                    if (styleNames != null && styleNames.Count > 0)
                    {
                        var firstStyle = styleNames[0];
                        if (!string.IsNullOrWhiteSpace(firstStyle))
                        {
                            AcPlant.SymbolInfo symInfo = new AcPlant.SymbolInfo();
                            if (ProjectUtils.GetSymbolInfo(CurrentDocument, firstStyle, ref symInfo))
                            {
                                foreach (int connectionPointNO in symInfo.ConnectionPointNumbers)
                                {
                                    if (symInfo.IsValidPoint2d(connectionPointNO))
                                    {
                                        double distance = symInfo.GetDistanceToBase(connectionPointNO);
                                        if (distance > 0.0)
                                        {
                                            // These assignments change the BranchClass objects
                                            // held in the configuration list, so the axis lengths
                                            // persist for later use, including the zoom length in
                                            // HandleBranchSymbolWorker.
                                            branchClass.MinAxisLength = branchClass.MinAxisLength == 0.0 ? distance : Math.Min(branchClass.MinAxisLength, distance);
                                            branchClass.MaxAxisLength = branchClass.MaxAxisLength == 0.0 ? distance : Math.Max(branchClass.MaxAxisLength, distance);
                                            double halfDistance = distance * 0.5;
                                            eqTol = eqTol == 0.0 ? halfDistance : Math.Min(eqTol, halfDistance);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return new Tolerance(eqTol, eqTol);
        }

        /// <summary>
        /// Processes every queued main/branch pair in one pass. Positions already handled are
        /// shared through pointsDone, so no two placers are queued at the same point. Afterwards
        /// the whole queue is discarded and the next queued symbol is processed.
        /// </summary>
        private void HandleBranchSymbol()
        {
            Log.Debug("[HandleBranchSymbol]");
            try
            {
                List<Point3d> pointsDone = new List<Point3d>();
                // Returning here leaves any queued pairs in place for a later call.
                if (_linesToUpdateBranchSymbolDefinitions == null || _linesToUpdateBranchSymbolDefinitions.Count == 0)
                    return;

                // Returning while IsBusyNotBranch is set keeps the queue untouched so the branch
                // work can run after the other changes finish.
                if (IsBusyNotBranch)     // NOTE: Step back for other changes
                    return;

                List<BranchClass> rules = _specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses;

                if (rules == null || rules.Count < 1)
                {
                    // With no rules, the queue is left unchanged and the flag records that no
                    // branch symbol definitions exist.
                    _hasBranchSymbolDefinitions = false;
                    return;
                }

                try
                {
                    foreach (var item in _linesToUpdateBranchSymbolDefinitions)
                    {
                        string linesToUpdateBranchSymbolKey = item.Key;
                        BranchSymbolLines linesToUpdateBranchSymbol = item.Value;
                        // Only pairs with at least one direction flag set are processed.
                        if (!linesToUpdateBranchSymbol.IsDirectionFrom && !linesToUpdateBranchSymbol.IsDirectionTo)
                            continue;

                        ObjectId idMainLine = ObjectId.Null;
                        ObjectId idBranchLine = ObjectId.Null;

                        PpObjectIdArray mainLineObjArr = null;
                        try
                        {
                            // A failed lookup is swallowed and leaves the array null, so the pair
                            // is skipped instead of aborting the whole pass.
                            mainLineObjArr = PidDataLinksMng.FindAcPpObjectIds(linesToUpdateBranchSymbol.MainLine);
                        }
                        catch (Exception) { }

                        if (mainLineObjArr == null || mainLineObjArr.Count < 0)
                            continue;

                        PpObjectIdArray branchLineObjArr = null;
                        try
                        {
                            branchLineObjArr = PidDataLinksMng.FindAcPpObjectIds(linesToUpdateBranchSymbol.BranchLine);
                        }
                        catch (Exception) { }

                        if (branchLineObjArr == null || branchLineObjArr.Count <= 0)
                            continue;

                        HandleBranchSymbolWorker(linesToUpdateBranchSymbolKey, linesToUpdateBranchSymbol, rules, mainLineObjArr, branchLineObjArr, pointsDone);

                        linesToUpdateBranchSymbol = null;
                    }

                    // Cleared after the loop, so pairs skipped above are discarded together with
                    // the processed ones.
                    _linesToUpdateBranchSymbolDefinitions = null;
                    ProcessNextBranchSymbol();
                }
                catch (System.Exception ex)
                {
                    Log.Error("[HandleBranchSymbol] - caught branch symbol ex", ex);
                    GenericDialog.ShowError(912, PlantToolsResources.ErrorText,
                        "[HandleBranchSymbol] - " + ex.Message, ex);

                    // On an error the queue is not cleared and ProcessNextBranchSymbol is not
                    // called; CleanUpAttributeFlow runs instead.
                    CleanUpAttributeFlow();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleBranchSymbol] - caught ex", ex);
            }
        }

        /// <summary>
        /// Queues BranchSymbolPlacer entries for the branch line's end points that lie on the main
        /// line and satisfy a rule. It runs only when the first main-line object belongs to the
        /// active document's drawing. The document is locked and a transaction is committed around
        /// the work, even when nothing is queued.
        /// </summary>
        internal void HandleBranchSymbolWorker(string linesToUpdateBranchSymbolKey, BranchSymbolLines linesToUpdateBranchSymbol,
            List<BranchClass> rules, PpObjectIdArray mainLineObjArr, PpObjectIdArray branchLineObjArr, List<Point3d> pointsDone)
        {
            // 0.1 is the starting tolerance and works as a "not yet calculated" marker. If no
            // connection point is closer than 0.2 to its base, the result is 0.1 again and the
            // calculation repeats on the next call.
            if (_branchSymbolTolerance.EqualPoint == 0.1)
            {
                _branchSymbolTolerance = CalculateBranchSymbolTolerance(rules);
            }

            if (mainLineObjArr != null && mainLineObjArr.Count > 0)
            {
                // Only the first entry is checked. If its drawing is not the active document's
                // file the method returns, and otherwise the loop breaks at once.
                foreach (PpObjectId mainLinePpObject in mainLineObjArr)
                {
                    Database mainLineDrawing = PidDataLinksMng.GetDrawing(mainLinePpObject);
                    if (mainLineDrawing != null && CurrentDocument.Name.Equals(mainLineDrawing.OriginalFileName))
                    {
                        break;
                    }
                    return;
                }
            }


            using (DocApp.DocumentLock dl = CurrentDocument.LockDocument())
            {
                using (Transaction tr = CurrentDocument.Database.TransactionManager.StartTransaction())
                {
                    LineSegment cachedListLineSegment = GetLineSegment(mainLineObjArr, tr);
                    if (cachedListLineSegment != null)
                    {
                        LineSegment cachedBranchLineSegment = GetLineSegment(branchLineObjArr, tr);
                        if (cachedBranchLineSegment != null)
                        {
                            Point3dCollection intersectionPoints;
                            // Branch end points are examined only when the two segments actually
                            // intersect.
                            if (cachedListLineSegment.GetCurveIntersectionPoints(cachedBranchLineSegment, out intersectionPoints))
                            {
                                LineObjectCollection branchCollectionList = cachedBranchLineSegment.GetLineObjectCollection(null);
                                // isLast stays true until a non-candidate object has been seen or
                                // a valid candidate has been processed. So it can be true only for
                                // end-line objects reached before either event.
                                bool isLast = true;
                                try
                                {
                                    foreach (LineObject lineObject in branchCollectionList)
                                    {
                                        EndlineObject lastObject = lineObject as EndlineObject;
                                        // Only EndlineObject instances at positions not yet
                                        // handled in this pass are candidates.
                                        if (pointsDone.Contains(lineObject.Position) || lastObject == null)
                                        {
                                            isLast = false;
                                            continue;
                                        }
                                        if (IsValidBranchForBranchSymbol(cachedListLineSegment, cachedBranchLineSegment, lineObject.Position, _branchSymbolTolerance))
                                        {
                                            try
                                            {
                                                // Rules are tried in configured order. The first one
                                                // whose condition holds and yields non-blank
                                                // scenario text decides the outcome. If that rule's
                                                // class has no usable style, the loop stops without
                                                // trying later rules.
                                                foreach (BranchClass branchClass in rules)
                                                {
                                                    string senarioText;
                                                    if (!IsBranchRuleConditionFulfilled(branchClass, linesToUpdateBranchSymbol, isLast, out senarioText))
                                                        continue;

                                                    if (string.IsNullOrWhiteSpace(senarioText))
                                                        continue;

                                                    var styleNames = GetStyleNames(branchClass.ClassName);
                                                    if (styleNames == null || styleNames.Count <= 0)
                                                        break;

                                                    string oName = styleNames[0];
                                                    if (string.IsNullOrWhiteSpace(oName))
                                                        break;

                                                    if (_branchSymbolPlacerList == null)
                                                        _branchSymbolPlacerList = new List<BranchSymbolPlacer>();

                                                    // The stored MainLineId is the branch line's
                                                    // end-line object id. The zoom length is four times
                                                    // the rule's largest axis length, for example 2.5
                                                    // gives 10.
                                                    _branchSymbolPlacerList.Add(new BranchSymbolPlacer
                                                    {
                                                        CurrentDocument = CurrentDocument,
                                                        PidDataLinksMng = PidDataLinksMng,
                                                        ClassName = branchClass.ClassName,
                                                        AssignCatalogData = branchClass.AssignCatalogData,
                                                        PrimaryStyleName = oName,
                                                        Position = lineObject.Position,
                                                        MainLineId = lineObject.ObjectId,
                                                        ZoomLength = branchClass.MaxAxisLength * 4
                                                    });
                                                    // Recording the position stops other queued pairs in
                                                    // this pass from placing a second symbol at the same
                                                    // point.
                                                    pointsDone.Add(lineObject.Position);
                                                    break;
                                                }
                                            }
                                            catch (InvalidOperationException) { }

                                            catch (Exception ex)
                                            {
                                                GenericDialog.ShowError(914, PlantToolsResources.ErrorText,
                                                    "[HandleBranchSymbolWorker]\n[branchCollectionList]\n[rules]\n" + ex.Message, ex);
                                                Log.Error("[HandleBranchSymbolWorker]\n[branchCollectionList]\n[rules]\n" + ex.Message, ex);
                                            }
                                            isLast = false;
                                        }
                                    }
                                }
                                catch (InvalidOperationException) { }

                                catch (Exception ex)
                                {
                                    GenericDialog.ShowError(915, PlantToolsResources.ErrorText,
                                        "[HandleBranchSymbolWorker]\n[branchCollectionList]\n" + ex.Message, ex);
                                    Log.Error("[HandleBranchSymbolWorker]\n[branchCollectionList]\n" + ex.Message, ex);
                                }
                            }
                        }
                    }
                    // Committed on every path that reaches this point, whether or not any placer
                    // was queued.
                    tr.Commit();
                }
            }
        }
        #endregion
    }
}
