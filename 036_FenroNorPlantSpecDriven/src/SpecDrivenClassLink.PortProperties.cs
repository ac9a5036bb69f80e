/*
 * Reads and writes P&ID asset data for port-level attribute flow: it builds per-port property
 * names, obtains a writable drawing document, finds the line segments attached to an asset's
 * ports, and copies pipe sizes and spec from those segments into the asset. All four members read
 * their rules from _specDrivenLinkConfig, and the last two work through PidDataLinksMng and
 * PidProjectPartMng. GetConnectedLines and UpdateSize2AndSize3AndSpec both take a Document that
 * holds the object. OpenDocumentIfRequired is the member here that turns a drawing id into such a
 * document. UpdateSize2AndSize3AndSpec also stores its branch-symbol result in the IsBranchSymbol
 * member rather than returning it.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        #region IBaseLink Members

        /// <summary>
        /// Maps a zero-based port index (0 to 3) to the configured prefix and suffix for ports 1 to
        /// 4, and wraps the given property name in them. For example, with a Port2Prefix of "P2_"
        /// and an empty suffix, index 1 and "Size" give "P2_Size". The return value tells whether
        /// the index was one of the four known ports.
        /// </summary>
        internal bool GetAssetPropertyName(int index, string propertyName, out string assetPropertyName)
        {
            // The out value is assigned on every path, so callers can read it even when the method
            // returns false.
            assetPropertyName = null;
            bool found = false;
            string suffix = null;
            string prefix = null;
            // Indices outside 0..3 match no branch, so prefix and suffix stay null and found stays
            // false.
            if (index == 0)
            {
                prefix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Prefix;
                suffix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port1Suffix;
                found = true;
            }
            else if (index == 1)
            {
                prefix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Prefix;
                suffix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port2Suffix;
                found = true;
            }
            else if (index == 2)
            {
                prefix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Prefix;
                suffix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port3Suffix;
                found = true;
            }
            else if (index == 3)
            {
                prefix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Prefix;
                suffix = _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Port4Suffix;
                found = true;
            }
            // C# string concatenation treats null as empty. An unknown index therefore yields the
            // bare property name, and a missing prefix or suffix in the configuration simply drops
            // out.
            assetPropertyName = prefix + propertyName + suffix;
            // True only for indices 0 to 3. The name built above is returned for any index, so
            // callers should check this flag before using it.
            return found;
        }

        /// <summary>
        /// Returns the document for a project drawing id and activates it or opens it as needed. It
        /// returns null after showing an error when the drawing is not in the project, its file is
        /// missing, a collaboration check-out fails, the open throws, or the user stops retrying a
        /// read-only open. A drawing that is already open is returned as it is. A drawing opened
        /// here is only kept if it ended up writable.
        /// </summary>
        private Document OpenDocumentIfRequired(int dwgId)
        {
            Document doc = null;
            // An already-open drawing is reused rather than opened a second time; only its
            // database is looked up.
            if (PidDataLinksMng.IsDrawingOpened(dwgId))
            {
                // Get the CAD document (just in case we need to display it)
                var db = PidDataLinksMng.GetDrawing(dwgId);
                // The AutoCAD document manager maps the drawing's database back to its Document.
                doc = Application.DocumentManager.GetDocument(db);
                // Make it the active document if required
                if (Application.DocumentManager.MdiActiveDocument != doc)
                {
                    // Activation is only done when the drawing is not already the active document,
                    // so an active drawing is left untouched.
                    Application.DocumentManager.MdiActiveDocument = doc;
                }
            }
            else // open the Autocad Drawing
            {
                // The drawing is not open, so its file location comes from the project's record
                // for this id.
                PnPProjectDrawing dwg = PidProjectPartMng.Project.GetDwgFile(dwgId);
                // Without a project record or a resolved path there is nothing to open, and the
                // method reports an error and falls through to return null.
                if (dwg == null || string.IsNullOrEmpty(dwg.ResolvedFilePath))
                {
                    // this case  should never happen. all the Pnid drawings must be  stored in the project;
                    // if assets from a not opened drawing were found
                    // just show an error message to the user
                    string drwName = dwg == null ? $"PnPID={dwgId}" : PidProjectPartMng.GetDrawingDisplayName(dwgId);
                    // Dialog text is built from resource strings, and the same content is also
                    // written to the log.
                    string messageMainInstraction = PlantToolsResources.Msg_DwgNotFoundInProject_MainInstruction;

                    string messageContent0 = string.Format(PlantToolsResources.Msg_DwgNotFoundInProject_Content0, drwName);

                    // Joining a one-element list returns that element unchanged; the "|" separator
                    // only appears when several content parts are passed, as in the file-not-found
                    // case further down.
                    string messageContent = string.Join("|", new List<string> { messageContent0 });

                    GenericDialog.ShowError(932, messageMainInstraction, messageContent);
                    Log.Error(messageContent);
                }
                else
                {
                    // Taken before any collaboration download so that non-collaboration projects
                    // use the project path directly.
                    string filePath = dwg.ResolvedFilePath;
                    // In collaboration projects the local copy may not exist yet, so it is
                    // downloaded and checked out before opening, behind a wait form.
                    if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                    {
                        // The wait form is created here and closed in the finally block below, so
                        // it also closes on the early return and when the download throws.
                        var progressWait = new SplashScreenManager(null, typeof(WaitFormDlg), true, true);
                        try
                        {
                            progressWait.ShowWaitForm();
                            progressWait.SetWaitFormLocation();
                            progressWait.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                            progressWait.SetWaitFormDescription(string.Format(PlantToolsResources.DownloadingProgress, dwg.Title));
                            // The download can change what ResolvedFilePath points to, which is
                            // why the path is read again on the next line.
                            CollaborationUtils.Download(dwg, false);
                            // Refreshed so that both existence checks below use the path as it
                            // stands after the download.
                            filePath = dwg.ResolvedFilePath;
                            // Check-out is only attempted when the download produced a file. If it
                            // did not, the later existence check shows the file-not-found error
                            // instead.
                            if (File.Exists(filePath))
                            {
                                progressWait.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                                // The second argument is passed as true; its effect lives in
                                // CollaborationUtils.
                                if (!CollaborationUtils.CheckOutDrawing(dwg, true))
                                {
                                    // A failed check-out ends the method with doc still null, and
                                    // the drawing is not opened. The finally block still closes
                                    // the wait form.
                                    return doc;
                                }
                            }
                        }
                        finally
                        {
                            // Runs on normal completion, on the early return and on exceptions, so
                            // the wait form never stays on screen.
                            progressWait.CloseWaitForm();
                        }
                        
                    }
                    // Reached for both normal and collaboration projects; a missing file at this
                    // point leads to the file-not-found branch.
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            // The false argument to Open is the read-only flag, so the drawing is
                            // requested for writing. The resulting document can still come back
                            // read-only, which is handled next.
                            doc = Application.DocumentManager.Open(filePath, false);
                            // Only writable documents are kept from this path. A read-only result
                            // starts a retry loop driven by the user.
                            if (doc.IsReadOnly)
                            {
                                // When Collaboration, sometimes the server said the drawing is OK to Check In; however when opening the dwg locally we get the Read Only license!!
                                string drwName = _prjMng.PidProjectPartManager.GetDrawingDisplayName(dwgId);
                                string messageMainInstraction = PlantToolsResources.Msg_CouldNotOpenInWriteMode_Retry_MainInstruction;
                                string messageContent0_line0 = string.Format(PlantToolsResources.Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0, drwName);
                                string messageContent0_line1 = PlantToolsResources.Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1;

                                // The two message lines are joined with a newline into one content
                                // block and then wrapped as a single "|" part.
                                string retryCheckinMsg0 = string.Join(Environment.NewLine, new List<string> { messageContent0_line0, messageContent0_line1 });
                                string retryCheckinMsg = string.Join("|", new List<string> { retryCheckinMsg0 });

                                // Try several times.. to re open the dwg.
                                while (doc.IsReadOnly
                                    && GenericDialog.ShowYNQuestion(933, messageMainInstraction, retryCheckinMsg) == DialogResult.Yes)
                                {
                                    // Each Yes answer asks AutoCAD to upgrade the open to write
                                    // mode. The loop ends as soon as the document becomes writable
                                    // or the user answers No.
                                    doc.UpgradeDocOpen();
                                }
                                // The user declined while the drawing was still read-only, so the
                                // document is closed without saving and null is returned.
                                if (doc.IsReadOnly)
                                {
                                    // The document is discarded rather than saved because it was
                                    // only opened by this method.
                                    doc.CloseAndDiscard();
                                    doc = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from opening or upgrading lands here. The file path
                            // and the exception message go into the dialog, and the exception is
                            // passed on to the dialog and the log.
                            string messageMainInstraction = PlantToolsResources.Msg_CouldNotOpenDwg_MainInstruction;
                            string messageContent0_line0 = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line0, filePath);
                            string messageContent0_line1 = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line1, ex.Message);
                            string messageContent0 = string.Join(Environment.NewLine, new List<string> { messageContent0_line0, messageContent0_line1 });
                            string messageContent = string.Join("|", new List<string> { messageContent0 });

                            GenericDialog.ShowError(934, messageMainInstraction, messageContent, ex);
                            Log.Error(messageContent, ex);
                        }
                    }
                    else
                    {
                        // The resolved path does not exist on disk, either in a plain project or
                        // because a collaboration download produced no file.
                        string messageMainInstraction = PlantToolsResources.Msg_DwgFileNotFound_MainInstruction;
                        string messageContent0 = string.Format(PlantToolsResources.Msg_DwgFileNotFound_Content0, filePath);
                        string messageContent1 = PlantToolsResources.Msg_DwgFileNotFound_Content1;

                        // Two content parts give "content0|content1".
                        string messageContent = string.Join("|", new List<string> { messageContent0, messageContent1 });

                        GenericDialog.ShowError(935, messageMainInstraction, messageContent);
                        Log.Error(messageContent);
                    }
                }
            }
            // Null on every error path; otherwise the active or newly opened document.
            return doc;
        }
        
        /// <summary>
        /// Builds a fresh LinesConnectedToObject for the asset and fills it with the line segment
        /// at each port, then returns its HasConnectedLines value. Segments are only collected for
        /// two-port asset types (valve, port, instrument, OPC instrument, solenoid valve), and only
        /// when the attribute-flow settings allow storing values for this asset and property.
        /// Exceptions are logged and rethrown.
        /// </summary>
        private bool GetConnectedLines(Document doc, ObjectId objId, string propertyName, ref LinesConnectedToObject linesConnectedToObject)
        {
            // The ref argument is always replaced, so whatever the caller passed in is discarded.
            linesConnectedToObject = new LinesConnectedToObject();
            linesConnectedToObject.CurrentDocument = doc;
            linesConnectedToObject.CurrentObjectId = objId;
            try
            {
                // Two attachment and segment points within 0.0001 drawing units count as the same
                // point. This applies both to the direct comparisons and, through the Tolerance
                // below, to the utility lookup.
                double epsilon = 0.0001;
                // AutoCAD's Tolerance takes the vector tolerance first (1e-12 here) and the point
                // tolerance second (epsilon).
                Tolerance tolerance = new Tolerance(1 / 1E+12, epsilon);
                // The transaction is only used for reading. It is committed in the finally block
                // on every path, including the early return false.
                using (var transaction = doc.TransactionManager.StartTransaction())
                {
                    try
                    {
                        var asset = transaction.GetObject(objId, OpenMode.ForRead) as Autodesk.ProcessPower.PnIDObjects.Asset;
                        if (asset != null)
                        {
                            // Recorded even when no segments end up collected, so callers can see
                            // how many ports the asset has.
                            linesConnectedToObject.NumberOfAttachmentPoints = asset.AttachmentPoints.Count;
                            // Starts as true and is turned off by either configuration filter
                            // below; segments are only gathered when it survives both.
                            bool connectToSized = true;
                            // With no property name given, the attribute-flow check is skipped
                            // entirely.
                            if (!string.IsNullOrWhiteSpace(propertyName) && _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForPropertiesWithNoAttributeFlow)
                            {
                                // A null result, meaning flow could not be determined, is treated
                                // the same as having attribute flow, so values are stored only
                                // when flow is known to be absent.
                                var attributeFlowProperty = HasAttributeFlowForProperty(asset, propertyName);
                                if (attributeFlowProperty == null ||   // this  case may happen with Plant 3D assets!
                                    attributeFlowProperty == true)
                                {
                                    connectToSized = false;
                                }
                            }
                            // Computed before the filter so that the flag is set on the result
                            // whatever the filter decides.
                            linesConnectedToObject.IsSegmentBreakingSymbol = IsSegmentBreakingSymbol(transaction, asset);
                            // When values are only stored for segment breakers, a non-breaking
                            // asset gets no port segments, but its other fields are still filled.
                            if (_specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.StoreValuesOnlyForSegmentBreakers && !linesConnectedToObject.IsSegmentBreakingSymbol)
                            {
                                connectToSized = false;
                            }
                            // Assets filtered out above, or of any other asset type, leave the
                            // result without port segments and without LineSegmentIds.
                            if (connectToSized)
                            {
                                // Multiport assets will need additional logic to assign the proper connected size to each attachment point.
                                // That is NOT the current case: Valves, Ports and some Instrument  can have only two ports.
                                if (asset.Type == AssetType.Valve || asset.Type == AssetType.Port || asset.Type == AssetType.Instrument || asset.Type == AssetType.OPCInstrument || asset.Type == AssetType.SolenoidValve)
                                {
                                    // Without attachment points no port can be matched; this
                                    // return reports false directly instead of asking the result
                                    // object.
                                    if (asset.AttachmentPoints.Count == 0)
                                    {
                                        return false;
                                    }
                                    else if (asset.AttachmentPoints.Count == 1)
                                    {
                                        // there are some  assets (e.g.Instruments) with only ONE Attachment Point

                                        // search for a LINE segment ENDPOINT close to the Attachment Point
                                        ObjectId attachedLineSegmentId1 = ObjectId.Null;
                                        ObjectId attachedLineSegmentId2 = ObjectId.Null;
                                        // Only the first segment whose end point lies on the
                                        // single attachment point is kept. The next loop does the
                                        // same for start points, so at most one incoming and one
                                        // outgoing segment are found.
                                        foreach (ObjectId lineSegId in asset.LineSegmentIds)
                                        {
                                            var lineSeg = transaction.GetObject(lineSegId, OpenMode.ForRead) as LineSegment;
                                            if (lineSeg != null && PnIdObjectUtils.ArePointsEqual(lineSeg.EndPoint, asset.AttachmentPoints[0], epsilon))
                                            {
                                                attachedLineSegmentId1 = lineSegId;
                                                break;
                                            }
                                        }

                                        // search for a LINE segment START POINT close to the Attachment Point
                                        foreach (ObjectId lineSegId in asset.LineSegmentIds)
                                        {
                                            // The same lookup as above, this time on start points.
                                            var lineSeg = transaction.GetObject(lineSegId, OpenMode.ForRead) as LineSegment;
                                            if (lineSeg != null && PnIdObjectUtils.ArePointsEqual(lineSeg.StartPoint, asset.AttachmentPoints[0], epsilon))
                                            {
                                                attachedLineSegmentId2 = lineSegId;
                                                break;
                                            }
                                        }

                                        // When only one side matched, the other id is
                                        // ObjectId.Null and is still added, so the result holds
                                        // two entries.
                                        if (attachedLineSegmentId1.IsValid || attachedLineSegmentId2.IsValid)
                                        {
                                            // The order is end-point match first, then start-point
                                            // match.
                                            linesConnectedToObject.AddPortLineSegment(attachedLineSegmentId1);
                                            linesConnectedToObject.AddPortLineSegment(attachedLineSegmentId2);
                                        }
                                        else if (attachedLineSegmentId1.IsNull && attachedLineSegmentId2.IsNull && asset.LineSegmentIds.Count == 1)
                                        {
                                            // a common case: the instrument snap to the middle of the line
                                            // then it is inline ned the line segment of the system is breaking it and assigning the line num and size to both parts
                                            LineSegment lineSeg = transaction.GetObject(asset.LineSegmentIds[0], OpenMode.ForRead) as LineSegment;
                                            // This branch covers an asset inside a single segment,
                                            // where no segment end lies on its attachment point.
                                            // The segment counts as connected only when the asset
                                            // is listed among that segment's line objects as an
                                            // inline entity.
                                            if (lineSeg != null)
                                            {
                                                // GetLineObjectCollection is called with null; the
                                                // loop stops at the first line object that is this
                                                // asset.
                                                foreach (LineObject line in lineSeg.GetLineObjectCollection(null))
                                                {
                                                    // Matching on ObjectId alone is not enough; the
                                                    // object must also be an InlineEntity.
                                                    if (line.ObjectId == objId && line as InlineEntity != null)
                                                    {
                                                        // Two entries of the same segment are added so that
                                                        // both sides of the asset report that segment.
                                                        linesConnectedToObject.ClearPortLineSegments(); // clear because no valid id was found
                                                        linesConnectedToObject.AddPortLineSegment(lineSeg.ObjectId);
                                                        linesConnectedToObject.AddPortLineSegment(lineSeg.ObjectId);
                                                        break;
                                                    }
                                                }
                                                
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Search for a LINE segment close to the Attachment Point
                                        foreach (Point3d pt in asset.AttachmentPoints)
                                        {
                                            // Each attachment point is resolved through the shared
                                            // utility with the tolerance above. The result is
                                            // added whatever it is, so port entries keep the order
                                            // of the attachment points.
                                            var lineSegId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, objId, pt, tolerance);
                                            linesConnectedToObject.AddPortLineSegment(lineSegId);
                                        }
                                    }
                                    // Set for each allowed asset type, including the one-point
                                    // case where neither match applied.
                                    linesConnectedToObject.LineSegmentIds = asset.LineSegmentIds;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Committed rather than aborted even after an early return or an exception
                        // inside the block.
                        transaction.Commit();
                    }
                }

                // The result object decides what counts as connected lines.
                return linesConnectedToObject.HasConnectedLines;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Rethrown after logging, so callers still see the original exception and stack.
                throw;
            }
        }

        /// <summary>
        /// Copies the sizes of the pipes connected to an asset into its port size properties, and
        /// copies the spec of those pipes into the asset's spec column. Acquisition modes are
        /// switched to Override where the pipes differ. Assets with two attachment points update
        /// Size1/Size2 and the main Size. Assets with more attachment points update one size per
        /// port and the spec. Reducers, invalid classes and assets with fewer than two points are
        /// left unchanged.
        /// </summary>
        internal void UpdateSize2AndSize3AndSpec(Document doc, ObjectId objId, bool updateSizes, bool updateSpec)
        {
            // Reducers are skipped before anything else is done, including the IsBranchSymbol
            // reset below.
            if (PidProjectPartMng.IsReducer(objId))
            {
                return; // nothing to do for Reducers
            }

            // check if valid Asset
            if (string.IsNullOrWhiteSpace(_specDrivenLinkConfig.GetValidClassName(PidDataLinksMng, objId)))
            {
                // The configuration returns no class name for objects whose class it does not
                // handle.
                return; // not valid Asset
            }
            
            // The row out argument of each GetObjectProperty call below is ignored; only the
            // returned value is used.
            PnPRow row;
            // The P&ID object id is turned into a data row id, and then into a plant object id.
            // The plant object id is the key for all acquisition-mode reads and writes below.
            int rowId = PidDataLinksMng.ObjectIdToRowId(objId);
            PlantObjectId plantObjId = GetNewPlantObjectId(rowId, PlantObjectType.Placed);

            // Reset on each call that gets past the early returns, so it reflects the asset
            // examined by the latest call.
            IsBranchSymbol = false;
            int attachmentPointCount;
            ObjectIdCollection lineSegmentIds;
            Point3dCollection attachmentPoints;
            // Asset data is copied into locals inside this short transaction; all property reads
            // and writes happen afterwards, outside it.
            using (Transaction transaction = doc.TransactionManager.StartTransaction())
            {
                try
                {
                    var asset = transaction.GetObject(objId, OpenMode.ForRead) as Autodesk.ProcessPower.PnIDObjects.Asset;
                    if (asset != null)
                    {
                        // The else return on a non-asset object means these three locals are
                        // assigned on every path that continues past the using block.
                        attachmentPointCount = asset.AttachmentPoints.Count;
                        lineSegmentIds = asset.LineSegmentIds;
                        attachmentPoints = asset.AttachmentPoints;
                        

                        // Check if the item is a BranchSymbol class.
                        // if it is wil be different size for up stream and down stream pipeline; so do not overwrite the size1 property
                        if (_specDrivenLinkConfig != null &&
                            _specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses != null && _specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses.Count > 0)
                        {
                            // check if the class is one of the branch classes
                            IsBranchSymbol = _specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses
                                .Where(o => o.ClassName == asset.ClassName)
                                .FirstOrDefault() != null;
                        }
                    }
                    else return;
                }
                finally
                {
                    transaction.Commit();
                }
            }

            // Guards the segment-count checks below.
            if (lineSegmentIds == null)
            {
                return;
            }

            // Both size branches below need a second attachment point to compare or copy from.
            if (attachmentPointCount <= 1)
            {
                return; // nothing to do: no possibility to check pipeline size for asset with less than two attachment points
            }

            // Check if all ports are Externally Sourced
            bool sizesAreDefaultSource = true;
            // Stops at the first port whose size is not in Acquire mode. For example, with port 1
            // in Acquire and port 2 in Override, the flag ends as false.
            for (int i = 0; i < attachmentPointCount; i++)
            {
                var portAcquisitionMode = PidProjectPartMng.GetAcquisitionMode(plantObjId, GeneratePortSizeName(i));
                // The flag stays true only if every port size is acquired. In that case the
                // per-port size copying below is skipped, though the main Size block can still
                // run.
                sizesAreDefaultSource = sizesAreDefaultSource && portAcquisitionMode == AcquisitionMode.Acquire;
                if (!sizesAreDefaultSource)
                {
                    break;
                }
            }

            // Sometimes the assets only have Size1 property (e.g. Instruments)
            if (attachmentPointCount == 2)
            {
                // Port sizes are only rewritten when the caller asks for sizes and at least one
                // port size is not acquired.
                if (updateSizes && !sizesAreDefaultSource)
                {
                    // With a single segment touching the asset, the asset is assumed to sit on
                    // that one pipe, so that pipe's size is copied into the S2 port property.
                    if (lineSegmentIds.Count == 1)
                    {
                        // Only S2 is written here; the S1 value is left as it is.
                        string oppositePortSizePropertyName = GeneratePortSizeName(PortName.S2);
                        if (PidDataLinksMng.HasProperty(objId, oppositePortSizePropertyName))
                        {
                            try
                            {
                                // Read and write are wrapped together, so a failure in either
                                // shows the (1) error and the method goes on.
                                string sizeValue = PidDataLinksMng.GetObjectProperty(lineSegmentIds[0], "Size", out row);
                                PidDataLinksMng.SetObjectProperty(objId, oppositePortSizePropertyName, sizeValue);
                            }
                            catch (Exception ex)
                            {
                                string messageMainInstraction = PlantToolsResources.ErrorText;
                                string messageContent = "[UpdateSize2AndSize3AndSpec] (1) - " + ex.Message;
                                GenericDialog.ShowError(936, messageMainInstraction, messageContent, ex);
                                Log.Error("[UpdateSize2AndSize3AndSpec] (1) - " + ex.Message, ex);
                            }
                        }
                    }
                    else
                    {
                        // With zero or several segments, each of the two attachment points is
                        // resolved to its own segment.
                        var attachPt = attachmentPoints[0];
                        // Uses the class-level Tolerance member, not the local tolerance built in
                        // GetConnectedLines.
                        var lineSegmentId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, objId, attachPt, this.Tolerance);
                        if (lineSegmentId.IsValid)
                        {
                            string portSizePropertyName =GeneratePortSizeName(PortName.S1);
                            if (PidDataLinksMng.HasProperty(objId, portSizePropertyName))
                            {
                                try
                                {
                                    // Compared with the asset's current value so that nothing is
                                    // written when they already match.
                                    string portTopSizeValue = PidDataLinksMng.GetObjectProperty(lineSegmentId, "Size", out row);
                                    string portSizeValue = PidDataLinksMng.GetObjectProperty(objId, portSizePropertyName, out row);
                                    // A plain string comparison, so "4" and "4.0" count as
                                    // different.
                                    if (portTopSizeValue != portSizeValue)
                                    {
                                        // Only an acquired S1 is considered for the switch, and
                                        // only when the asset's segments differ in size. The value
                                        // is then written whatever the mode.
                                        if (PidProjectPartMng.GetAcquisitionMode(plantObjId, portSizePropertyName) == AcquisitionMode.Acquire)
                                        {
                                            // the size of the connected pipe is different from the Asset.
                                            // if the two pipelines have different sizes this asset may be a reducer;
                                            // hence change acquisition mode of this size property to "local"
                                            if (AreLinesSizeDifferent(lineSegmentIds))
                                            {
                                                PidProjectPartMng.SetAcquisitionMode(plantObjId, portSizePropertyName, AcquisitionMode.Override);
                                            }
                                        }
                                        // Runs even when the mode stays Acquire, for example when
                                        // AreLinesSizeDifferent is false.
                                        PidDataLinksMng.SetObjectProperty(objId, portSizePropertyName, portTopSizeValue);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string messageMainInstraction = PlantToolsResources.ErrorText;
                                    string messageContent = "[UpdateSize2AndSize3AndSpec] (2) - " + ex.Message;
                                    GenericDialog.ShowError(937, messageMainInstraction, messageContent, ex);
                                    Log.Error("[UpdateSize2AndSize3AndSpec] (2) - " + ex.Message, ex);
                                }
                            }
                        }
                        // The second attachment point feeds S2, copied without comparing or
                        // changing its mode.
                        var attachPt2 = attachmentPoints[1];
                        var lineSegmentId2 = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, objId, attachPt2, this.Tolerance);
                        if (lineSegmentId2.IsValid)
                        {
                            string portSizePropertyName = GeneratePortSizeName(PortName.S2);
                            if (PidDataLinksMng.HasProperty(objId, portSizePropertyName))
                            {
                                try
                                {
                                    // Any failure here is shown as the (3) error and does not stop
                                    // the method.
                                    string portBottomSizeValue = PidDataLinksMng.GetObjectProperty(lineSegmentId2, "Size", out row);
                                    PidDataLinksMng.SetObjectProperty(objId, portSizePropertyName, portBottomSizeValue);
                                }
                                catch (Exception ex)
                                {
                                    string messageMainInstraction = PlantToolsResources.ErrorText;
                                    string messageContent = "[UpdateSize2AndSize3AndSpec] (3) - " + ex.Message;
                                    GenericDialog.ShowError(938, messageMainInstraction, messageContent, ex);
                                    Log.Error("[UpdateSize2AndSize3AndSpec] (3) - " + ex.Message, ex);
                                }
                            }
                        }
                    }
                }

                // This main Size block runs independently of the port blocks above and of
                // sizesAreDefaultSource. It needs two or more segments and a Size property on the
                // asset.
                if (updateSizes && lineSegmentIds.Count > 1 && PidDataLinksMng.HasProperty(objId, "Size"))
                {
                    // The segment at the first attachment point is preferred; the second point is
                    // only tried when the first has no segment.
                    var topLineSegmentId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, objId, attachmentPoints[0], this.Tolerance);
                    if (!topLineSegmentId.IsValid)
                    {
                        // This fallback means the main Size can come from either side of the
                        // asset.
                        topLineSegmentId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, objId, attachmentPoints[1], this.Tolerance);
                    }
                    if (topLineSegmentId.IsValid)
                    {
                        try
                        {
                            string topSizeValue = PidDataLinksMng.GetObjectProperty(topLineSegmentId, "Size", out row);
                            // A blank pipe size never overwrites the asset.
                            if (!string.IsNullOrWhiteSpace(topSizeValue))
                            {
                                // if the two pipelines have different sizes this asset may be a reducer;
                                // hence change acquisition mode of this size property to "local"
                                var sizeAcquisitionMode = PidProjectPartMng.GetAcquisitionMode(plantObjId, "Size");
                                // Size becomes Override only when it is acquired and the segments
                                // differ. The local variable is updated so that the write below
                                // runs in the same call.
                                if (sizeAcquisitionMode == AcquisitionMode.Acquire && AreLinesSizeDifferent(lineSegmentIds))
                                {
                                    PidProjectPartMng.SetAcquisitionMode(plantObjId, "Size", AcquisitionMode.Override);
                                    sizeAcquisitionMode = AcquisitionMode.Override;
                                }
                                // An acquired Size on equal segments is not written here. Example:
                                // mode Acquire with both pipes "4" leaves Size untouched; mode
                                // Acquire with pipes "4" and "6" switches to Override and writes
                                // the top size.
                                if (sizeAcquisitionMode == AcquisitionMode.Override)
                                {
                                    string assetTopSizeValue = PidDataLinksMng.GetObjectProperty(objId, "Size", out row);
                                    if (topSizeValue != assetTopSizeValue)
                                    {
                                        PidDataLinksMng.SetObjectProperty(objId, "Size", topSizeValue);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string messageMainInstraction = PlantToolsResources.ErrorText;
                            string messageContent = "[UpdateSize2AndSize3AndSpec] (5) - " + ex.Message;
                            GenericDialog.ShowError(1425, messageMainInstraction, messageContent, ex);
                            Log.Error("[UpdateSize2AndSize3AndSpec] (5) - " + ex.Message, ex);
                        }
                    }
                }
            }
            else // assets with more than 2 attachment points e.g. TEE
            {
                // More than one connected segment is the condition both for collecting spec values
                // and for overriding port sizes in this branch.
                bool addSpecToList = lineSegmentIds.Count > 1;
                List<string> specList =null;
                // The spec list exists only when a spec update is asked for, there are several
                // segments, and the asset has the configured spec column. The later spec steps all
                // depend on it being non-null.
                if (updateSpec &&  addSpecToList && PidDataLinksMng.HasProperty(objId, _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn))
                {
                    specList = new List<string>(attachmentPoints.Count);
                }
                // Runs once per attachment point, so the spec list stays index-aligned with the
                // ports.
                for (int i=0; i< attachmentPoints.Count; i++)
                {
                    var portLocation = attachmentPoints[i];
                    var lineSegmentId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, objId, portLocation, this.Tolerance);
                    if (lineSegmentId.IsValid)
                    {
                        // Port sizes are only written when sizes are requested and not every port
                        // size is acquired.
                        if (updateSizes && !sizesAreDefaultSource)
                        {
                            // The attachment point index is turned into a port name by the shared
                            // utility.
                            PortName portName = PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(i);
                            string portSizePropertyName = GeneratePortSizeName(portName);
                            if (PidDataLinksMng.HasProperty(objId, portSizePropertyName))
                            {
                                try
                                {
                                    // Unlike the two-port case, any acquired port size is switched
                                    // to Override as soon as several segments touch the asset,
                                    // without comparing the sizes first.
                                    if (addSpecToList && PidProjectPartMng.GetAcquisitionMode(plantObjId, portSizePropertyName) == AcquisitionMode.Acquire)
                                    {
                                        // the size of the connected pipe is different from the Asset.
                                        // if there is more than one line connected to valve the asset may be a reducer;
                                        // hence change acquisition mode of this size property to "local"
                                        PidProjectPartMng.SetAcquisitionMode(plantObjId, portSizePropertyName, AcquisitionMode.Override);
                                    }
                                    // The connected pipe's size is written without comparing it to
                                    // the current value.
                                    string portTopSizeValue = PidDataLinksMng.GetObjectProperty(lineSegmentId, "Size", out row);
                                    PidDataLinksMng.SetObjectProperty(objId, portSizePropertyName, portTopSizeValue);
                                }
                                catch (Exception ex)
                                {
                                    string messageMainInstraction = PlantToolsResources.ErrorText;
                                    string messageContent = "[UpdateSize2AndSize3AndSpec] (4) - " + ex.Message;
                                    GenericDialog.ShowError(939, messageMainInstraction, messageContent, ex);
                                    Log.Error("[UpdateSize2AndSize3AndSpec] (4) - " + ex.Message, ex);
                                }
                            }
                        }
                        // Unlike the size writes, the spec reads and writes are outside any try
                        // block, so their exceptions propagate to the caller.
                        if (specList != null)
                        {
                            var val = PidDataLinksMng.GetObjectProperty(lineSegmentId, _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn, out row);
                            specList.Add(val);
                        }
                    }
                    else if (specList!= null)
                    {
                        // A port with no segment adds null so that later entries keep their port
                        // positions; null entries are ignored in the comparison and in the choice
                        // below.
                        specList.Add(null);
                    }
                }

                // Skipped entirely when no list was built, so the spec is never touched unless all
                // the conditions at its creation held.
                if (specList != null)
                {
                    // The asset's current spec is the reference every non-empty port spec is
                    // compared against.
                    var valInAsset = PidDataLinksMng.GetObjectProperty(objId, _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn, out row);
                    bool modifySpec = false;
                    for (int i =0; i<specList.Count;i++)
                    {
                        // One differing non-empty entry is enough. For example, an asset spec of
                        // "CS150" with port specs ["CS150", null, "SS300"] sets modifySpec.
                        if (!string.IsNullOrEmpty(specList[i]) && valInAsset != specList[i])
                        {
                            modifySpec = true;
                        }
                    }
                    // Nothing is written or switched when every non-empty port spec already equals
                    // the asset's spec, or when all entries are empty.
                    if (modifySpec)
                    {
                        // An acquired spec column is switched to Override before the write, so the
                        // written value is kept locally.
                        if (PidProjectPartMng.GetAcquisitionMode(plantObjId, _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn) == AcquisitionMode.Acquire)
                        {
                            PidProjectPartMng.SetAcquisitionMode(plantObjId, _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn, AcquisitionMode.Override);
                        }
                        // The first port's spec wins. If it is empty, the first non-empty spec of
                        // a later port is used.
                        string specToSet = specList.FirstOrDefault(s => !string.IsNullOrEmpty(s));
                        // The value written can equal the old one. For ["CS150", "SS300"] with
                        // asset "CS150", the mode still moves to Override and "CS150" is written
                        // back.
                        PidDataLinksMng.SetObjectProperty(objId, _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn, specToSet);
                    }

                }
            }
        }

        #endregion // IBaseLink Members
    }
}
