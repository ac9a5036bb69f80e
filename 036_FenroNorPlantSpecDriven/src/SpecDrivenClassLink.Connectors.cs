/*
 * Copies mapped property values from a PID object to a placed P3D part, checks connector sub parts
 * in the 3D model against the NPOs owned by a PID object and its flanges, finds the 2D lines at
 * the ports of a reducer, applies line property values queued after segment breaker deletion, and
 * detaches event handlers and clears cached state. Connector work starts from two shared
 * collectors. One gathers NPOs that have a catalog class name; the other reads each connector's
 * sub parts and the engineering items it connects. CheckReplaceConnectors pairs these by size GUID
 * and class to choose connectors to rebuild with P3dConnectorReplacer, while
 * MatchNposWithConnectorSubParts passes them through matching, link checking and property update
 * steps. The reducer line lookup has three overloads, each converting its inputs and delegating to
 * the next, and HandleSegmentBreakers and CleanUp share queued line and modified object
 * collections with the rest of the class.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using System;
using System.Collections.Generic;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using FenroNor.PlantProjectConfig.Exceptions;
using Autodesk.ProcessPower.P3dConnectionManager;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink, IBaseLink, IDisposable
    {
        /// <summary>
        /// For every configured class map whose PID class matches the object, copies the string
        /// value of each enabled property pair onto the P3D row. Failures are handled at two
        /// levels: a failing pair shows dialog 947 and the loop moves on to the next pair, while a
        /// failure outside a pair (config access, class check) shows dialog 948 and ends the whole
        /// transfer.
        /// </summary>
        void TransferPropertiesFromPIDToP3D(PlantObjectId pidPlObjId, int p3dRowId)
        {
            try
            {
                // A null or empty map means there is nothing to transfer, so the method does
                // nothing.
                if (_specDrivenLinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap != null && _specDrivenLinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Count > 0)
                {
                    foreach (ClassPropertiesMap classPropMap in _specDrivenLinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap)
                    {
                        // Maps with no pairs are skipped, as are maps whose PID class does not
                        // match this object.
                        if (classPropMap.MappedProperties != null && classPropMap.MappedProperties.Count != 0 && PidProjectPartMng.IsObjectOfType(pidPlObjId, classPropMap.PIDClass))
                        {
                            foreach (PropertyPair propPair in classPropMap.MappedProperties)
                            {
                                if (propPair.MapProperty)
                                {
                                    try
                                    {
                                        // Throwing here lands in the per-pair catch below, so an
                                        // empty name is reported with dialog 947 like any failed
                                        // write, and the remaining pairs are still processed.
                                        if (string.IsNullOrWhiteSpace(propPair.PIDProperty))
                                        {
                                            throw new PSDException("Empty PIDProperty in PID to P3D property mappings.", false);
                                        }

                                        if (string.IsNullOrWhiteSpace(propPair.P3DProperty))
                                        {
                                            throw new PSDException("Empty P3DProperty in PID to P3D property mappings.", false);
                                        }

                                        // Both sides are checked before the value is copied, so
                                        // when both properties are missing each side gets its own
                                        // warning.
                                        bool propertyFound = true;
                                        if (!PidProjectPartMng.HasProperty(pidPlObjId, propPair.PIDProperty))
                                        {
                                            string pidObjectClassname = PidProjectPartMng.GetObjectClassname(pidPlObjId);
                                            // Example: for a PID object of class "X" that lacks
                                            // "Tag", the key is "PID|X|Tag". Once that key is in
                                            // the set, later objects of the same class that also
                                            // lack "Tag" log nothing more. The set is held by
                                            // ConfigsManager, so this suppression lasts beyond
                                            // this call.
                                            string missingPropertyKey1 = $"PID|{pidObjectClassname}|{propPair.PIDProperty}";
                                            if (!ConfigsManager.MissingColumnsCheck.Contains(missingPropertyKey1))
                                            {
                                                Log.Warn($"Property '{propPair.PIDProperty}' does not exist for PID object '{pidPlObjId.RowId}' inside class '{pidObjectClassname}'.");

                                                ConfigsManager.MissingColumnsCheck.Add(missingPropertyKey1);
                                            }

                                            propertyFound = false;
                                        }

                                        if (!PipingDataLinksMng.HasProperty(p3dRowId, propPair.P3DProperty))
                                        {
                                            string p3dObjectClassname = PipingDataLinksMng.GetObjectClassname(p3dRowId);
                                            string missingPropertyKey2 = $"P3D|{p3dObjectClassname}|{propPair.P3DProperty}";
                                            if (!ConfigsManager.MissingColumnsCheck.Contains(missingPropertyKey2))
                                            {
                                                Log.Warn($"Property '{propPair.P3DProperty}' does not exist for placed P3D object '{p3dRowId}' inside class '{p3dObjectClassname}'.");

                                                ConfigsManager.MissingColumnsCheck.Add(missingPropertyKey2);
                                            }

                                            propertyFound = false;
                                        }

                                        if (propertyFound)
                                        {
                                            // The value is read as a string and written through
                                            // the data links extension. Any exception from either
                                            // call is caught below and reported with dialog 947.
                                            string propertyValue = PidProjectPartMng.GetObjectPropertyAsString(pidPlObjId, propPair.PIDProperty);
                                            DataLinksManagerExtension.SetObjectProperty(PipingDataLinksMng, p3dRowId, propPair.P3DProperty, propertyValue);
                                        }
                                    }
                                    catch (Exception exp)
                                    {
                                        // A failed pair is shown to the user and logged, but it
                                        // does not stop the loops around it.
                                        const int errorCode = 947;
                                        string errorTitle = PlantToolsResources.ErrorText;
                                        string errorMessage = $"Failed to set property '{propPair.P3DProperty}' for placed P3D object with PnPID={p3dRowId}. Error details: {exp.Message}";
                                        GenericDialog.ShowError(errorCode, errorTitle, errorMessage);

                                        Log.Error($"Failed to set property '{propPair.P3DProperty}' for placed P3D object with PnPID={p3dRowId}. Error details: {exp.Message}", exp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Reached only for failures outside the per-pair try. The remaining maps are not
                // processed.
                Log.Error(exp.Message, exp);
                const int errorCode = 948;
                string errorTitle = PlantToolsResources.ErrorText;
                string errorMessage = $"[TransferPropertiesFromPIDToP3D] - {exp.Message}";
                GenericDialog.ShowError(errorCode, errorTitle, errorMessage, exp);
            }
        }

        /// <summary>
        /// Decides which connectors to rebuild. A first pass removes from the NPO list each NPO
        /// whose size record ID equals a sub part's part GUID, ignoring case, so those sub parts
        /// are kept. A second pass pairs each remaining sub part with the first leftover NPO of the
        /// same class and a different size record ID, and marks that sub part's connector for
        /// replacement. Each marked connector is then replaced, and the new ID takes the old one's
        /// place in connectors.
        /// </summary>
        void CheckReplaceConnectors(Document doc, Transaction tr, PlantObjectId pidMainPlObjId, List<PlantObjectId> pidFlanges, List<ObjectId> connectors, int plgRowId)
        {
            Autodesk.ProcessPower.DataLinks.DataLinksManager p3dDlm = PipingDataLinksMng;
            //Collect NPOs
            Dictionary<PlantObjectId, PlantObjectId> npoPidFlangeRelations;
            List<PlantObjectId> pnids = ConnectorSubParts_CollectPidNPos(pidMainPlObjId, pidFlanges, out npoPidFlangeRelations);
            // This copy is taken before the matching below removes entries from pnids, so every
            // replacer receives the full NPO set.
            List<PlantObjectId> pnidNpos = new List<PlantObjectId>();
            pnidNpos.AddRange(pnids);
             
            //Get Connector sub part infos
            Dictionary<int, List<PlantObjectId>> subPartInfoConnectedParts;
            List<SubPartInfo> subPartInfos = ConnectorSubParts_CollectFasteners(tr, p3dDlm, connectors, out subPartInfoConnectedParts);
            
            List<SubPartInfo> notReplaced = new List<SubPartInfo>(); 
            // Only sub parts whose size GUID matched no NPO land in notReplaced; a match also
            // takes that NPO out of pnids so it cannot be paired again below.
            foreach (SubPartInfo subPartInfo in subPartInfos) 
            {
                SubPart subPart = subPartInfo.SubPart;
                bool sizeMatched = false;

                //Check if sub part size is NPO size
                foreach (PlantObjectId npo in pnids) 
                {
                    // Both GUIDs are upper-cased before comparing, so a difference only in letter
                    // case still counts as a size match.
                    string npoGuid = PidProjectPartMng.GetObjectPropertyAsString(npo, SizeRecordIdClassProperty);
                    if (npoGuid.ToUpper().Equals(subPart.PartSizeProperties.PartGuid.ToUpper()))
                    {
                        // Removing from pnids inside its own foreach is only allowed because the
                        // break follows at once; continuing the enumeration after Remove would
                        // throw InvalidOperationException.
                        pnids.Remove(npo);
                        sizeMatched = true;
                        break;
                    }
                }

                if (!sizeMatched) { notReplaced.Add(subPartInfo); }
            }

            List<ConnectorInfo> connectorInfos = new List<ConnectorInfo>(); 
            // Replacement needs both a sub part that matched no size and an NPO that no sub part
            // claimed.
            if (notReplaced.Count > 0 && pnids.Count > 0) 
            {
                foreach (SubPartInfo info in notReplaced)
                {
                    SubPart subPart = info.SubPart;
                    int subp3dRowid = info.SubPartRowId;

                    string subPartClass = PipingDataLinksMng.GetObjectClassname(subp3dRowid);

                    foreach (PlantObjectId dlRecordRowPid in pnids)
                    {
                        string npoPnidClassname = GetCatalogPartClassName(dlRecordRowPid);
                        // A candidate is an NPO of the same catalog class as the sub part but with
                        // a different size record ID, meaning the NPO calls for another size of
                        // the same kind of part.
                        if (subPartClass == npoPnidClassname && (PidProjectPartMng.GetObjectPropertyAsString(dlRecordRowPid, SizeRecordIdClassProperty) != subPart.PartSizeProperties.PartGuid))
                        {
                            // A connector can own several sub parts. This check keeps one
                            // ConnectorInfo per connector, so the connector is replaced once even
                            // when several of its sub parts mismatch. Each mismatch still uses up
                            // one NPO below.
                            bool alreadyAdded = false;
                            foreach (ConnectorInfo conn in connectorInfos)
                            {
                                if (conn.ConnectorObjId == info.ConnectorObjectId)
                                {
                                    alreadyAdded = true;
                                    break;
                                }
                            }

                            if (alreadyAdded == false)
                            {
                                ConnectorInfo connInfo = new ConnectorInfo()
                                {
                                    ConnectorObjId = info.ConnectorObjectId,
                                    SpecName = subPart.PartSizeProperties.Spec,
                                    Nd = subPart.PartSizeProperties.NominalDiameter
                                };

                                if (connInfo.Nd.Value == 0)
                                {
                                    connInfo.Nd.Value = subPart.PartSizeProperties.NominalDiameter.Value;
                                    connInfo.Nd.Units = subPart.PartSizeProperties.NominalDiameter.Units;
                                }

                                connectorInfos.Add(connInfo);
                            }

                            pnids.Remove(dlRecordRowPid);
                            break;
                        }
                    }
                }
            }

            //Replace P3D Connectors
            if (connectorInfos.Count > 0)
            {
                foreach (ConnectorInfo info in connectorInfos)
                {
                    // The replacer is given the spec and nominal diameter of the mismatched sub
                    // part, the full NPO list and the row ID passed in.
                    P3dConnectorReplacer connReplacer = new P3dConnectorReplacer(doc, _prjMng, this, info.ConnectorObjId, info.SpecName, info.Nd, pnidNpos, plgRowId);
                    ObjectId newP3dConnectorId = connReplacer.Replace();
                    // The swap happens only when a valid new ID is returned and the old ID is
                    // still listed. The new ID is appended at the end, so the order of connectors
                    // changes.
                    if (newP3dConnectorId.IsValid && connectors.Contains(info.ConnectorObjId))
                    {
                        connectors.Remove(info.ConnectorObjId);
                        connectors.Add(newP3dConnectorId);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two collectors as CheckReplaceConnectors, but leaves the connectors list
        /// unchanged. Candidate matches, keyed by int with lists of NPOs, are narrowed against each
        /// sub part's connected parts and the NPO-to-flange relations into one int per NPO. That
        /// result is passed to the step that creates links and updates properties.
        /// </summary>
        void MatchNposWithConnectorSubParts(Transaction tr, PlantObjectId pidMainPlObjId, List<PlantObjectId> pidFlanges, List<ObjectId> connectors)
        {
            Autodesk.ProcessPower.DataLinks.DataLinksManager p3dDlm = PipingDataLinksMng;
            //Collect Npo pids
            Dictionary<PlantObjectId, PlantObjectId> npoPidFlangeRelations;
            List<PlantObjectId> npoPids = ConnectorSubParts_CollectPidNPos(pidMainPlObjId, pidFlanges, out npoPidFlangeRelations);
            //Collect Connector SubPart Infos
            Dictionary<int, List<PlantObjectId>> subPartInfoConnectedParts;
            List<SubPartInfo> subPartInfos = ConnectorSubParts_CollectFasteners(tr, p3dDlm, connectors, out subPartInfoConnectedParts);
            //Match subparts with NPOs
            Dictionary<int, List<PlantObjectId>> links = MatchNposWithConnectorSubParts_MatchWithNPOs(npoPids, subPartInfos);
            Dictionary<PlantObjectId, int> checkedLinks = MatchNposWithConnectorSubParts_CheckPossibleLinks(links, subPartInfoConnectedParts, npoPidFlangeRelations);
            MatchNposWithConnectorSubParts_CreateLinkUpdateProperties(checkedLinks);
        }

        #region MatchNpos

        /// <summary>
        /// Gathers the NPOs owned by the main object and by each flange. Only flange NPOs are
        /// recorded in npoPidFlangeRelations, each mapped to its owning flange. Any NPO with a null
        /// or empty catalog class name is then dropped from both the list and the map.
        /// </summary>
        List<PlantObjectId> ConnectorSubParts_CollectPidNPos(PlantObjectId pidMainPlObjId, List<PlantObjectId> pidFlanges, out Dictionary<PlantObjectId, PlantObjectId> npoPidFlangeRelations)
        {
            npoPidFlangeRelations = new Dictionary<PlantObjectId, PlantObjectId>();

            List<PlantObjectId> npos = new List<PlantObjectId>();
            // Flange NPOs are appended to this same list returned by GetOwnedNPOs.
            npos = GetOwnedNPOs(pidMainPlObjId);

            //Add Pipeline flange NPOs
            foreach (PlantObjectId flangePlObjId in pidFlanges)
            {
                List<PlantObjectId> npoFlange = GetOwnedNPOs(flangePlObjId);
                if (npoFlange != null && npoFlange.Count > 0)
                {
                    foreach (PlantObjectId nPlObjId in npoFlange)
                    {
                        // The indexer overwrites, so an NPO returned for two flanges maps to the
                        // later flange, yet it is added to npos once for each flange.
                        npoPidFlangeRelations[nPlObjId] = flangePlObjId;
                        npos.Add(nPlObjId);
                    }
                }
            }

            //Check if class has missing catalog part number property, remove np plobjid if found missing
            bool repeat;
            // A list cannot change during its own foreach, so each removal breaks out and the scan
            // restarts from the beginning. The loop ends after a full pass removes nothing, so k
            // removals take k+1 passes.
            do
            {
                repeat = false;
                foreach (PlantObjectId np in npos)
                {
                    string npoPartNo = GetCatalogPartClassName(np);
                    if (string.IsNullOrEmpty(npoPartNo))
                    {
                        npos.Remove(np);
                        // Keeps the relation map in step with the returned list, so later link
                        // checks only see NPOs that survived.
                        if (npoPidFlangeRelations.ContainsKey(np)) { npoPidFlangeRelations.Remove(np); }
                        repeat = true;
                        break;
                    }
                }
            } while (repeat);

            return npos;
        }

        /// <summary>
        /// For each ID that opens as a Connector, collects the placed engineering items on either
        /// side of its connections, then builds one SubPartInfo per sub part. Every sub part of a
        /// connector shares the same connectedParts list instance, stored under the sub part's row
        /// ID.
        /// </summary>
        List<SubPartInfo> ConnectorSubParts_CollectFasteners(Transaction tr, Autodesk.ProcessPower.DataLinks.DataLinksManager p3dDlm, List<ObjectId> connectors, out Dictionary<int, List<PlantObjectId>> subPartInfoConnectedParts)
        {
            subPartInfoConnectedParts = new Dictionary<int, List<PlantObjectId>>();

            List<SubPartInfo> subPartInfos = new List<SubPartInfo>(); 
            foreach (ObjectId connId in connectors)
            {
                // The as cast yields null for any entity that is not a Connector, and those IDs
                // are skipped without notice.
                Connector newP3dConnector = tr.GetObject(connId, OpenMode.ForRead) as Connector;
                if (newP3dConnector != null)
                {
                    List<PlantObjectId> connectedParts = new List<PlantObjectId>();

                    //Collect connected components to Connector
                    ConnectionManager connMgr = new ConnectionManager();
                    PnP3dCollection p3dconnections = connMgr.GetConnections(newP3dConnector);
                    foreach (Connection connection in p3dconnections)
                    {
                        List<ObjectId> connPartObjIds = new List<ObjectId>();
                        connPartObjIds.Add(connection.ObjectId1);
                        connPartObjIds.Add(connection.ObjectId2);

                        //Get connected PIDs
                        foreach (ObjectId partObjId in connPartObjIds)
                        {
                            // Each connection has two object IDs. Invalid IDs and objects that are
                            // not EngineeringItems are ignored.
                            if (partObjId.IsValid)
                            {
                                if (p3dDlm.IsObjectOfType(partObjId, "EngineeringItems"))
                                { 
                                    int partRowId = p3dDlm.ObjectIdToRowId(partObjId);
                                    // Only non-negative row IDs are kept, so a failed row lookup
                                    // adds nothing.
                                    if (partRowId > -1)
                                    {
                                        PlantObjectId plObjId = GetNewP3dPlantObjectId(partRowId, PlantObjectType.Placed);
                                        connectedParts.Add(plObjId);
                                    }
                                }
                            }
                        }
                    }

                    //Collect sub part infos for replacement of connector sub parts
                    for (int i = 0; i < newP3dConnector.AllSubParts.Count; i++)
                    {
                        // Sub part indices are passed one-based, so the first sub part (i = 0) is
                        // looked up as 1.
                        PpObjectId conSubPartPlantObjId = p3dDlm.MakeAcPpObjectId(newP3dConnector.Id, i + 1);
                        int conSubPpRowId = p3dDlm.FindAcPpRowId(conSubPartPlantObjId);

                        SubPartInfo info = new SubPartInfo()
                        {
                            SubPart = newP3dConnector.AllSubParts[i],
                            SubPartRowId = conSubPpRowId,
                            ConnectorObjectId = newP3dConnector.Id
                        };

                        subPartInfos.Add(info);
                        // If two sub parts resolved to the same row ID, the later entry would
                        // overwrite the earlier one in this map, while subPartInfos keeps both.
                        subPartInfoConnectedParts[conSubPpRowId] = connectedParts;
                    }
                }
            }

            return subPartInfos;
        }

        /// <summary>
        /// Converts the PID and P3D row IDs into plant object IDs through their own data links
        /// managers, then uses the plant object overload.
        /// </summary>
        Dictionary<PlantObjectId, PlantObjectId> Get2dReducerConnectorLines(int objectRowIdPid, int objectRowIdP3d)
        {
            PlantObjectId pidReducerPobj = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId(PidProjectPartMng.DataLinksManager, objectRowIdPid);
            PlantObjectId p3dReducerPobj = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId(PipingProjectPartMng.DataLinksManager, objectRowIdP3d);
            return Get2dReducerConnectorLines(pidReducerPobj, p3dReducerPobj);
        }

        /// <summary>
        /// Looks up the reducer's inline pipeline group row, turns it into a plant object ID and
        /// reads the 3D reducer's connection info. It always passes isPort1Base as true, so the
        /// pipeline group becomes the base line.
        /// </summary>
        Dictionary<PlantObjectId, PlantObjectId> Get2dReducerConnectorLines(PlantObjectId objectRowIdPid, PlantObjectId objectRowIdP3d)
        {
            PlantObjectId pipelineGroupPlantObjectId = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId
                (PidProjectPartMng.DataLinksManager, PidProjectPartMng.GetInlineObjectPLS(objectRowIdPid));

            PartConnectionInfo plotP3DSegRedcPartConnectionInfo = GetConnectedParts3d(objectRowIdP3d);

            return Get2dReducerConnectorLines
                (PipingDataLinksMng.GetPnPDatabase(), objectRowIdPid
                 /*2D Seg Reducer*/ 
                 , pipelineGroupPlantObjectId /*2D pipeline plant object id*/
                 , plotP3DSegRedcPartConnectionInfo /*<2D&3D Link info - Connected 2d PipeLine linked to 3D reducer ports>*/
                 , true /*port 1 Base 2d port pipe line*/);
        }

        /// <summary>
        /// Returns a map from 3D connector to 2D line for the base port (port 1) and the branch
        /// port (port 2). The result is null when any input is missing or invalid, or when neither
        /// port has both a 3D connector and a 2D line.
        /// </summary>
        Dictionary<PlantObjectId, PlantObjectId> Get2dReducerConnectorLines(PnPDatabase p3dDatabase, PlantObjectId reducer2dPlantObjectId, PlantObjectId pipelineGroupPlantObjectId, PartConnectionInfo partConnectionInfo, bool isPort1Base)
        {
            Dictionary<PlantObjectId, PlantObjectId> res = null;

            if (p3dDatabase != null && partConnectionInfo != null && reducer2dPlantObjectId.IsValid && pipelineGroupPlantObjectId.IsValid)
            {
                PlantObjectId base3dConnectorPlantObjectId = PlantObjectId.Null;
                PlantObjectId base2dLinePlantObjectId = PlantObjectId.Null;
                PlantObjectId branch3dConnectorPlantObjectId = PlantObjectId.Null;
                PlantObjectId branch2dLinePlantObjectId = PlantObjectId.Null;

                //Get 3D Base connector from param. info
                if (partConnectionInfo.Base3dConnectionConnectorInfo.TryGetValue(1, out PortConnectionInfo port1ConnectorInfo))
                {
                    base3dConnectorPlantObjectId = port1ConnectorInfo.PartPlantObjectId;
                }

                //Get 3D Branch connector from param. info
                if (partConnectionInfo.Base3dConnectionConnectorInfo.TryGetValue(2, out PortConnectionInfo port2ConnectorInfo))
                {
                    branch3dConnectorPlantObjectId = port2ConnectorInfo.PartPlantObjectId;
                }

                // The pipeline group fills one side. The other side can only come from the
                // reducer's own start or end lines below.
                if (isPort1Base)
                {
                    base2dLinePlantObjectId = pipelineGroupPlantObjectId;
                }
                else
                {
                    branch2dLinePlantObjectId = pipelineGroupPlantObjectId;
                }

                //Get connected sub assets
                Dictionary<NominalDiameter, PlantObjectId> sizeAtLine = null;

                //Get Asset start/end lines
                List<int> assetStartLines = PidProjectPartMng.GetAssetStartLines(reducer2dPlantObjectId);
                // sizeAtLine is passed by ref because the helper creates the dictionary only when
                // it finds a parsable size.
                Get2dReducerConnectorLines_Size(assetStartLines, ref sizeAtLine);

                List<int> assetEndLines = PidProjectPartMng.GetAssetEndLines(reducer2dPlantObjectId);
                Get2dReducerConnectorLines_Size(assetEndLines, ref sizeAtLine);

                // When port 1 is the base, the missing branch line comes from the end lines;
                // otherwise the missing base line comes from the start lines.
                List<int> relevantConPlsRowids = null;
                if (isPort1Base) { relevantConPlsRowids = assetEndLines; }
                else { relevantConPlsRowids = assetStartLines; }

                // Only exactly one connected line is used. Zero or several leave that side null,
                // so the result can hold just one pair.
                if (relevantConPlsRowids != null && relevantConPlsRowids.Count == 1)
                {
                    PlantObjectId conLinePlObjId = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId(PidProjectPartMng.DataLinksManager, relevantConPlsRowids[0]);

                    // With isPort1Base true the base is already set and this fills the branch from
                    // the end lines; with false it fills the base from the start lines. The second
                    // assignment reads the first row of the same list chosen above, so it yields
                    // the same value.
                    if (base2dLinePlantObjectId.IsNull)
                    {
                        base2dLinePlantObjectId = conLinePlObjId;
                        base2dLinePlantObjectId = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId(PidProjectPartMng.DataLinksManager, assetStartLines[0]);
                    }
                    else if (branch2dLinePlantObjectId.IsNull)
                    {
                        branch2dLinePlantObjectId = conLinePlObjId;
                        branch2dLinePlantObjectId = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId(PidProjectPartMng.DataLinksManager, assetEndLines[0]);
                    }
                }

                // Example: a valid port 1 connector and a valid pipeline group, with no port 2
                // connector, give a dictionary with one entry.
                if ((base3dConnectorPlantObjectId.IsValid && base2dLinePlantObjectId.IsValid)
                    || (branch3dConnectorPlantObjectId.IsValid && branch2dLinePlantObjectId.IsValid))
                {
                    res = new Dictionary<PlantObjectId, PlantObjectId>();
                    if (base3dConnectorPlantObjectId.IsValid && base2dLinePlantObjectId.IsValid)
                    {
                        res[base3dConnectorPlantObjectId] = base2dLinePlantObjectId;
                    }

                    if (branch3dConnectorPlantObjectId.IsValid && branch2dLinePlantObjectId.IsValid)
                    {
                        res[branch3dConnectorPlantObjectId] = branch2dLinePlantObjectId;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// For each line row that has a non-blank "Size" value, parses it with
        /// NominalDiameter.FromDisplayString and maps each non-null size to that line. A later line
        /// with an equal size overwrites an earlier one, and the dictionary stays null if no size
        /// parses.
        /// </summary>
        void Get2dReducerConnectorLines_Size(List<int> assetConnectedLines, ref Dictionary<NominalDiameter, PlantObjectId> sizeAtLine)
        {
            if (assetConnectedLines != null)
            {
                foreach (int rowId in assetConnectedLines)
                {
                    PlantObjectId plObjId = FenroNor.AcPlant.Extensions.DataLinksManagerExtension.RowIdToPlantObjectId(PidProjectPartMng.DataLinksManager, rowId);
                    if (plObjId.IsValid && PidProjectPartMng.HasProperty(plObjId, "Size"))
                    {
                        string sizeStr = PidProjectPartMng.GetObjectPropertyAsString(plObjId, "Size");
                        if (!string.IsNullOrWhiteSpace(sizeStr))
                        {
                            NominalDiameter size = NominalDiameter.FromDisplayString(null, sizeStr);
                            if (!size.IsNull)
                            {
                                if (sizeAtLine == null)
                                {
                                    sizeAtLine = new Dictionary<NominalDiameter, PlantObjectId>();
                                }
                                sizeAtLine[size] = plObjId;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Applies queued line property values only when no command is running and the link is not
        /// busy; otherwise it returns and the entries wait for a later call. A linked line whose
        /// current value differs gets the queued value. A line already holding it is recorded in
        /// _modifiedLines with the previous value instead.
        /// </summary>
        void HandleSegmentBreakers()
        {
            if (IsCommandInProgress()) { return; }

            if (IsBusy) { return; }

            // With an empty or null queue there is nothing to do, so the dialog override below is
            // not touched.
            if (_linesToUpdateAfterSegmentBreakerDeletion == null || _linesToUpdateAfterSegmentBreakerDeletion.Count == 0) { return; }
            try
            {
                PropertyMismatchDialogOverride.Disable();

                foreach (MergedLinesInfo info in _linesToUpdateAfterSegmentBreakerDeletion)
                {
                    foreach (ObjectId lineId in info.Lines)
                    {
                        // Lines without data links are skipped entirely.
                        if (PidDataLinksMng.HasLinks(lineId))
                        {
                            if (DataLinksManagerExtension.GetObjectProperty(PidDataLinksMng, lineId, info.PropertyName, out PnPRow lineRow) != info.PropertyValue)
                            {
                                DataLinksManagerExtension.SetObjectProperty(PidDataLinksMng, lineId, info.PropertyName, info.PropertyValue);
                            }
                            else
                            {
                                LineSegmentInfo lineInfo = new LineSegmentInfo()
                                {
                                    Doc = AcAp.DocumentManager.MdiActiveDocument,
                                    LineSegmentRowId = PidDataLinksMng.ObjectIdToRowId(lineId)
                                };
                                lineInfo.AddModifiedProperty(info.PropertyName, info.PreviousPropertyValue);
                                _modifiedLines.Add(lineInfo);
                            }
                        }
                    }
                }

                // The queue is cleared only after every entry is processed. An exception skips
                // this Clear, so the entries stay queued.
                _linesToUpdateAfterSegmentBreakerDeletion.Clear();
            }
            catch (Exception exp)
            {
                Log.Error("[HandleSegmentBreakers]", exp);
            }
        }

        /// <summary>
        /// Tears down in order: helper cleanups first, then detaching table, port column, nozzle,
        /// PLS, schema, document manager, ACP, PID data links and document events, and finally
        /// emptying the work queues. Each detach is guarded by its flag or null check, and the flag
        /// is reset afterwards. Any exception is logged with the config name and skips the
        /// remaining steps.
        /// </summary>
        void CleanUp()
        {
            try
            {
                CleanUpCachedEvents();

                CleanupCurrentPartPlacer();

                CleanupCurrentPipePlacer();

                CleanUpCurrentSpecFlow();

                CleanUpStoredAttributeFlow();

                CleanUpUserNotifications();

                CleanUpCatalogCache();

                CleanUpPartImageCache();

                if (_pnpTableEventConnected && _pnpTable != null)
                {
                    // Removing a newly created delegate works because delegates compare equal when
                    // their target and method match.
                    _pnpTable.TableNewRow -= new PnPTableNewRowEventHandler(OnTable_TableNewRow);
                    _pnpTable.ColumnChanged -= new PnPColumnChangeEventHandler(OnTable_ColumnChanged);
                    _pnpTableEventConnected = false;
                }

                // The handlers are detached from these tables, but the list itself is not cleared
                // here.
                foreach (PnPTable tbl in _portColumnsClasses)
                {
                    tbl.ColumnChanged -= new PnPColumnChangeEventHandler(OnPortColumnsTable_ColumnChanged);
                }

                if (_nozzlesPnPTable != null)
                {
                    _nozzlesPnPTable.TableNewRow -= new PnPTableNewRowEventHandler(OnNozzlesPnPTable_TableNewRow);
                    _nozzlesPnPTable = null;
                }

                if (_plsTable != null)
                {
                    _plsTable.ColumnChanged -= new PnPColumnChangeEventHandler(OnPlsTable_ColumnChanged);
                    _plsTable.TableNewRow -= new PnPTableNewRowEventHandler(OnPlsTable_TableNewRow);
                    _plsTable = null;
                }

                if (_dbSchemaChangedEventConnected && PnIdDb != null)
                {
                    PnIdDb.SchemaChanged -= new PnPSchemaChangedEventHandler(OnPnPDb_SchemaChanged);
                    _dbSchemaChangedEventConnected = false;
                }

                if (_documentCreatedEventConnected)
                {
                    AcAp.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(OnDocumentManager_DocumentCreated);
                    AcAp.DocumentManager.DocumentActivated -= new DocumentCollectionEventHandler(OnDocumentManager_DocumentActivated);
                    _documentCreatedEventConnected = false;
                }

                if (_acpDbConnected)
                {
                    // If the ACP database is null, _acpDbConnected stays true.
                    IACPDatabase ACPDb = PidProjectPartMng.Database.ACPDatabase;
                    if (ACPDb != null)
                    {
                        ACPDb.ACPOperation -= new EventHandler<ACPOperationEventArgs>(OnAcpDb_ACPOperation);
                        _acpDbConnected = false;
                    }
                }

                // This has its own try, so a failure to detach the PID data links handler still
                // lets document events be detached and the collections be cleared below.
                try
                {
                    if (_pidDlmEventConnected)
                    {
                        PidDataLinksMng.DataLinkOperationOccurred -= OnPidDlmDataLinkOperationOccurred;
                        _pidDlmEventConnected = false;
                    }
                }
                catch (Exception exp)
                {
                    Log.Error("[CleanUp] - disconnect PID dlm events", exp);
                }

                CleanUpDocumentEvents();

                // These collections are cleared only when every earlier step completed, because an
                // exception jumps to the outer catch.
                _linesToUpdateAfterSegmentBreakerDeletion.Clear();
                _objectsToUpdateAttributeFlowPortProperties.Clear();
                _newInlineAssetsObjects.Clear();
                _nozzleObjects.Clear();
                _modifiedPObjects.Clear();
                _modifiedNPObjects.Clear();
                _modifiedLines.Clear();
                _newPlsObjects.Clear();
            }
            catch (Exception exp)
            {
                Log.Error("[CleanUp]" + _specDrivenLinkConfig.Name, exp);
            }
        }

        /// <summary>
        /// Detaches the four command handlers from each recorded document. The per-document try
        /// means one failing document does not stop the others, and the list is cleared after the
        /// loop.
        /// </summary>
        void CleanUpDocumentEvents()
        {
            try
            {
                if (_docsWithConnectedEventsList != null && _docsWithConnectedEventsList.Count > 0)
                {
                    foreach (Document doc in _docsWithConnectedEventsList)
                    {
                        try
                        {
                            doc.CommandCancelled -= new CommandEventHandler(OnDocument_CommandCancelled);
                            doc.CommandFailed -= new CommandEventHandler(OnDocument_CommandFailed);
                            doc.CommandEnded -= new CommandEventHandler(OnDocument_CommandEnded);
                            doc.CommandWillStart -= new CommandEventHandler(OnDocument_CommandWillStart);
                        }
                        catch (Exception exp)
                        {
                            Log.Error("[CleanUpDocumentEvents] - disconnecting doc events", exp);
                        }
                    }
                    _docsWithConnectedEventsList.Clear();
                }
            }
            catch (Exception exp)
            {
                Log.Error("[CleanUpDocumentEvents]", exp);
            }
        }

        /// <summary>
        /// Resets notification state, detaches the Completed handler and releases the spec flow.
        /// The symbol info cache is cleared even when no spec flow exists.
        /// </summary>
        void CleanUpCurrentSpecFlow()
        {
            CleanUpUserNotifications();
            if (_specFlow != null)
            {
                _specFlow.Completed -= new EventHandler(OnSpecFlow_Completed);
                _specFlow = null;
            }
            ProjectUtils.SymbolInfoCacheClear();
        }

        /// <summary>
        /// Sets the notified flags back to false and the per-class collections to null, so the
        /// notified state starts out empty again.
        /// </summary>
        void CleanUpUserNotifications()
        {
            _notifiedAboutNPOOwnerPortNumberEmpty = false;
            _notifiedAboutMissingPortEndTypeProperty = false;
            _notifiedAboutMissingPortSizeProperty = false;
            _notifiedClassesWithMissingNPOOwnerPortNumber = null;
            _notifiedClassesWithMissingNPOOwnerPortNumberInACP = null;
            _notifiedMissingNPOClasses = null;
            _notifiedMissingNPOClassesInACP = null;
            _notifiedMissingRelationshipTypeBetweenClasses = null;
        }

        /// <summary>
        /// Same pattern as the spec flow cleanup, but for the current attribute flow, without
        /// clearing the symbol cache.
        /// </summary>
        void CleanUpAttributeFlow()
        {
            CleanUpUserNotifications();
            if (_currentAttributeFlow != null)
            {
                _currentAttributeFlow.Completed -= new EventHandler(OnAttributeFlow_Completed);
                _currentAttributeFlow = null;
            }
        }
    }//end of class
}//end of namespace
