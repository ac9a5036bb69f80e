/*
 * Places pipes for P&ID objects into the 3D piping drawing and links what gets placed back to the
 * P&ID data. PlacePipe checks the drawing and configuration, reads the line tag, spec and size,
 * and starts a PipePlacer held in _currentPipePlacer. The placer's Completed event runs
 * OnCurrentPipePlacer_Completed, which links 3D pipeline groups, pipes, elbows and additions to
 * P&ID pipeline groups and then releases the placer through CleanupCurrentPipePlacer. The linking
 * helpers pass data along through a per-row map of chosen P&ID groups and through a 3D property,
 * named in configuration, that stores a P&ID reference. ProcessPlacedPart is a separate path for
 * one placed part: it matches or replaces the 3D flanges against the P&ID flanges on each port and
 * then checks connectors, and a bare List in this file is an alias for List<int> used for row-id
 * lists.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PartsRepository;
using List = System.Collections.Generic.List<int>;

using FenroNor.ElriTor;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSpecDrivenCommon;
using log4net;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantSpecDriven.Utils;
using Autodesk.ProcessPower.P3dConnectionManager;



namespace FenroNor.PlantSpecDriven
    {
    /// <summary>
    /// Implements the main methods for placing pipelines and piping components such as pipes, flanges, valves, and fittings.
    /// </summary>
    partial class SpecDrivenClassLink:ISpecLink
        {
        /// <summary>
        /// Links a newly placed 3D part to the flanges its P&amp;ID object carries, then checks its
        /// connectors. For each connection it looks through the connector to the part on the far
        /// side. When that part is a flange and the P&amp;ID object has a flange for the matching
        /// port, the 3D flange is linked directly if its size record matches; otherwise it is
        /// replaced first and then linked. A second pass collects connectors to highlight, and a
        /// final transaction passes the linked flange ids and the highlight list to the connector
        /// checks. Exceptions are logged and rethrown.
        /// </summary>
        private void ProcessPlacedPart(Document doc, PlantObjectId pidPlObjId, int p3dPartRowId)
            {
            try
                {
                var pipingDataLinkMng = this.PipingDataLinksMng;
                ObjectId p3dPartObjId = pipingDataLinkMng.RowIdToObjectId(p3dPartRowId);

                // Filled by the second pass and handed, together with the linked flange ids, to
                // CheckReplaceConnectors and MatchNposWithConnectorSubParts.
                List<ObjectId> ObjectIdsToHighlight = [];
                // Collects the P&ID flange ids that were linked to 3D flanges, either directly or
                // after a replacement; it stays empty when auto-piping is off or no flange
                // matches.
                List<PlantObjectId> piping3dPartPlobjIds = [];
                // Connect P3d Flange to Nozzle
                // this is the method that will request a flange when you pass
                // a pipe piece or component near placing another component
                // so flange is added below this connector

                // a nozzle will have a connector next to it with an opposing flange
                if (this._specDrivenLinkConfig.OpposingFlangesSettings.AutoPipeEnabled)
                    {
                    ConnectionManager connectionManager = new ConnectionManager();

                    PnP3dCollection connections = connectionManager.GetConnections(p3dPartObjId);
                    // Each connection pairs the placed part with a connector (ObjectId2); the
                    // connector's own ports are used to reach whatever sits on its other side.
                    foreach (Connection connection in connections)
                        {
                        // These values are set inside the read transaction and used after it
                        // closes, when halfMove requests a replacement in a second transaction.
                        bool halfMove = false;
                        ObjectId connectObjId = ObjectId.Null;
                        string pidFlangeSizeId = null;
                        PlantObjectId pidFlangeObjId = PlantObjectId.Null;
                        string connectedPortName = null;
                        // Leaving this using block through continue, without Commit, ends the
                        // transaction uncommitted; only reads happen before those exits.
                        using (var pTr = doc.TransactionManager.StartTransaction())
                            {
                            Connector connector = pTr.GetObject(connection.ObjectId2, OpenMode.ForRead) as Connector;
                            if (connector == null)
                                {
                                continue;
                                }

                            Pair pair = new Pair
                                {
                                ObjectId = connection.ObjectId2
                                };

                            PortCollection portCollection = connector.GetPorts(PortType.AllPorts);
                            // A connector has two ports, and the one not used by this connection
                            // faces away from the placed part. If the part joins at S1 the far
                            // side is S2; any other port name maps to S1.
                            if (connection.Port2.Name == "S1")
                                {
                                pair.Port = portCollection["S2"];
                                }
                            else
                                {
                                pair.Port = portCollection["S1"];
                                }
                            Pair connectedPair = connectionManager.GetConnectedPairAt(pair);

                            // With nothing beyond the connector, or an erased object there, this
                            // connection has no flange to match.
                            if (connectedPair == null || connectedPair.ObjectId.IsErased)
                                {
                                continue;
                                }

                            // Port1 belongs to the placed part; its name selects which P&ID flange
                            // belongs to this end.
                            connectedPortName = connection.Port1.Name;

                            // Is it a flange on the other side?
                            if (pipingDataLinkMng.IsObjectOfType(connectedPair.ObjectId, "Flange"))
                                {
                                Part flangePart = pTr.GetObject(connectedPair.ObjectId, OpenMode.ForRead) as Part;
                                if (flangePart == null)
                                    {
                                    continue;
                                    }

                                // Does it connect us to a PnId Flange?
                                int pnPDavesPidFlangePlObjId = this.GetPIDFlangeForPort(pidPlObjId, connectedPortName);
                                // -1 means the P&ID object has no flange for this port, so the
                                // connection is left as it is.
                                if (pnPDavesPidFlangePlObjId == -1)
                                    {
                                    continue;
                                    }

                                pidFlangeObjId = this.GetNewPlantObjectId(pnPDavesPidFlangePlObjId, PlantObjectType.Placed);
                                // The P&ID flange's size record id is later compared with the 3D
                                // flange's PartGuid to decide whether the placed flange already
                                // matches.
                                pidFlangeSizeId = PidProjectPartMng.GetObjectPropertyAsString(pidFlangeObjId, this.SizeRecordIdClassProperty);
                                // Port-to-row-id map of all P&ID flanges on the object. It is used
                                // when flanges of different sizes share the object, so the choice
                                // can follow the 3D flange's own nominal diameter.
                                Dictionary<string, int> portNumDic = this.GetPIDFlangeForPorts(pidPlObjId);
                                Dictionary<string, PlantObjectId> pnidDic = null;

                                if (portNumDic != null)
                                    {
                                    // Keyed by the P&ID Size text; a later flange of the same size
                                    // overwrites an earlier one, so each size keeps a single row
                                    // id.
                                    var rowIdSizeDic = new Dictionary<string, int>();
                                    foreach (var kvp in portNumDic)
                                        {
                                        PlantObjectId plObjId = this.GetNewPlantObjectId(kvp.Value, PlantObjectType.Placed);
                                        if (plObjId != PlantObjectId.Null)
                                            {
                                            string size = PidProjectPartMng.GetObjectPropertyAsString(plObjId, "Size");
                                            if (!string.IsNullOrWhiteSpace(size))
                                                {
                                                rowIdSizeDic[size] = kvp.Value;
                                                }
                                            }
                                        }
                                    // The port-based choice is revisited only when there are two
                                    // or more distinct sizes. Example: port flanges sized A and B,
                                    // with a 3D flange whose nominal diameter displays as B,
                                    // switch the chosen row id to the B flange; with no match the
                                    // port-based id is kept.
                                    if (rowIdSizeDic.Count > 1)
                                        {
                                        // if the yard has used a different tag property for the different end prep types
                                        PartSizeProperties tmpPSize = flangePart.PartSizeProperties;
                                        if (tmpPSize != null)
                                            {
                                            string partNominalDiameter = tmpPSize.NominalDiameter.ToDisplayString();
                                            if (rowIdSizeDic.ContainsKey(partNominalDiameter))
                                                {
                                                pnPDavesPidFlangePlObjId = rowIdSizeDic[partNominalDiameter];
                                                }
                                            }
                                        }

                                    // The chosen row may have changed above, so its size record id
                                    // can differ from pidFlangeSizeId. pnidDic records that id so
                                    // the match test below also accepts the re-chosen flange.
                                    foreach (var kvp in portNumDic)
                                        {
                                        if (pnPDavesPidFlangePlObjId == kvp.Value)
                                            {
                                            PlantObjectId plObjIdFrange = this.GetNewPlantObjectId(kvp.Value, PlantObjectType.Placed);
                                            string tmppidFlangeSizeId = PidProjectPartMng.GetObjectPropertyAsString(plObjIdFrange, this.SizeRecordIdClassProperty);

                                            if (pnidDic == null)
                                                {
                                                pnidDic = new Dictionary<string, PlantObjectId>();
                                                }

                                            pnidDic[tmppidFlangeSizeId] = plObjIdFrange;
                                            }
                                        }
                                    }

                                connectObjId = connectedPair.ObjectId;
                                // A match means the placed 3D flange already has the size the P&ID
                                // asks for and only needs linking. Otherwise halfMove defers to a
                                // replacement after this transaction.
                                if (pidFlangeSizeId == flangePart.PartSizeProperties.PartGuid
                                    || (pnidDic != null && pnidDic.ContainsKey(flangePart.PartSizeProperties.PartGuid)))
                                    {
                                    // the p&id flange is the same as the connected p3d flange
                                    // connect to the p&id flange
                                    int connectedFlangePartRowId = pipingDataLinkMng.ObjectIdToRowId(connectObjId);
                                    // When the match came through pnidDic, the re-chosen P&ID
                                    // flange is linked instead of the port-based one.
                                    if (pidFlangeSizeId != flangePart.PartSizeProperties.PartGuid && pnidDic.ContainsKey(flangePart.PartSizeProperties.PartGuid))
                                        {
                                        pidFlangeObjId = pnidDic[flangePart.PartSizeProperties.PartGuid];
                                        }
                                    this.ConnectPIDAndP3DObjects(pidFlangeObjId, connectedFlangePartRowId);
                                    this.TransferPropertiesFromPIDToP3D(pidFlangeObjId, connectedFlangePartRowId);
                                    piping3dPartPlobjIds.Add(pidFlangeObjId);
                                    }
                                else
                                    {
                                    halfMove = true;
                                    }
                                pTr.Commit();
                                }

                            }
                        // The replacement runs in its own transaction, after the read transaction
                        // above has closed.
                        if (halfMove)
                            {
                            using (var pTr = doc.TransactionManager.StartTransaction())
                                {
                                P3dFlangeReplacer p3dFlangeReplaceer = new P3dFlangeReplacer(doc, _prjMng, this, connectObjId, pidFlangeSizeId, p3dPartObjId, pidPlObjId, pidFlangeObjId, connectedPortName);
                                // Replace returns the new flange's ObjectId through connectObjId;
                                // a null id means nothing was placed, and no link is made.
                                p3dFlangeReplaceer.Replace(out connectObjId, out _, out _);
                                if (!connectObjId.IsNull)
                                    {
                                    int connectedFlangePartRowId = pipingDataLinkMng.ObjectIdToRowId(connectObjId);
                                    this.ConnectPIDAndP3DObjects(pidFlangeObjId, connectedFlangePartRowId);
                                    this.TransferPropertiesFromPIDToP3D(pidFlangeObjId, connectedFlangePartRowId);
                                    piping3dPartPlobjIds.Add(pidFlangeObjId);
                                    }
                                pTr.Commit();
                                }
                            }
                        }

                    // Connections are read again because a replacement may have changed what is
                    // attached to the part.
                    using (var pTr = doc.TransactionManager.StartTransaction())
                        {
                        foreach (Connection connection in connectionManager.GetConnections(p3dPartObjId))
                            {
                            Connector connector = pTr.GetObject(connection.ObjectId2, OpenMode.ForRead) as Connector;
                            if (connector == null)
                                {
                                continue;
                                }
                            // Every connector of the placed part is highlighted, whether or not a
                            // flange sits beyond it.
                            ObjectIdsToHighlight.Add(connector.ObjectId);
                            Pair pair = new Pair
                                {
                                ObjectId = connection.ObjectId2
                                };

                            PortCollection portCollection = connector.GetPorts(PortType.AllPorts);
                            if (connection.Port2.Name == "S1")
                                {
                                pair.Port = portCollection["S2"];
                                }
                            else
                                {
                                pair.Port = portCollection["S1"];
                                }
                            Pair connectedPair = connectionManager.GetConnectedPairAt(pair);

                            if (connectedPair == null || connectedPair.ObjectId.IsErased)
                                {
                                continue;
                                }

                            // Is it a flange on the other side?
                            if (pipingDataLinkMng.IsObjectOfType(connectedPair.ObjectId, "Flange"))
                                {
                                // For a flange on the far side, its other connectors are added as
                                // well. The connector shared with the placed part is skipped so it
                                // is not listed twice.
                                foreach (Connection hlconnection in connectionManager.GetConnections(connectedPair.ObjectId))
                                    {
                                    if (hlconnection.ObjectId2 != connection.ObjectId2)
                                        {
                                        Connector hlconnector = pTr.GetObject(hlconnection.ObjectId2, OpenMode.ForRead) as Connector;
                                        if (hlconnector != null)
                                            {
                                            ObjectIdsToHighlight.Add(hlconnector.ObjectId);
                                            }
                                        }
                                    }
                                }
                            }
                        pTr.Commit();
                        }
                    }
                // The 3D pipeline group row of the placed part is read before the final
                // transaction and passed to the connector check.
                int pipelineGroupRowId = this.PipingProjectPartMng.GetPartPipeLineGroup(p3dPartRowId);
                using (var pTr = doc.TransactionManager.StartTransaction())
                    {
                    // Both checks share one transaction and run in this order, after all the
                    // flange linking above, using the collected flange ids and highlight list.
                    this.CheckReplaceConnectors(doc, pTr, pidPlObjId, piping3dPartPlobjIds, ObjectIdsToHighlight, pipelineGroupRowId);
                    this.MatchNposWithConnectorSubParts(pTr, pidPlObjId, piping3dPartPlobjIds, ObjectIdsToHighlight);
                    pTr.Commit();
                    }
                }
            catch (Exception ex)
                {
                // Logged and rethrown so the caller still sees the failure.
                Log.Error(ex.Message, ex);
                throw;
                }
            }

        /// <summary>
        /// Starts interactive pipe placement for a P&amp;ID object, either a pipe line or a
        /// pipeline group. It checks the drawing and configuration, reads the line tag, spec and
        /// size, and then creates a PipePlacer whose Completed event does the linking later.
        /// IsCtrlActivation is stored on the instance and also passed when the P&amp;ID drawing is
        /// opened.
        /// </summary>
        public void PlacePipe(PlantObjectId plantObjId, bool isCtrlActivation = false)
            {
            this.IsCtrlActivation = isCtrlActivation;

            // Without an active document there is nothing to place into, so the call returns
            // quietly rather than throwing.
            Document p3dDoc = Application.DocumentManager.MdiActiveDocument;
            if (p3dDoc == null)
                {
                return;
                }

            if (!ProjectManager.DoesDocumentBelongToPipingProjectPart(p3dDoc))
                {
                throw new PSDException(PlantToolsResources.Msg_DrawingNotpartof3D);
                }

            DataLinksManager p3dDataLinksMng = PipingDataLinksMng;
            if (p3dDataLinksMng == null)
                {
                throw new PSDException(PlantToolsResources.Msg_PipingNotAvailable);
                }

            // This configured 3D property stores the P&ID reference on 3D objects. The completion
            // handlers read and write it, so placement is refused when its name is blank.
            if (string.IsNullOrEmpty(this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
                {
                throw new PSDException(PlantToolsResources.Msg_3DpropForPnPID_notDefined);
                }

            DataLinksManager p_pidDataLinksMng = this.PidDataLinksMng;
            bool isPipeLineGroup = this.PidProjectPartMng.IsObjectOfType(plantObjId, "PipeLineGroup");
            Autodesk.AutoCAD.ApplicationServices.Document pidDoc = null;
            // Only non-group objects open a P&ID drawing; for a pipeline group, pidDoc stays null
            // and is passed to the placer that way.
            if (!isPipeLineGroup)
                {
                // this is needed by the insert pipe dialog to load the dds property
                // may also be needed by the insert pipe dialog to placing pipe lines
                // and for the place the pipe lines interface which may need all pnid
                // docs to be loaded. this also opens the pid document
                OpenPidDrawingIfNeeded(this.PidProjectPartMng, plantObjId, out pidDoc, p3dDoc, this.IsCtrlActivation);
                }

            string lineNumber = null;
            // The tag is read from the pipeline group: from the object itself when it is a group,
            // otherwise from the group its row belongs to.
            if (isPipeLineGroup)
                {
                if (String.IsNullOrEmpty(_specDrivenLinkConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty))
                    {
                    throw new PSDException(PlantToolsResources.Msg_SizeProp_PipeLineGroup_notDefined);
                    }
                if (String.IsNullOrEmpty(_specDrivenLinkConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty))
                    {
                    throw new PSDException(PlantToolsResources.Msg_SpecForPipeLineGroup_UndefinedinConfig);
                    }
                PnPRow pnpRow;
                lineNumber = p_pidDataLinksMng.GetObjectProperty((int)plantObjId.RowId, "Tag", out pnpRow);
                }
            else
                {
                int pnidPipeLineGroupRowId = this.PidProjectPartMng.GetPipeLineGroupId((int)plantObjId.RowId);
                PnPRow pnpRow;
                lineNumber = p_pidDataLinksMng.GetObjectProperty(pnidPipeLineGroupRowId, "Tag", out pnpRow);
                }

            // A positive result means a 3D line group with this tag exists, so the UI's current
            // line number is set to it. Otherwise the value is cleared so no earlier line stays
            // selected.
            if (PnP3dTagFormat.findLineGroupByTagValue(lineNumber) > 0)
                {
                UISettings uiSettings = new UISettings();
                uiSettings.CurrentLineNumber = lineNumber;
                }
            else
                {
                UISettings uiSettings = new UISettings();
                uiSettings.CurrentLineNumber = String.Empty;
                }

            bool emptyThrowError = false;
            string specName;
            string nominalDiameter;
            // A group takes its spec and size from configured properties. Any other object takes
            // its spec from GetSpecName, which reports through emptyThrowError whether an empty
            // spec is an error, and its size from Size.
            if (isPipeLineGroup)
                {
                specName = this.PidProjectPartMng.GetObjectPropertyAsString(plantObjId, this._specDrivenLinkConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty);
                nominalDiameter = this.PidProjectPartMng.GetObjectPropertyAsString(plantObjId, this._specDrivenLinkConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty);
                }
            else
                {
                specName = this.GetSpecName(plantObjId, out emptyThrowError);
                nominalDiameter = this.PidProjectPartMng.GetObjectPropertyAsString(plantObjId, "Size");
                }

            // An empty spec stops placement only when GetSpecName flagged it; an empty size always
            // does.
            if (emptyThrowError && string.IsNullOrEmpty(specName))
                {
                throw new PSDException(PlantToolsResources.Msg_SpecEmpty);
                }

            if (string.IsNullOrEmpty(nominalDiameter))
                {
                throw new PSDException(PlantToolsResources.Msg_SizeEmpty);
                }
            try
                {
                // Completed is subscribed before Insert so the handler is attached for Insert's
                // outcome. The placer stays in _currentPipePlacer until CleanupCurrentPipePlacer
                // releases it.
                this._currentPipePlacer = new PipePlacer(p3dDoc, pidDoc, p3dDataLinksMng, plantObjId, nominalDiameter, specName, true);
                this._currentPipePlacer.Completed += this.OnCurrentPipePlacer_Completed;
                this._currentPipePlacer.Insert();
                }
            catch (Exception ex)
                {
                // On failure the placer is disposed and unsubscribed before rethrowing, so no
                // placer is left held.
                Log.Error("[PlacePipe] - error", ex);
                CleanupCurrentPipePlacer();
                throw;
                }
            }
        /// <summary>
        /// Disposes the current placer, detaches the handler and clears the field. Any error is
        /// logged and swallowed, so the method can run from finally blocks and catch handlers
        /// without replacing the exception already in flight.
        /// </summary>
        private void CleanupCurrentPipePlacer()
            {
            try
                {
                if (this._currentPipePlacer != null)
                    {
                    this._currentPipePlacer.Dispose();
                    this._currentPipePlacer.Completed -= OnCurrentPipePlacer_Completed;
                    this._currentPipePlacer = null;
                    }
                }
            catch (Exception ex)
                {
                Log.Error("[CleanupCurrentPipePlacer] - caught error", ex);
                }
            }

        /// <summary>
        /// Runs when placement ends. On success it links the 3D pipeline groups to the P&amp;ID
        /// group; for non-group objects it also links pipes, elbows and additions. Every outcome,
        /// including the early return, ends with cleanup in finally. Errors are logged and shown in
        /// a dialog instead of being rethrown.
        /// </summary>
        private void OnCurrentPipePlacer_Completed(object sender, PlacingCompletedEventArgs args)
            {
            try
                {
                if (args.Status != PlacingStatus.Success)
                    {
                    return;
                    }
                PipePlacer pipePlacer = (PipePlacer)sender;
                PlantObjectId pnIdObjId = pipePlacer.PnIdObjId;
                bool isPLG = this.PidProjectPartMng.IsObjectOfType(pipePlacer.PnIdObjId, "PipeLineGroup");

                Dictionary<int, PlantObjectId> pnpId2PlantObjecId = new Dictionary<int, PlantObjectId>();
                PnPRow pnpRow;
                // Fills pnpId2PlantObjecId with the P&ID group chosen for each inserted 3D row;
                // LinkPipes3d2d reads it below.
                OnCurrentPipePlacer_Completed_Connect2PlgTo3Plg(isPLG, pipePlacer, args.InsertedPipes, args.ChangedPipes, pnpId2PlantObjecId, out pnpRow);

                if (!isPLG)
                    {
                    string existingPidPlgPidRowIdStr = null;
                    List changedPipesList = args.ChangedPipes;
                    PlantObjectId replacePlgPlantObjId = PlantObjectId.Null;
                    // Only the first changed pipe is read. Its stored P&ID reference leads to the
                    // P&ID row and then to that row's pipeline group, which becomes the group to
                    // re-link to. A reference resolving to -1 leaves replacePlgPlantObjId null.
                    if (changedPipesList.Count > 0)
                        {
                        // if this row id is a change a pipe and not a new pipe
                        existingPidPlgPidRowIdStr = this.PipingDataLinksMng.GetObjectProperty(changedPipesList[0], this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out pnpRow);
                        if (!string.IsNullOrEmpty(existingPidPlgPidRowIdStr))
                            {
                            int pnidRowId = -1;
                            bool isGuid = false;
                            pnidRowId = PSDUtils.GetPnIdRowIdFromPetGuid(this.PidDataLinksMng, existingPidPlgPidRowIdStr, out isGuid);
                            if (pnidRowId > -1)
                                {
                                int pipeLineGroupRowId = this.PidProjectPartMng.GetPipeLineGroupId(pnidRowId);
                                replacePlgPlantObjId = this.GetNewPlantObjectId(pipeLineGroupRowId, PlantObjectType.Placed);
                                }
                            }
                        }
                    string pipeSize;

                    // will throw on attent to link inserted elbows to current Plg if the size is different from the new Plg size. This is expected behaviour
                    this.LinkPipes3d2d(args.InsertedPipes, pnIdObjId, pnpId2PlantObjecId, replacePlgPlantObjId, out pipeSize, ref existingPidPlgPidRowIdStr);
                    // Elbows and additions are linked to the placed P&ID object itself. The
                    // additions use pipeSize from the pipes, and the result of the first addition
                    // pass is handed to the second.
                    this.LinkElbows3d2d(args.InsertedElbows, pnIdObjId);
                    var lastAddition = this.LinkAdditionalObjects3d2d(args.InsertedAdditions, pnIdObjId, pipeSize);
                    this.LinkOtherAdditionalObjects3d2d(pipePlacer.P3DDocument, lastAddition, args.InsertedOtherAdditions, pnIdObjId, pipeSize);
                    }
                }
            catch (Exception ex)
                {
                Log.Error("[OnCurrentPipePlacer_Completed] - ex", ex);
                
                // The error is shown to the user instead of rethrown because this code runs from
                // the placer's event.
                GenericDialog.ShowError(951, PlantToolsResources.ErrorText, $"[OnCurrentPipePlacer_Completed] - {ex.Message}", ex);
                }
            finally
                {
                CleanupCurrentPipePlacer();
                }
            }

        /// <summary>
        /// Resolves the P&amp;ID pipeline group (the object's own group when the object is not a
        /// group) and links the 3D rows to it. Then, with auto-piping on and a non-group object, it
        /// checks the flanges at both ends of the inserted run.
        /// </summary>
        private void OnCurrentPipePlacer_Completed_Connect2PlgTo3Plg(bool isPLG, PipePlacer pipePlacer, List rowIds, List changedRowIds, Dictionary<int, PlantObjectId> pnpId2PlantObjecId, out PnPRow pnpRow)
            {
            pnpRow = null;
            PlantObjectId pidPLGPlObjId;
            if (isPLG == false)
                {
                int pnidPipeLineGroupRowId = this.PidProjectPartMng.GetPipeLineGroupId((int)pipePlacer.PnIdObjId.RowId);
                pidPLGPlObjId = this.GetNewPlantObjectId(pnidPipeLineGroupRowId, PlantObjectType.Placed);
                }
            else
                {
                pidPLGPlObjId = pipePlacer.PnIdObjId;
                }

            this.Connect2PlgTo3Plg(pidPLGPlObjId, rowIds, changedRowIds, pnpId2PlantObjecId, out  pnpRow);

            // Do not change this to a switch
            if (this._specDrivenLinkConfig.OpposingFlangesSettings.AutoPipeEnabled && isPLG == false && rowIds.Count > 0)
                {
                // The pipe-end check runs only when CheckNozzleFlanges returns false for that end.
                if (!this.CheckNozzleFlanges(pipePlacer.P3DDocument, pipePlacer.PnIdObjId, rowIds[0]))
                    {
                    this.CheckPipeEndFlanges(pipePlacer.P3DDocument, pipePlacer.PnIdObjId, rowIds[0]);
                    }

                // The last row is checked only when there are two or more rows, so a single
                // inserted pipe is not checked twice. Example: rows [10, 11, 12] check 10 and 12;
                // rows [10] check only 10.
                if (rowIds.Count > 1 && !this.CheckNozzleFlanges(pipePlacer.P3DDocument, pipePlacer.PnIdObjId, rowIds[rowIds.Count - 1]))
                    {
                    this.CheckPipeEndFlanges(pipePlacer.P3DDocument, pipePlacer.PnIdObjId, rowIds[rowIds.Count - 1]);
                    }
                }
            }

        /// <summary>
        /// Links the 3D pipeline group of each inserted row to a P&amp;ID pipeline group. The
        /// default is pidPLGPlObjId. For the first row, a group found through the first changed
        /// row's stored P&amp;ID reference replaces the default, and a P&amp;ID reference already
        /// stored on the row's 3D group wins over both. Each chosen group is also recorded per row
        /// in pnpId2PlantObjecId.
        /// </summary>
        private void Connect2PlgTo3Plg(PlantObjectId pidPLGPlObjId, List rowIds, List changedRowIds, Dictionary<int, PlantObjectId> pnpId2PlantObjecId, out PnPRow pnpRow)
            {
            pnpRow = null;
            PlantObjectId replacePlgPlantObjId = PlantObjectId.Null;
            string replacePlgRowIdTmpStr = null;
            if (changedRowIds.Count > 0)
                {
                // if this row id is a change a pipe and not a new pipe
                replacePlgRowIdTmpStr = this.PipingDataLinksMng.GetObjectProperty(changedRowIds[0], this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out pnpRow);
                if (!string.IsNullOrEmpty(replacePlgRowIdTmpStr))
                    {
                    int pnidRowId = -1;
                    bool isGuid = false;
                    pnidRowId = PSDUtils.GetPnIdRowIdFromPetGuid(this.PidDataLinksMng, replacePlgRowIdTmpStr, out isGuid);
                    if (pnidRowId > -1)
                        {
                        int pipeLineGroupRowId = this.PidProjectPartMng.GetPipeLineGroupId(pnidRowId);
                        replacePlgPlantObjId = this.GetNewPlantObjectId(pipeLineGroupRowId, PlantObjectType.Placed);
                        }
                    }
                }
            foreach (int p3DRowId in rowIds)
                {
                PlantObjectId pnIdAndP3dOverridePlgPlantObjId = replacePlgPlantObjId.IsValid ? replacePlgPlantObjId : pidPLGPlObjId;
                // -1 means the row has no 3D pipeline group, so no mapping or link is added for
                // it.
                int plgrowid = this.PipingProjectPartMng.GetPartPipeLineGroup(p3DRowId);
                if (plgrowid != -1)
                    {
                    // A P&ID reference already stored on the 3D group overrides both the
                    // replacement and the default group.
                    string pnPRowIdStr = this.PipingDataLinksMng.GetObjectProperty(plgrowid, this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out pnpRow);
                    if (!string.IsNullOrEmpty(pnPRowIdStr))
                        {
                        int pnidRowId = -1;
                        bool isGuid = false;
                        pnidRowId = PSDUtils.GetPnIdRowIdFromPetGuid(this.PidDataLinksMng, pnPRowIdStr, out isGuid);
                        if (pnidRowId != -1)
                            {
                            pnIdAndP3dOverridePlgPlantObjId = this.GetNewPlantObjectId(pnidRowId, PlantObjectType.Placed);
                            }
                        }

                    // Dictionary.Add throws on a repeated key, so rowIds must not list the same
                    // row twice.
                    pnpId2PlantObjecId.Add(p3DRowId, pnIdAndP3dOverridePlgPlantObjId);
                    this.ConnectPIDAndP3DObjects(pnIdAndP3dOverridePlgPlantObjId, plgrowid);
                    this.TransferPropertiesFromPIDToP3D(pnIdAndP3dOverridePlgPlantObjId, plgrowid);
                    }

                // ** this will re-link the new pipe to the old pipeline if an old line is being replaced
                // ** this is to catch new pipes
                if (replacePlgPlantObjId.IsValid && !string.IsNullOrEmpty(replacePlgRowIdTmpStr))
                    {
                    // Writes the old reference onto the 3D group so it keeps pointing at the
                    // replaced line, then raises ObjectLocationChanged for that group.
                    this.PipingDataLinksMng.SetObjectProperty(plgrowid, this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, replacePlgRowIdTmpStr);
                    this.ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(replacePlgPlantObjId));
                    }
                // Reset after the first pass, so only the first row can use the replacement.
                // Example: rowIds [10, 11] with a changed pipe link row 10 through the replacement
                // group and row 11 through the default, unless their own 3D groups carry a
                // reference.
                replacePlgRowIdTmpStr = null;
                replacePlgPlantObjId = PlantObjectId.Null;
                }
            }

        /// <summary>
        /// Links each inserted 3D pipe row that still exists to a P&amp;ID group and copies its
        /// properties. When no group is given, the group that Connect2PlgTo3Plg recorded for the
        /// row is used to find a P&amp;ID pipe line of matching size. As in Connect2PlgTo3Plg, the
        /// replacement data applies only to the first existing pipe.
        /// </summary>
        private void LinkPipes3d2d(List pipeRowIds, PlantObjectId pipelineGroupPlantObjetId, Dictionary<int, PlantObjectId> pnpId2PlantObjecId, PlantObjectId pidPLGPlReplaceObjId, out string pipeNominalDiameter3d, ref string replacePlgRowIdTmpStr)
            {
            pipeNominalDiameter3d = null;

            if (pipeRowIds != null && pipeRowIds.Count > 0)
                {
                PnPDatabase p_pidDataBase = this.PidDataLinksMng.GetPnPDatabase();
                PnPDatabase p3dDataBase = this.PipingDataLinksMng.GetPnPDatabase();
                foreach (int pipeRowId in pipeRowIds)
                    {
                    if (p3dDataBase.RowExists(pipeRowId))
                        {
                        PnPRow pnpRow;
                        // The returned row supplies the 3D pipe's NominalDiameter and NominalUnit.
                        string pidPipeRowId = this.PipingDataLinksMng.GetObjectProperty(pipeRowId, this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out pnpRow);
                        double pidPipePnPRowValue = Convert.ToDouble(pnpRow["NominalDiameter"]);
                        string pidPipeNominalUnitStr = pnpRow["NominalUnit"].ToString();
                        NominalDiameter pidPipeNomDia = new NominalDiameter(pidPipeNominalUnitStr, pidPipePnPRowValue);

                        // Overwritten for each pipe, so the out value ends as the last existing
                        // pipe's diameter.
                        pipeNominalDiameter3d = pidPipeNomDia.ToDisplayString();

                        // If last pipe had the same pipe id then used that pipe id otherwise
                        // we need to seach for an existing pipe/pipe line group
                        PnPRow tmpPnPRow = null;
                        // Runs only when no group was passed. pipelineGroupPlantObjetId is a
                        // parameter, so once it is set here it stays set, and the following pipes
                        // skip this lookup.
                        if (pipelineGroupPlantObjetId.IsNull && pnpId2PlantObjecId.TryGetValue(pipeRowId, out PlantObjectId prevPipeselectedP3dPipeId))
                            {
                            int pipeLineGroupRowId = -1;
                            PnPRowIdArray prevPipeselectedPIDPipeLineGroupRowIds = this.PidProjectPartMng.GetPipeLineFromGroupId((int)prevPipeselectedP3dPipeId.RowId);
                            if (prevPipeselectedPIDPipeLineGroupRowIds != null)
                                {
                                if (prevPipeselectedPIDPipeLineGroupRowIds.Count == 1)
                                    {
                                    pipeLineGroupRowId = prevPipeselectedPIDPipeLineGroupRowIds.First.Value;
                                    }
                                else if (prevPipeselectedPIDPipeLineGroupRowIds.Count > 1)
                                    {
                                    pipeLineGroupRowId = prevPipeselectedPIDPipeLineGroupRowIds.First.Value;
                                    int cnt = 0;
                                    foreach (int prevPipeRowId in prevPipeselectedPIDPipeLineGroupRowIds)
                                        {
                                        string prevSizeProp = null;
                                        tmpPnPRow = p_pidDataBase.GetRow(prevPipeRowId);
                                        if (tmpPnPRow != null)
                                            {
                                            object objSize = tmpPnPRow["Size"];
                                            // A missing or DBNull Size leaves prevSizeProp null,
                                            // which never equals the diameter string.
                                            if ((objSize != null) && (objSize != System.DBNull.Value))
                                                {
                                                prevSizeProp = objSize.ToString();
                                                }
                                            }
                                        if (pipeNominalDiameter3d.Equals(prevSizeProp))
                                            {
                                            pipeLineGroupRowId = prevPipeRowId;
                                            }
                                        cnt++;
                                        }
                                    }
                                }
                            // When the group held no pipe lines, pipelineGroupPlantObjetId is left
                            // as it was.
                            if (pipeLineGroupRowId > -1)
                                {
                                pipelineGroupPlantObjetId = this.GetNewPlantObjectId(pipeLineGroupRowId, PlantObjectType.Placed);
                                }
                            }

                        this.ConnectPIDAndP3DObjects(pipelineGroupPlantObjetId, pipeRowId);
                        this.TransferPropertiesFromPIDToP3D(pipelineGroupPlantObjetId, pipeRowId);

                        // ** this will re-link the new pipe to the old pipeline if an old line is being replaced
                        // ** this is to catch new pipes
                        if (pidPLGPlReplaceObjId.IsValid && !string.IsNullOrEmpty(replacePlgRowIdTmpStr))
                            {
                            // The same re-link as in Connect2PlgTo3Plg, applied here to the pipe
                            // row itself.
                            this.PipingDataLinksMng.SetObjectProperty(pipeRowId, this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, replacePlgRowIdTmpStr);
                            this.ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(pidPLGPlReplaceObjId));
                            }
                        // replacePlgRowIdTmpStr is a ref parameter, so clearing it also clears the
                        // caller's variable; pidPLGPlReplaceObjId is only a local copy.
                        replacePlgRowIdTmpStr = null;
                        pidPLGPlReplaceObjId = PlantObjectId.Null;
                        }
                    }
                }
            }

        /// <summary>
        /// Links every inserted elbow that still exists in the 3D database to the given P&amp;ID
        /// object and copies its properties; a null or empty list does nothing.
        /// </summary>
        private void LinkElbows3d2d(List elbowRowIds, PlantObjectId pipelineGroupPlantObjetId)
            {
            if (elbowRowIds != null && elbowRowIds.Count > 0)
                {
                PnPDatabase p_pidDataBase = this.PidDataLinksMng.GetPnPDatabase();
                PnPDatabase p3dDataBase = this.PipingDataLinksMng.GetPnPDatabase();

                if (elbowRowIds != null && elbowRowIds.Count > 0)
                    {
                    foreach (int elbowRowId in elbowRowIds)
                        {
                        if (p3dDataBase.RowExists(elbowRowId))
                            {
                            this.ConnectPIDAndP3DObjects(pipelineGroupPlantObjetId, elbowRowId);
                            this.TransferPropertiesFromPIDToP3D(pipelineGroupPlantObjetId, elbowRowId);
                            }
                        }
                    }
                }
            }
        }
    }
