/*
 * Implements the spec-link operations that tie P&ID objects to catalog data and to Plant 3D
 * objects. Port lookups read the port-to-property mappings from the catalog settings. The two
 * catalog queries build a catalog DataView, judge it with the three-argument
 * GetObjectCatalogStatus, and dispose it in a finally block. Catalog assignment runs as a SpecFlow
 * held in the _specFlow field, so only one flow is active per instance. Linking writes, and
 * unlinking clears, the configured P3D property that holds a P&ID object's PnPID. Static helpers
 * locate and, if needed, open or download the P&ID drawing that holds an object.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using log4net;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using FenroNor.PlantProjectConfig.Exceptions;
using Exception = System.Exception;


namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        /// <summary>
        /// Converts the attachment point index to a PortName with PnIdObjectUtils and delegates to
        /// the PortName overload, so both overloads return null when catalog data is disabled and
        /// throw under the same conditions.
        /// </summary>
        public string? GeneratePortEndTypeName(int propertyNumber)
        {
            return GeneratePortEndTypeName(PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(propertyNumber));
        }

        /// <summary>
        /// Returns the end-type property configured for a port, or null when catalog data is
        /// disabled. When it is enabled, a missing PortsInfo list or a port with no usable entry is
        /// a configuration error and throws PSDException rather than returning null.
        /// </summary>
        public string? GeneratePortEndTypeName(PortName portName)
        {
            if (_specDrivenLinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                if (_specDrivenLinkConfig.AssignCatalogSettings.PortsInfo == null)
                {
                    throw new PSDException(string.Format(PlantToolsResources.Msg_PortEndTypePropertyNotSpecified, portName));
                }

                foreach (PortInfo portInfo in _specDrivenLinkConfig.AssignCatalogSettings.PortsInfo)
                {
                    // Port names are compared case-insensitively by upper-casing both string
                    // forms. An entry with a matching name but an empty EndTypeProperty is
                    // skipped, so a later entry for the same port can still supply the value; the
                    // first usable entry wins.
                    if (portInfo.PortName.ToString().ToUpper().Equals(portName.ToString().ToUpper())
                        && !string.IsNullOrEmpty(portInfo.EndTypeProperty))
                        {
                        return portInfo.EndTypeProperty;
                    }
                }

                // Reached when no entry both matched the port and had a non-empty end-type
                // property.
                throw new PSDException(string.Format(PlantToolsResources.Msg_PortEndTypePropertyNotSpecified, portName));
            }
            return null;
        }

        /// <summary>
        /// Same index-to-port conversion as the end-type overload; propertyName passes through
        /// unchanged.
        /// </summary>
        public string? GeneratePortPropertyName(int propertyNumber, string propertyName)
        {
            return GeneratePortPropertyName(PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(propertyNumber), propertyName);
        }

        /// <summary>
        /// Maps a spec property name to the class property configured for it on the given port. For
        /// example, a port entry holding the mapping SpecProperty "Size" to ClassProperty
        /// "PortSize" turns the request ("Size", that port) into "PortSize". Returns null only when
        /// catalog data is disabled.
        /// </summary>
        public string? GeneratePortPropertyName(PortName portName, string propertyName)
        {
            if (_specDrivenLinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                if (_specDrivenLinkConfig.AssignCatalogSettings.PortsInfo == null)
                {
                    throw new PSDException(string.Format(PlantToolsResources.Msg_PortPropertyNotSpecified, propertyName, portName));
                }

                foreach (PortInfo portInfo in _specDrivenLinkConfig.AssignCatalogSettings.PortsInfo)
                {
                    // Port names match case-insensitively, but SpecProperty below is compared with
                    // == and so is case-sensitive. Every entry for the port is searched in order,
                    // and the first matching mapping wins.
                    if (portInfo.PortName.ToString().ToUpper().Equals(portName.ToString().ToUpper()) && portInfo.OtherProperties != null)
                    {
                        foreach (PropertyMapping boundProperty in portInfo.OtherProperties)
                        {
                            if (boundProperty.SpecProperty == propertyName)
                            {
                                return boundProperty.ClassProperty;
                            }
                        }
                    }
                }

                // Thrown when PortsInfo exists but no entry for this port maps propertyName,
                // including when the port has no entries or its OtherProperties lists are all
                // null.
                throw new PSDException(string.Format(PlantToolsResources.Msg_PortPropertyNotSpecified, propertyName, portName));
            }
            return null;
        }

        /// <summary>
        /// Gets the PnPClassName property from Catalog. 
        /// </summary>
        /// <param name="plantObjId">PID object, for which props list will be taken.</param>
        /// <returns>PnPClassName of plantObjId object.</returns>
        public string? GetCatalogPartClassName(PlantObjectId plantObjId)
        {
            bool psdError = false;
            DataView? catalogData = null;
            try
            {
                try
                {
                    // Any failure while generating the catalog data is logged and turned into a
                    // null result, so callers see "no class name" rather than an exception.
                    catalogData = GenerateCatalogData(plantObjId, out psdError);
                }
                catch (Exception ex)
                {
                    Log.Error($"[{nameof(GetCatalogPartClassName)}]", ex);
                    return null;
                }

                // rowNr is the index of the object's row in the view, with -1 meaning no row was
                // found; the status decides whether that row may be read.
                CatalogDataStatus catalogStatus = GetObjectCatalogStatus(catalogData, plantObjId, out int rowNr);
                // A class name is read only when the catalog data is fully assigned and a concrete
                // row exists; every other status yields null.
                if (catalogStatus != CatalogDataStatus.CatalogDataAssigned || catalogData == null || rowNr == -1)
                    return null;

                // Reads the PartPnPClassName column of that row. The next check treats an empty
                // value the same as a missing one, so callers never receive an empty string.
                string? partClassName = catalogData[rowNr]["PartPnPClassName"]?.ToString();
                if (string.IsNullOrEmpty(partClassName))
                    return null;

                return partClassName;
            }
            finally
            {
                // Runs on every exit, including the early returns above, so the generated view is
                // always disposed. A failure during disposal is logged and not rethrown.
                if (catalogData != null)
                {
                    try
                    {
                        catalogData.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"[{nameof(GetObjectCatalogStatus)}] - caught ex", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Gets PnPClassName property's value. Class in P3D gets assigned,
        /// finds the related class description in Catalog and writes its'
        /// values to P&amp;ID object class properties, defined in the configuration.
        /// </summary>
        /// <param name="plantObjId">PID object, for which props will be generated.</param>
        /// <param name="isNewObject">Is it new Object.</param>
        /// <param name="isUserInitiated">Is it  UserInitiated.</param>
        /// <param name="autopipe">Is it autopipe.</param>
        public void AssignCatalogData(PlantObjectId plantObjId, bool isNewObject, bool isUserInitiated, bool autopipe)
        {
            // Without an active document there is nothing to run the flow against, so the call
            // returns without any message.
            Document? doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return;
            }

            // A non-null _specFlow means a flow is still in progress. A second request during that
            // time is ignored rather than queued.
            if (_specFlow != null)
            {
                // Already running the same!
                return;
            }

            // When catalog data is disabled, only user-initiated calls get an explanatory dialog;
            // automatic calls, such as those for new objects, return silently.
            if (!_specDrivenLinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                if (isUserInitiated)
                {
                    string instructionTitle = PlantToolsResources.Msg_CatalogDataNotEnabled_MainInstruction;
                    string instructionContent = PlantToolsResources.Msg_CatalogDataNotEnabled_Content0;
                    string add = "|";
                    // Joining a one-item list yields just instructionContent; the "|" separator
                    // only takes effect when several content lines are passed.
                    string instructionDetails = 
                        string.Join(add, new List<string> { instructionContent });

                    GenericDialog.ShowInfo(919, instructionTitle, instructionDetails);
                }

                return;
            }

            // The requested object becomes the single entry of the object list that SpecFlow
            // processes.
            SpecFlowObjectData mainObject = new(plantObjId, isNewObject, true, autopipe);
            List<SpecFlowObjectData> plantObjects = new() { mainObject };

            try
            {
                // The field is assigned before Start, so the guard above already rejects
                // re-entrant calls made while the flow starts.
                _specFlow = new SpecFlow(this.PidProjectPartMng, doc, this, isUserInitiated, plantObjects);
                // The handler is attached before Start, so a completion raised while the flow
                // starts is not missed.
                _specFlow.Completed += OnSpecFlow_Completed;
                _specFlow.Start(out bool specRefUpdateFlowLaunched);
                // When Start reports that no flow was launched, the field is cleared at once so
                // the guard does not block later requests.
                if (!specRefUpdateFlowLaunched)
                {
                    // CleanUp
                    CleanUpCurrentSpecFlow();
                }
            }
            catch (Exception)
            {
                // CleanUp
                CleanUpCurrentSpecFlow();
                // The exception is rethrown only after cleanup, so a failed start never leaves
                // _specFlow set.
                throw;
            }
        }

        /// <summary>
        /// Gets through all props in class description, compares with PID
        /// object's class properties, and validates if the object needs
        /// a catalog data update. 
        /// </summary>
        /// <param name="plantObjId">PID object for which props are available.</param>
        /// <returns>Enum for CatalogDataStatus, for each status there is icon with sign.</returns>
        public CatalogDataStatus GetObjectCatalogStatus(PlantObjectId plantObjId)
        {
            bool psdError = false;
            DataView? catalogData = null;
            try
            {
                try
                {
                    // Unlike GetCatalogPartClassName, a failure here is only logged. Evaluation
                    // then continues with a null view, and the three-argument overload decides the
                    // status for that case.
                    catalogData = GenerateCatalogData(plantObjId, out psdError);
                }
                catch (Exception ex)
                {
                    Log.Error($"[{nameof(GetObjectCatalogStatus)}]", ex);
                }

                // Only the status is returned; the row index found along the way is discarded.
                return GetObjectCatalogStatus(catalogData, plantObjId, out int rowNr);
            }
            finally
            {
                if (catalogData != null)
                {
                    try
                    {
                        catalogData.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"[{nameof(GetObjectCatalogStatus)}] - caught ex", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Links PID with related P3D object. Gets and validates selected objects, and
        /// evokes methods for connection and property transfers.
        /// </summary>
        /// <param name="pidPoi">PID object ID in PIDDataLinksManager.</param>
        public void LinkPIDWithP3DObject(PlantObjectId pidPoi)
        {
            // Prompts the user to pick the Plant 3D counterpart of a P&ID object and links them. A
            // single asset links to one inline component or fastener. A line links to the pipes,
            // elbows and bends picked, then to their pipeline group. A pipeline group links to the
            // group of the first pipe picked.
            Document? doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                Log.Warn("No active drawing.");
                return;
            }

            // Linking only works from a drawing of the Piping project part, because the selection
            // below is made in that drawing.
            if (!ProjectManager.DoesDocumentBelongToPipingProjectPart(doc))
            {
                throw new PSDException(PlantToolsResources.Msg_DrawingNotpartof3D);
            }

            DataLinksManager p3DDataLinksMng = this.PipingDataLinksMng;
            if (p3DDataLinksMng == null)
            {
                throw new PSDException(PlantToolsResources.Msg_PipingNotAvailable);
            }

            DataLinksManager pidDataLinksMng = this.PidDataLinksMng;

            // This P3D property stores the PnPID of the linked P&ID object. Connecting and
            // unlinking both depend on it, so it must be configured first.
            if (String.IsNullOrEmpty(_specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
            {
                throw new PSDException(PlantToolsResources.Msg_3DpropForPnPID_notDefined);
            }

            bool pidIsLine = PidProjectPartMng.IsObjectOfType(pidPoi, "Lines");
            bool pidIsPlg = PidProjectPartMng.IsObjectOfType(pidPoi, "PipeLineGroup");

            // A non-empty valid class name from the configuration marks the object as a single
            // linkable asset. Because this flag is tested first below, an object that is also a
            // line or group takes the single-object branch.
            bool canIsoAssetConnect = !string.IsNullOrWhiteSpace(_specDrivenLinkConfig.GetValidClassName(pidDataLinksMng, pidPoi));
            if (canIsoAssetConnect || pidIsLine || pidIsPlg)
            {
                Editor ed = doc.Editor;
                // Passing an empty array clears any pickfirst selection, so GetSelection always
                // prompts instead of reusing objects that were already selected.
                ObjectId[] idArray = new ObjectId[0];
                ed.SetImpliedSelection(idArray);
                // AllowSubSelections lets the user pick a port subentity of a connector, which the
                // connector branch below needs to identify the port.
                PromptSelectionOptions pso = new PromptSelectionOptions() { AllowDuplicates = false, AllowSubSelections = true };
                if (pidIsLine || pidIsPlg)
                    pso.MessageForAdding = "\nSelect 3D pipe(s):";
                else
                {
                    // Assets take a single pick; lines and pipeline groups accept several pipes.
                    pso.SingleOnly = true;
                    pso.MessageForAdding = "\nSelect 3D object:";
                }

                PromptSelectionResult psr = ed.GetSelection(pso);
                // Any status other than OK, such as a cancel, ends the command without a message.
                if (psr.Status != PromptStatus.OK)
                {
                    // Canceled by user..
                    return;
                }

                SelectionSet ss = psr.Value;

                if (ss != null && ss.Count > 0)
                {
                    if (canIsoAssetConnect)
                    {
                        // Only the first selected object is used, which matches the SingleOnly
                        // prompt for assets.
                        SelectedObject so = ss[0];
                        ObjectId p3dObjectId = so.ObjectId;

                        int tmpP3dObjRow = -1;
                        using (Transaction t = doc.TransactionManager.StartTransaction())
                        {
                            Connector? connector = t.GetObject(p3dObjectId, OpenMode.ForRead) as Connector;
                            if (connector != null)
                            {
                                SelectedSubObject[]? soSubEntitys = so.GetSubentities();
                                if (soSubEntitys != null)
                                {
                                    // Each picked subentity's index is used as the port number,
                                    // and the connector id plus port form a PpObjectId whose row
                                    // is looked up. When several subentities are picked, the last
                                    // one overwrites the row.
                                    foreach (SelectedSubObject subent in soSubEntitys)
                                    {
                                        FullSubentityPath fullPath = subent.FullSubentityPath;
                                        SubentityId subEntityId = fullPath.SubentId;
                                        IntPtr idIndex = subEntityId.IndexPtr;
                                        int portNum = idIndex.ToInt32();

                                        PpObjectId ppId;
                                        ppId = p3DDataLinksMng.MakeAcPpObjectId(connector.Id, portNum);
                                        tmpP3dObjRow = p3DDataLinksMng.FindAcPpRowId(ppId);
                                    }
                                }
                            }
                            else
                            {
                                // A non-connector entity maps straight to its data row.
                                tmpP3dObjRow = p3DDataLinksMng.ObjectIdToRowId(p3dObjectId);
                            }
                        }

                        // Still -1 when nothing resolved, for example a connector picked with no
                        // subentity; the method then ends silently.
                        if (tmpP3dObjRow != -1)
                        {
                            bool isPipeRunComponent = p3DDataLinksMng.IsObjectOfType(tmpP3dObjRow, "PipeRunComponent");
                            bool isBolt = p3DDataLinksMng.IsObjectOfType(tmpP3dObjRow, "Fasteners");
                            // Assets may only link to pipe run components or fasteners; anything
                            // else shows an info dialog and aborts before any data is written.
                            if (!(isPipeRunComponent || isBolt))
                            {
                                string instructionTitle = PlantToolsResources.Msg_InlineAssetToPipeRunComponent_MainInstruction;
                                string instructionContent = PlantToolsResources.Msg_InlineAssetToPipeRunComponent_Content0;
                                string add = "|";
                                string instructionDetails = string.Join(add, new List<string> { instructionContent });

                                GenericDialog.ShowInfo(920, instructionTitle, instructionDetails);
                                return;
                            }
                            // Every branch that writes link data calls UpdateEntity on the row
                            // first, then connects the objects and then transfers properties, in
                            // that order.
                            PSDUtils.UpdateEntity(p3DDataLinksMng, tmpP3dObjRow);
                            this.ConnectPIDAndP3DObjects(pidPoi, tmpP3dObjRow);
                            this.TransferPropertiesFromPIDToP3D(pidPoi, tmpP3dObjRow);
                            return;
                        }
                    }
                    else if (pidIsLine)
                    {
                        // Line branch: only Pipe, Elbow and PipeBend rows are collected, and other
                        // picked objects are silently ignored.
                        List<int> tmpP3dObjRows = new();
                        foreach (ObjectId objectId in ss.GetObjectIds())
                        {
                            int tmpP3dObjRow = p3DDataLinksMng.ObjectIdToRowId(objectId);
                            if (p3DDataLinksMng.IsObjectOfType(tmpP3dObjRow, "Pipe") || 
                                p3DDataLinksMng.IsObjectOfType(tmpP3dObjRow, "Elbow") ||
                                p3DDataLinksMng.IsObjectOfType(tmpP3dObjRow, "PipeBend"))
                            {
                                tmpP3dObjRows.Add(tmpP3dObjRow);
                            }
                        }

                        int tmpP3dLinkObjRow = -1;
                        if (tmpP3dObjRows.Count > 0)
                        {
                            // Each qualifying part is connected and receives the P&ID properties.
                            // The first row is also remembered, because it is used to find the
                            // pipeline group.
                            foreach (int tmpP3dObjRow in tmpP3dObjRows)
                            {
                                PSDUtils.UpdateEntity(p3DDataLinksMng, tmpP3dObjRow);
                                this.ConnectPIDAndP3DObjects(pidPoi, tmpP3dObjRow);
                                this.TransferPropertiesFromPIDToP3D(pidPoi, tmpP3dObjRow);
                                if (tmpP3dLinkObjRow < 0)
                                {
                                    tmpP3dLinkObjRow = tmpP3dObjRow;
                                }
                            }
                            // True whenever the list is non-empty, so a successful line link
                            // always continues to the pipeline group.
                            if (tmpP3dLinkObjRow > -1)
                            {
                                this.LinkPIDWithP3DPipelineGroup(pidPoi, tmpP3dLinkObjRow, pidIsPlg);
                                return;
                            }
                        }
                        else
                        {
                            string instructionTitle = PlantToolsResources.Msg_PipeLineSegmentToPipe_MainInstruction;
                            string instructionContent = PlantToolsResources.Msg_PipeLineSegmentToPipe_Content0;
                            string add = "|";
                            string instructionDetails = string.Join(add, new List<string> { instructionContent });

                            GenericDialog.ShowInfo(921, instructionTitle, instructionDetails);
                            return;
                        }
                    }
                    else if (pidIsPlg)
                    {
                        // Pipeline-group branch: only Pipe rows qualify, and only the first pipe's
                        // group is linked; the pipes themselves are not connected one by one.
                        List<int> tmpP3dObjRows = new();
                        foreach (ObjectId objectId in ss.GetObjectIds())
                        {
                            int tmpP3dObjRow = p3DDataLinksMng.ObjectIdToRowId(objectId);

                            if (p3DDataLinksMng.IsObjectOfType(tmpP3dObjRow, "Pipe"))
                            {
                                tmpP3dObjRows.Add(tmpP3dObjRow);
                            }
                        }

                        if (tmpP3dObjRows.Count > 0)
                        {
                            // The first pipe stands in for its whole P3D pipeline group;
                            // LinkPIDWithP3DPipelineGroup resolves the group from it.
                            this.LinkPIDWithP3DPipelineGroup(pidPoi, tmpP3dObjRows[0], pidIsPlg);
                            return;
                        }
                        else
                        {
                            string instructionTitle = PlantToolsResources.Msg_PipeLineSegmentToPipe_MainInstruction;
                            string instructionContent = PlantToolsResources.Msg_PipeLineSegmentToPipe_Content0;
                            string add = "|";
                            string instructionDetails = string.Join(add, new List<string> { instructionContent });

                            GenericDialog.ShowInfo(921, instructionTitle, instructionDetails);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links the P&amp;ID object with the P3D pipeline group of the given P3D row:
        /// - if the pipeline group has no linked P&amp;ID object yet, the connect process is triggered
        ///     (for a pipe, the P&amp;ID pipeline group of the pipe is used)
        /// - if the pipeline group is already linked, nothing happens
        /// </summary>
        /// <param name="pidPoi">PID object ID in PIDDataLinksManager.</param>
        /// <param name="tmpPlgLinkRowId">P3D Row ID.</param>
        /// <param name="isPidIsPlg">Whether the PID object is a pipeline group.</param>
        private void LinkPIDWithP3DPipelineGroup(PlantObjectId pidPoi, int tmpPlgLinkRowId, bool isPidIsPlg)
        {
            try
            {
                // Resolves the P3D pipeline group row that owns the given part row.
                int plgRowId = PipingProjectPartMng.GetPartPipeLineGroup(tmpPlgLinkRowId);

                PlantObjectId pidLinkPoi = pidPoi;
                // An empty link property means the group is not linked yet. An already linked
                // group is left unchanged, so an existing link is never overwritten here.
                if (String.IsNullOrEmpty(
                    PipingDataLinksMng.GetObjectProperty(plgRowId, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out PnPRow plgLinkRow)))
                {
                    // It was not linked before so we connect pid and p3d pipe group.
                    if (pidPoi.IsValid && !isPidIsPlg)
                    {
                        // In case we link a pipe we have to use the pipeline group as this is the "parent" of the pipe.
                        int pidPlgRow = PidProjectPartMng.GetPipeLineGroupId((int)pidPoi.RowId);
                        // Replaces the P&ID pipe with its P&ID pipeline group, wrapped as a new
                        // placed PlantObjectId, so group links to group.
                        pidLinkPoi = GetNewPlantObjectId(pidPlgRow, PlantObjectType.Placed);
                    }

                    this.ConnectPIDAndP3DObjects(pidLinkPoi, plgRowId);
                    this.TransferPropertiesFromPIDToP3D(pidLinkPoi, plgRowId);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown unchanged for the caller to report.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the link to a P&amp;ID object by clearing the configured PnPID property on every
        /// P3D row that stores that object's PnPID. Lines also search connectors, and the pipeline
        /// group table serves as a fallback.
        /// </summary>
        public void UnLinkPIDFromP3DObject(PlantObjectId pidPoi)
        {
            Document? doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                Log.Warn("No active drawing.");
                return;
            }

            if (!ProjectManager.DoesDocumentBelongToPipingProjectPart(doc))
            {
                throw new PSDException(PlantToolsResources.Msg_DrawingNotpartof3D);
            }

            DataLinksManager p3DDataLinksMng = this.PipingDataLinksMng;
            if (p3DDataLinksMng == null)
            {
                throw new PSDException(PlantToolsResources.Msg_PipingNotAvailable);
            }

            if (String.IsNullOrEmpty(_specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
            {
                throw new PSDException(PlantToolsResources.Msg_3DpropForPnPID_notDefined);
            }

            // Builds the PnPID string in the form the link property stores it. Single quotes are
            // doubled so the value can sit inside the quoted filter; for example a value a'b
            // becomes a''b. A null result becomes an empty string.
            string pidObjectPnPID = PSDUtils.FormatPnPID(pidPoi, PidProjectPartMng);
            string escapedPnPID = pidObjectPnPID?.Replace("'", "''") ?? string.Empty;

            try
            {
                PnPDatabase objDB = p3DDataLinksMng.GetPnPDatabase();

                // Produces a filter of the form Property='value', matched against the link
                // property column.
                string sFilter = string.Format("{0}='{1}'", _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, escapedPnPID);
                List<string> tablesForSearch = new() { "EngineeringItems" };
                // Lines are also searched in P3dConnector, besides EngineeringItems, which is
                // always searched.
                if (this.PidProjectPartMng.IsLine(pidPoi))
                {
                    tablesForSearch.Add("P3dConnector");
                }

                foreach (string tableName in tablesForSearch)
                {
                    PnPTable plgLinkTable = objDB.Tables[tableName];

                    // When a table has no matches, the search falls back to P3dLineGroup.
                    // plgLinkTable is replaced too, so the NPO search below then runs against the
                    // line group table.
                    PnPRow[] objRowArray = plgLinkTable.Select(sFilter);
                    if (objRowArray == null || objRowArray.Length == 0)
                    {
                        plgLinkTable = objDB.Tables["P3dLineGroup"];
                        objRowArray = plgLinkTable.Select(sFilter);
                    }

                    if (objRowArray.Length != 0)
                    {
                        foreach (PnPRow objRow in objRowArray)
                        {
                            int rowId = objRow.RowId;
                            PSDUtils.UpdateEntity(p3DDataLinksMng, objRow.RowId);
                            // The link is cleared by writing null to the property, after
                            // UpdateEntity has been called on the row.
                            PipingDataLinksMng.SetObjectProperty(rowId, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, null);
                        }
                        // Raised once for each searched table that had matches, so a line can
                        // raise it more than once.
                        ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(pidPoi));
                    }
                    else
                    {
                        // The second filter searches for a stored value of the form 'NPO '
                        // followed by the PnPID. For a PnPID X the filter reads Property='NPO X'.
                        string pidObjectPnPIDforNPO = $"{_specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty}='{"NPO"} {escapedPnPID}'"; // For NPO lines this is the case
                        objRowArray = plgLinkTable.Select(pidObjectPnPIDforNPO);

                        if (objRowArray != null && objRowArray.Length != 0)
                        {
                            foreach (PnPRow objRow in objRowArray)
                            {
                                int rowId = objRow.RowId;
                                PSDUtils.UpdateEntity(p3DDataLinksMng, objRow.RowId);
                                PipingDataLinksMng.SetObjectProperty(rowId, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, null);
                            }
                            ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(pidPoi));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void ShowAttributeFlowTaskList()
        {
            // A null list means there are no stored attribute flow tasks; the user is told so and
            // no form is shown.
            AttributeFlowTaskList? taskList = GetAttributeFlowTaskListManger().GetAttributeFlowTaskList(false);
            if (taskList is null)
            {
                string taskListNotFound = PlantToolsResources.Msg_AttribFlow_NoTask_MainInstruction;
                string instructionDetails = PlantToolsResources.Msg_AttribFlow_NoTask_Content0;
                string instructionContent = string.Join("|", new List<string> { instructionDetails });

                GenericDialog.ShowInfo(922, taskListNotFound, instructionContent);
                return;
            }

            try
            {
                AttributeFlowTaskListForm attributeFlowTaskList = new(PidProjectPartMng, taskList);

                // The flag stays set while the modal task list is open. It is cleared before the
                // chosen drawing's tasks run, and again in finally on every exit path.
                _openActivateDwgForAttributeFlow = true;
                if (attributeFlowTaskList.ShowDialog() == DialogResult.Yes)
                {
                    _openActivateDwgForAttributeFlow = false;
                    int selectedDwgId = attributeFlowTaskList.SelectedDwgId;
                    // -1 means no drawing was chosen in the form.
                    if (selectedDwgId != -1)
                    {
                        try
                        {
                            // Failures while running the stored tasks are reported by this inner
                            // handler, so they do not reach the outer one that covers building and
                            // showing the form.
                            RunStoredAttributeFlowTasksForDwg(selectedDwgId);
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"[{nameof(ShowAttributeFlowTaskList)}] - caught ex", ex);

                            GenericDialog.ShowError(923, PlantToolsResources.ErrorText, $"[{nameof(ShowAttributeFlowTaskList)}] (2) - {ex.Message}", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[{nameof(ShowAttributeFlowTaskList)}] - caught error", ex);

                GenericDialog.ShowError(924, PlantToolsResources.ErrorText, $"[{nameof(ShowAttributeFlowTaskList)}] (2) - {ex.Message}", ex);
            }
            finally
            {
                _openActivateDwgForAttributeFlow = false;
            }
        }

        /// <summary>
        /// Return the PID db object of the drawing holding the given object.
        /// </summary>
        /// <param name="pidProjectPartMng">PidProjectPartManager.</param>
        /// <param name="plantObjId">PlantObjectId.</param>
        public static Database? OpenPidDrawingIfNeeded(PidProjectPartManager pidProjectPartMng, PlantObjectId plantObjId, out Document? pidDoc, Document? keepdDocActive = null, bool isCtrlActivation = true)
        {
            // An invalid object id returns null with pidDoc set to null; otherwise the call goes
            // through the row-id overload.
            pidDoc = null;

            Database? pidDbb = null;
            if (plantObjId.IsValid)
            {
                int rowId = (int)plantObjId.RowId;
                pidDbb = OpenPidDrawingIfNeeded(pidProjectPartMng, rowId, out pidDoc, keepdDocActive, isCtrlActivation);
            }
            return pidDbb;
        }

        /// <summary>
        /// Return the PID db object, if it was opened in this function.
        /// </summary>
        /// <param name="pidProjectPartMng">PidProjectPartManager.</param>
        /// <param name="objectRowId">int.</param>
        public static Database? OpenPidDrawingIfNeeded(PidProjectPartManager pidProjectPartMng, int objectRowId, out Document? pidDoc, Document? keepdDocActive = null, bool isCtrlActivation = true)
        {
            pidDoc = null;
            Database? pidDbb = null;
            // A null manager or a negative row returns null without touching any drawing.
            if (pidProjectPartMng != null && objectRowId > -1)
            {
                // Finds the P&ID drawing that holds the row, then opens it through the drawing-id
                // overload.
                int dwgId = pidProjectPartMng.DataLinksManager.GetObjectDrawing(objectRowId);
                pidDbb = OpenPidDrawingIfNeeded(dwgId, pidProjectPartMng, out pidDoc, keepdDocActive, isCtrlActivation);
            }
            return pidDbb;
        }

        /// <summary>
        /// Return the PID db object, if it was opened in this function.
        /// </summary>
        public static Database? OpenPidDrawingIfNeeded(int dwgId, PidProjectPartManager pidProjectPartMng, out Document? pidDoc, Document? keepdDocActive = null, bool isCtrlActivation = true)
        {
            // Returns the database of P&ID drawing dwgId. An open drawing is taken from the data
            // links manager. A closed one is downloaded first in collaboration projects, then
            // opened when isCtrlActivation is true. Returns null, with pidDoc null, for a null
            // manager, a negative id, or a closed drawing when isCtrlActivation is false.
            pidDoc = null;
            Database? pidDbb = null;
            if (pidProjectPartMng != null && dwgId > -1)
            {
                DataLinksManager pidDataLinksMng = pidProjectPartMng.DataLinksManager;
                bool pidDwgIsOpened = pidDataLinksMng.IsDrawingOpened(dwgId);

                _ = ResolveDrawingFilePath(dwgId);

                if (!pidDwgIsOpened)
                {
                    // In a collaboration project the drawing file is downloaded before opening.
                    // The wait form is shown during the download and is closed in finally even if
                    // the download throws.
                    if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                    {
                        PnPProjectDrawing? projectFile = pidProjectPartMng.Project.GetProjectItem(dwgId) as PnPProjectDrawing;
                        if (projectFile != null)
                        {
                            SplashScreenManager waitScreen = new(null, typeof(WaitFormDlg), true, true);
                            try
                            {
                                waitScreen.ShowWaitForm();
                                waitScreen.SetWaitFormLocation();
                                waitScreen.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                                waitScreen.SetWaitFormDescription(
                                    string.Format(
                                        PlantToolsResources.DownloadingProgress, projectFile.Title));

                                CollaborationUtils.Download(projectFile, false);
                            }
                            finally
                            {
                                waitScreen.CloseWaitForm();
                            }
                        }
                    }

                    // With isCtrlActivation false, a closed drawing is not opened and the method
                    // returns null even though the drawing exists.
                    if (isCtrlActivation)
                    {
                        string pidDbFileName = pidProjectPartMng.GetDrawingFilePath(dwgId);
                        // The second argument opens the drawing read-only. Opening it can make it
                        // the active document, so the previously active one is restored below when
                        // it is supplied.
                        pidDoc = Application.DocumentManager.Open(pidDbFileName, true);
                        pidDbb = pidDoc?.Database;
                        // keep the previously active document active
                        if (keepdDocActive != null)
                        {
                            Application.DocumentManager.MdiActiveDocument = keepdDocActive;
                        }
                    }
                }
                else
                {
                    // An already open drawing is reused, and its document is looked up from the
                    // database.
                    pidDbb = pidDataLinksMng.GetDrawing(dwgId);
                    pidDoc = Application.DocumentManager.GetDocument(pidDbb);
                }
            }
            return pidDbb;
        }

        /// <summary>
        /// Looks up drawing dwgId in the PnId project part and returns its resolved workspace file
        /// path. Returns null when the project part or the drawing item is not found.
        /// </summary>
        private static string ResolveDrawingFilePath(int dwgId)
        {
            Project pidProject = PlantApplication.ProjectPart("PnId");
            PnPProjectDrawing? projectFile = pidProject?.FindProjectItem(dwgId) as PnPProjectDrawing;
            if (projectFile is null)
            {
                return null;
            }

            return pidProject.GetResolvedWorkspaceFilePath(projectFile);
        }
    }
}
