/*
 * Links P&ID drawing objects to rows of an external spec table and keeps their catalog data
 * current. UpdateSpecDataInDrawing gathers the configured-class objects of one drawing from the
 * data links manager and the ACP database, then reassigns each object's matching part row.
 * ValidateLinkConfig checks the link configuration against the project tables and the external
 * table. GetObjectCatalogStatus reports whether an object's assigned part row still fits its part
 * family. The query builders turn object size, end type and part category into SQL filters on the
 * EngineeringItems table. The remaining members erase 3D parts by row id, list owned not-placed
 * objects, walk piping and line connections, and run the cached-event handlers in a fixed order
 * once no command is active.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantSpecDrivenCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolResources.Resources;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using DataObjects = Autodesk.ProcessPower.DataObjects;
using AcPlantCommon = FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        /// <summary>
        /// Erases the 3D piping Part whose row id is carried by p3dObj; pidObj is not read by this
        /// body. It returns quietly, with nothing changed, when the row id maps to no object or
        /// when no open document owns that object's database.
        /// </summary>
        internal void DeleteP3DObject(PlantObjectId pidObj, PlantObjectId p3dObj)
        {
            var p3dDLM = PipingDataLinksMng;
            // A missing piping data links manager is a hard error, unlike a missing object or
            // document, which just ends the call.
            if (p3dDLM == null)
            {
                throw new PSDException(PlantToolsResources.Msg_PipingNotAvailable, false);
            }
            var acadp3Dobj = p3dDLM.RowIdToObjectId((int)p3dObj.RowId);
            if (acadp3Dobj.IsNull)
                return;

            // GetDocument only finds drawings that are open in the editor, so an object in a
            // closed drawing is never erased here.
            var doc = Application.DocumentManager.GetDocument(acadp3Dobj.Database);
            if (doc == null)
                return;

            // The document is locked because writing to a drawing database outside a command's own
            // context needs a lock in AutoCAD.
            using (var docLock = doc.LockDocument())
            {
                using (var tran = doc.TransactionManager.StartTransaction())
                {
                    // If the object is not a Part, the transaction is disposed without a commit,
                    // which rolls it back and leaves the drawing unchanged.
                    var pidObject = tran.GetObject(acadp3Dobj, OpenMode.ForWrite) as Part;
                    if (pidObject != null)
                    {
                        var pos = pidObject.Position;
                        pidObject.Erase();
                        tran.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the ACP database for every owned object and filters for IsNotPlaced itself, rather
        /// than using the query's own flag. The result is an empty list when the ACP database is
        /// not available.
        /// </summary>
        internal List<PlantObjectId> GetOwnedNPOs(PlantObjectId plantObjId)
        {
            var retList = new List<PlantObjectId>();

            var acpDb = PidProjectPartMng.ACPDatabase;
            if (acpDb == null)
                return retList;

            var npoList = acpDb.GetOwnedObjects(plantObjId, onlyNotPlacedObjects: false);
            foreach (var ownedObj in npoList)
            {
                if (ownedObj.IsNotPlaced)
                {
                    retList.Add(ownedObj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Same as the overload above, but keeps only the not-placed objects whose configured
        /// owner-port property equals portName. The database check runs first, so with no ACP
        /// database the method returns an empty list even when the port property is not configured.
        /// </summary>
        internal List<PlantObjectId> GetOwnedNPOs(PlantObjectId plantObjId, string portName)
        {
            var retList = new List<PlantObjectId>();

            var acpDb = PidProjectPartMng.ACPDatabase;
            if (acpDb == null)
                return retList;
            // The name of the property that holds an NPO's owner port comes from the wizard
            // settings; without it no port can be matched.
            if (string.IsNullOrEmpty(_specDrivenLinkConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty))
            {
                throw new System.Exception(PlantToolsResources.Msg_NPOOwnerPort_NoSpecifiedInWizard);
            }
            var npoList = acpDb.GetOwnedObjects(plantObjId, onlyNotPlacedObjects: false);
            foreach (var ownedObj in npoList)
            {
                if (ownedObj.IsNotPlaced)
                {
                    var npoPort = this.PidProjectPartMng.GetObjectPropertyAsString(ownedObj,
                        _specDrivenLinkConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty);
                    // String == is ordinal and case-sensitive, so portName "S1" matches the value
                    // "S1" but not "s1".
                    if (npoPort == portName)
                        retList.Add(ownedObj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Maps a piping row id to its drawing object and traces it in the active document,
        /// whatever database the object belongs to.
        /// </summary>
        internal void TracePipeObjects(int rowId)
        {
            var startObjId = PipingDataLinksMng.RowIdToObjectId(rowId);
            var doc = Application.DocumentManager.MdiActiveDocument;
            TracePipeObjects(doc, startObjId);
        }

        /// <summary>
        /// Follows each connection of the start object and passes every live Pair2 object to
        /// TracePipeObject, together with the start id. Any exception is shown in an error dialog
        /// and logged, so callers never see it.
        /// </summary>
        internal void TracePipeObjects(Document doc, ObjectId startObjId)
        {
            try
            {
                using (var tran = doc.TransactionManager.StartTransaction())
                {
                    var p3dDLM = PipingDataLinksMng;
                    var connMng = new Autodesk.ProcessPower.P3dConnectionManager.ConnectionManager();
                    var className = p3dDLM.GetObjectClassname(startObjId);

                    var connColl = connMng.GetConnections(startObjId);
                    foreach (Autodesk.ProcessPower.PnP3dObjects.Connection conn in connColl)
                    {
                        // IsValid is checked before IsErased, so a null or stale id is dropped
                        // before its erased state is read.
                        if (conn.Pair2.ObjectId.IsValid)
                        {
                            if (!conn.Pair2.ObjectId.IsErased)
                            {
                                TracePipeObject(connMng, p3dDLM, tran, conn.Pair2.ObjectId, startObjId);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(940, PlantToolsResources.ErrorText, $"[TracePipeObjects] - {ex.Message}", ex);
                Log.Error($"[TracePipeObjects] - {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Refreshes catalog data for every object of the configured classes in one P&amp;ID
        /// drawing and returns a per-object report. The call throws when the document is outside
        /// the project's P&amp;ID part and returns null when the P&amp;ID data links manager is
        /// missing. Failures on single objects are recorded and do not stop the loop.
        /// </summary>
        internal OperationDrawingResult UpdateSpecDataInDrawing(Document doc)
        {
            if (!ProjectUtils.DoesDocumentBelongToCurrentProjectPnIdPart(doc))
                throw new PSDException(PlantToolsResources.Msg_ActiveDocNotBelongToProjectPIDPart, false);

            DataLinksManager pidDLM = this.PidDataLinksMng;
            if (pidDLM == null)
                return null;

            // The report is named after the drawing file without its extension; for example,
            // "PID-001.dwg" becomes "PID-001".
            var operationResult = new OperationDrawingResult(System.IO.Path.GetFileNameWithoutExtension(doc.Name));

            using (var pm = new Autodesk.AutoCAD.Runtime.ProgressMeter())
            {
                try
                {
                    var objectsToBeUpdatedList = new List<PlantObjectId>();

                    DataObjects.PnPRowIdArray objRowIdsArray = null;

                    // The first class's row id array becomes the accumulator, and the row ids of
                    // every later class are appended to it.
                    foreach (string className in _specDrivenLinkConfig.ClassSelectedSettings.ClassNames)
                    {
                        var classObjectsRowIdsArray = pidDLM.SelectAcPpRowIds(doc.Database, className);
                        if (objRowIdsArray == null)
                        {
                            objRowIdsArray = classObjectsRowIdsArray;
                        }
                        else
                        {
                            foreach (int rowId in classObjectsRowIdsArray)
                            {
                                objRowIdsArray.AddLast(rowId);
                            }
                        }
                    }

                    foreach (int rowId in objRowIdsArray)
                    {
                        // Every row id found through the data links is wrapped as a Placed object
                        // id.
                        var plantObjid = GetNewPlantObjectId(rowId, PlantObjectType.Placed);
                        objectsToBeUpdatedList.Add(plantObjid);
                    }

                    if (this.PidProjectPartMng.ACPDatabase != null)
                    {
                        // The drawing id is turned into the drawing GUID, which the ACP database
                        // uses to find this drawing's objects of each class.
                        int drawingId = pidDLM.GetDrawingId(doc.Database);
                        string drawingGuid = pidDLM.GetDrawingGuid(drawingId);

                        List<PlantObjectId> dBObjsToBeUpdated = null;

                        foreach (string className in _specDrivenLinkConfig.ClassSelectedSettings.ClassNames)
                        {
                            var classObjects = this.PidProjectPartMng.ACPDatabase.GetObjectsOfClassType(className,
                                drawingGuid);
                            if (dBObjsToBeUpdated == null)
                            {
                                dBObjsToBeUpdated = classObjects;
                            }
                            else
                            {
                                dBObjsToBeUpdated.AddRange(classObjects);
                            }
                        }

                        // Distinct removes repeats only within the database list, based on
                        // PlantObjectId equality; it does not compare them with the row-id objects
                        // added earlier.
                        dBObjsToBeUpdated = dBObjsToBeUpdated.Distinct().ToList();
                        if ((dBObjsToBeUpdated != null) && (dBObjsToBeUpdated.Count > 0))
                        {
                            foreach (var objId in dBObjsToBeUpdated)
                            {
                                objectsToBeUpdatedList.Add(objId);
                            }
                        }
                    }
                    // The meter limit is the combined count from both sources, and each object
                    // advances the meter once, whether it succeeds or fails.
                    pm.SetLimit(objectsToBeUpdatedList.Count);
                    pm.Start(PlantToolsResources.UpdateSpecData_ProgressBarText);

                    foreach (PlantObjectId pidObjId in objectsToBeUpdatedList)
                    {
                        try
                        {
                            // An object is refreshed only if it has a real, non-blank spec name
                            // and already has catalog data assigned; all other objects are skipped
                            // without a report entry.
                            var specName = GetSpecName(pidObjId, out var hasNonNullSpecName);
                            var forceUpdateCatalogData = false;
                            if (hasNonNullSpecName && !string.IsNullOrWhiteSpace(specName) && this.HasAssignedCatalogData(pidObjId))
                            {
                                var specDV = GenerateCatalogData(pidObjId, out _, out forceUpdateCatalogData);

                                if (specDV != null)
                                {
                                    var dataViewRowIndex = GetObjectAssignedPartRowIndex(specDV, pidObjId);
                                    // The bounds check handles the -1 that means no assigned row
                                    // was found; in that case the object is skipped quietly.
                                    if (dataViewRowIndex >= 0 && dataViewRowIndex < specDV.Count)
                                    {
                                        AssignPartRow(pidObjId, specDV[dataViewRowIndex]);
                                        operationResult.AddObjectInfo(pidObjId, PlantToolsResources.UpdateSpecData_ObjectUpdated, isError: false);
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // The exception message is stored as this object's error, and the loop
                            // moves on to the next object.
                            operationResult.AddObjectInfo(pidObjId, ex.Message, isError: true);
                        }
                        pm.MeterProgress();
                    }
                }
                finally
                {
                    // Stopping in finally clears the progress meter even when collecting the
                    // objects throws before the loop starts.
                    pm.Stop();
                }
            }
            return operationResult;
        }

        /// <summary>
        /// Opens a P&amp;ID line segment read-only and walks its line objects. For each inline or
        /// endline object that is an asset, it reads the asset's attachment points, end-code points
        /// with their rotations, and owned assets. Nothing is opened for write.
        /// </summary>
        internal static void TraceLineObjects(Document doc, ObjectId lineSegmentId)
        {
            using (var tran = doc.TransactionManager.StartTransaction())
            {
                LineSegment lineSegment = tran.GetObject(lineSegmentId, OpenMode.ForRead) as LineSegment;
                if (lineSegment != null)
                {
                    foreach (Point3d vertex in lineSegment.Vertices)
                    {
                    }
                    foreach (LineObject line in lineSegment.GetLineObjectCollection(null))
                    {
                        // Both casts are tried, but the inline branch is tested first, so an
                        // object matching both is treated as inline.
                        EndlineObject eObj = line as EndlineObject;
                        InlineEntity inLineObj = line as InlineEntity;
                        if (inLineObj != null)
                        {
                            if (inLineObj.IsAsset)
                            {
                                var asset = tran.GetObject(((LineObject)inLineObj).ObjectId, OpenMode.ForRead) as Asset;
                                if (asset != null)
                                {
                                    foreach (Point3d vertex in asset.AttachmentPoints)
                                    {
                                    }
                                    var code = new Point3dCollection();
                                    var rotationAngles = new DoubleCollection();
                                    // The call fills the two collections passed in: end-code
                                    // points in code and their angles in rotationAngles.
                                    asset.getEndCodePointsAndRotations(code, rotationAngles);
                                    foreach (Point3d vertex in code)
                                    {
                                    }
                                    foreach (double vertex in rotationAngles)
                                    {
                                    }
                                    foreach (ObjectId ownAssetObjId in asset.OwnedAssets)
                                    {
                                        if (tran.GetObject(ownAssetObjId, OpenMode.ForRead) is Asset ownedAsset) ;
                                    }
                                }
                            }
                            else if (inLineObj.IsLineSegment)
                            {
                            }
                        }
                        else if (eObj != null)
                        {
                            if (eObj.IsAsset)
                            {
                                var asset = tran.GetObject(((LineObject)eObj).ObjectId, OpenMode.ForRead) as Asset;
                                if (asset != null)
                                {
                                    foreach (Point3d vertex in asset.AttachmentPoints)
                                    {
                                    }
                                    {
                                        var code = new Point3dCollection();
                                        {
                                            var rotationAngles = new DoubleCollection();
                                            asset.getEndCodePointsAndRotations(code, rotationAngles);
                                            foreach (Point3d vertex in code)
                                            {
                                            }
                                            foreach (double angle in rotationAngles)
                                            {
                                            }
                                            foreach (ObjectId ownAssetObjId in asset.OwnedAssets)
                                            {
                                                if (tran.GetObject(ownAssetObjId, OpenMode.ForRead) is Asset ownedAsset) ;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (eObj.IsLineSegment)
                            {
                            }
                        }
                    }
                }
                tran.Commit();
            }
        }

        /// <summary>
        /// Builds a new attribute-flow task manager on every call from the project, the P&amp;ID
        /// data links manager, the link configuration and the project's PSD folder; nothing is
        /// cached.
        /// </summary>
        private AttributeFlowTaskListManger GetAttributeFlowTaskListManger()
        {
            return new AttributeFlowTaskListManger(PidProjectPartMng.Project, this.PidDataLinksMng,
                _specDrivenLinkConfig, PidProjectPartMng.ProjectManager.ProjectPsdFolder);
        }

        /// <summary>
        /// Runs deferred drawing-event work only when the link is idle. If it is disposed, a
        /// command is running, or it is busy, it returns and the cached events wait for a later
        /// call. Exceptions are logged and echoed to the command line, and a failure to write that
        /// echo is ignored.
        /// </summary>
        private void HandleCachedEvents()
        {
            try
            {
                if (IsDisposed)
                    return;
                if (IsCommandInProgress())
                    return;
                if (IsBusy)
                    return;
                // The handlers run in a fixed order, with segment breakers first and not-placed
                // objects last; the view is restored only after all of them have finished.
                HandleSegmentBreakers();
                HandleCachedDlmEvents();
                HandleModifiedLines();
                HandleNewlyAddedObjectsAndNozzles();
                HandleObjectsForAttributeFlowPortProperties();
                HandleModifiedPObjects();
                HandleModifiedNPObjects();
                ProjectUtils.RestoreView(this.CurrentActiveDocument);
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleCachedEvents] - caught ex", ex);
                try
                {
                    EditorHelper.WriteMessage("\n[HandleCachedEvents] " + ex.Message);
                }
                catch (System.Exception)
                { }
            }
        }

        /// <summary>
        /// Finishes a spec flow. After cleanup it runs any cached events, restores the view and
        /// shows failed branch symbol inserts, and only then drops the flow's document and _plgIds.
        /// </summary>
        private void HandleSpecFlowCompleted()
        {
            CleanUpCurrentSpecFlow();//CleanUpCurrentSpecflow() needs to be called first.
            HandleCachedEvents();
            ProjectUtils.RestoreView(this.CurrentActiveDocument);
            ShowFailedBranchSymbolInserts(this.CurrentActiveDocument);
            // The document is cleared last because the three calls before it still read
            // CurrentActiveDocument.
            this.CurrentActiveDocument = null;
            _plgIds = null;
        }

        /// <summary>
        /// Returns true as soon as any segment's "Size" differs from the first segment's size.
        /// Fewer than two segments always give false. For example, sizes 4", 4", 6" return true at
        /// the third segment. Values are compared as ordinal strings, so "4in" and "4 in" count as
        /// different.
        /// </summary>
        private bool AreLinesSizeDifferent(ObjectIdCollection lineSegmentIds)
        {
            if (lineSegmentIds.Count < 2)
                return false;
            string sizePropertyValue = PidDataLinksMng.GetObjectProperty(lineSegmentIds[0], "Size", out var drRow);
            for (int iSeg = 1; iSeg < lineSegmentIds.Count; iSeg++)
            {
                var currSize = PidDataLinksMng.GetObjectProperty(lineSegmentIds[iSeg], "Size", out drRow);
                if (!(currSize == sizePropertyValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The same first-versus-rest comparison as AreLinesSizeDifferent, but for any property
        /// name given.
        /// </summary>
        private bool ArePropertiesDifferent(ObjectIdCollection lineSegmentIds, string propertyName)
        {
            if (lineSegmentIds.Count < 2)
                return false;
            string propertyValue = PidDataLinksMng.GetObjectProperty(lineSegmentIds[0], propertyName, out var drRow);
            for (int iSeg = 1; iSeg < lineSegmentIds.Count; iSeg++)
            {
                var currPropertyValue = PidDataLinksMng.GetObjectProperty(lineSegmentIds[iSeg], propertyName, out drRow);
                if (!(currPropertyValue == propertyValue))
                {
                    return true;
                }
            }
            return false;
        }

        private string GetClassDisplayName(Autodesk.ProcessPower.DataObjects.PnPTable table)
        {
            return _configHandler.ConfigsManager.ProjectManager.GetTableDisplayName(table, false);
        }

        /// <summary>
        /// Checks the link configuration class by class and throws a ValidationException at the
        /// first problem found. The class table must exist, and the external table must have
        /// columns. Every linked column must exist on both sides. Mapped columns are required when
        /// catalog data is enabled, and each must exist externally and on the class unless it is
        /// flagged as a new class property. No two mapped entries may share an external or a class
        /// column.
        /// </summary>
        private void ValidateLinkConfig(Autodesk.ProcessPower.DataObjects.PnPDatabase db, AcPlantCommon.ExternalData.ExternalDataSource extDataSource)
        {
            foreach (var className in _specDrivenLinkConfig.ClassSelectedSettings.ClassNames)
            {
                if (!db.Tables.Contains(className))
                    throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(PlantToolsResources.ClassMissing, className));
                var table = db.Tables[className];
                // The external columns are read again for each class. An empty column set is
                // reported as a missing external table.
                var extTableColumns = extDataSource.GetTableColumns(_specDrivenLinkConfig.ExternalTableSettings.ExternalTableName, false);
                if (extTableColumns.Count == 0)
                    throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(PlantToolsResources.ExternalTableMissing, _specDrivenLinkConfig.ExternalTableSettings.ExternalTableName));
                if (_specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns == null || _specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns.Count == 0)
                    throw new FenroNor.PlantToolsCommon.ValidationException(PlantToolsResources.NoLinkedColumnsDefined);
                foreach (LinkedColumnInfo linkedCol in _specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                {
                    // The column collection indexer returns null for an unknown name, which is
                    // what marks an external column as missing.
                    if (extTableColumns[linkedCol.ExternalColumn] == null)
                        throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing, linkedCol.ExternalColumn,
                            _specDrivenLinkConfig.ExternalTableSettings.ExternalTableName));
                    if (!table.AllColumns.Contains(linkedCol.ClassColumn))
                        throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing, linkedCol.ClassColumn, className));
                }
                if (_specDrivenLinkConfig.MappedColumns == null || _specDrivenLinkConfig.MappedColumns.Count == 0)
                {
                    // An empty mapping is only an error when catalog data is enabled; linked
                    // columns alone are enough otherwise.
                    if (LinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
                    {
                         throw new PlantToolsCommon.ValidationException(PlantToolsResources.NoMappedColumnsDefined);
                    }
                }
                if (_specDrivenLinkConfig.MappedColumns != null)
                {
                    foreach (MappedColumnInfo mappedCol in _specDrivenLinkConfig.MappedColumns)
                    {
                        if (extTableColumns[mappedCol.ExternalColumn] == null)
                            throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(PlantToolsResources.ExternalColumnMissing, mappedCol.ExternalColumn,
                                _specDrivenLinkConfig.ExternalTableSettings.ExternalTableName));
                        // IsNewClassProperty lets a mapping name a class property that does not
                        // exist on the table yet.
                        if (!table.AllColumns.Contains(mappedCol.ClassColumn) && !mappedCol.IsNewClassProperty)
                            throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(PlantToolsResources.ClassPropertyMissing, mappedCol.ClassColumn, className));
                    }
                    // Pairwise check of every mapping against each later one. For example,
                    // SIZE→Size and size→NominalSize fail on the external column. External names
                    // are compared through ToUpper, and class columns with an invariant
                    // ignore-case comparison.
                    for (int i = 0; i < _specDrivenLinkConfig.MappedColumns.Count; i++)
                    {
                        MappedColumnInfo mappedCol = _specDrivenLinkConfig.MappedColumns[i];
                        for (int j = i + 1; j < _specDrivenLinkConfig.MappedColumns.Count; j++)
                        {
                            MappedColumnInfo mappedCol1 = _specDrivenLinkConfig.MappedColumns[j];
                            if (mappedCol.ExternalColumn.ToUpper().Equals(mappedCol1.ExternalColumn.ToUpper()))
                                throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(
                                    PlantToolsResources.DuplicateExtColumnInMappedFields, mappedCol.ExternalColumn));
                            if (mappedCol.ClassColumn.Equals(mappedCol1.ClassColumn, StringComparison.InvariantCultureIgnoreCase))
                                throw new FenroNor.PlantToolsCommon.ValidationException(string.Format(
                                    PlantToolsResources.DuplicateClassColumnInMappedFields, mappedCol.ClassColumn));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has three outcomes. It returns NoCatalogDataAvailable for a null or empty view,
        /// NoCatalogDataAssigned when no assigned row is found or the row's part family does not
        /// match the object, and CatalogDataAssigned otherwise. dataViewRowIndex stays -1 unless a
        /// row is found.
        /// </summary>
        private FenroNor.PlantSpecDrivenCommon.CatalogDataStatus GetObjectCatalogStatus(DataView dv, PlantObjectId plantObjId,
            out int dataViewRowIndex)
        {
            dataViewRowIndex = -1;
            FenroNor.PlantSpecDrivenCommon.CatalogDataStatus catalogDataStatus;
            if (dv != null && dv.Count > 0)
            {
                dataViewRowIndex = GetObjectAssignedPartRowIndex(dv, plantObjId);
                if (dataViewRowIndex == -1)
                    catalogDataStatus = FenroNor.PlantSpecDrivenCommon.CatalogDataStatus.NoCatalogDataAssigned;
                else
                {
                    var srcProperty = PartFamilyClassProperty;
                    var srcPropertySpecName = PartFamilySpecProperty;
                    bool objectCatalogDataMatches = true;
                    // The part-family check runs only when both property names are configured;
                    // otherwise a found row alone counts as assigned.
                    if (!string.IsNullOrWhiteSpace(srcProperty) &&
                        !string.IsNullOrWhiteSpace(srcPropertySpecName))
                    {
                        // Any exception here is swallowed, and the match flag keeps whatever value
                        // it had, which is still true if the throw came before a mismatch was
                        // found.
                        try
                        {
                            var castClassPropertyValue =
                                this.PidProjectPartMng.GetObjectPropertyAsString(plantObjId, srcProperty);
                            if (!string.IsNullOrWhiteSpace(castClassPropertyValue))
                            {
                                // If the view has no spec-name column, the check is skipped and
                                // the object still counts as matching.
                                if (dv.Table.Columns.Contains(srcPropertySpecName))
                                {
                                    var objPropertySpecNameValue = dv[dataViewRowIndex][srcPropertySpecName];
                                    string objPropertySpecNameValueAsString = null;
                                    if (objPropertySpecNameValue != null)
                                    {
                                        objPropertySpecNameValueAsString = objPropertySpecNameValue.ToString();
                                    }

                                    // The comparison ignores case, so "gate valve" matches "GATE
                                    // VALVE". A DBNull cell gives an empty string, which never
                                    // equals the non-blank object value.
                                    if ((objPropertySpecNameValueAsString == null) ||
                                        (!objPropertySpecNameValueAsString.ToUpper().Equals(castClassPropertyValue.ToUpper())))
                                    {
                                        objectCatalogDataMatches = false;
                                    }
                                }
                            }
                            else
                            {
                                // A blank part-family value on the object counts as a mismatch.
                                objectCatalogDataMatches = false;
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    if (objectCatalogDataMatches)
                    {
                        catalogDataStatus = FenroNor.PlantSpecDrivenCommon.CatalogDataStatus.CatalogDataAssigned;
                    }
                    else
                    {
                        catalogDataStatus = FenroNor.PlantSpecDrivenCommon.CatalogDataStatus.NoCatalogDataAssigned;
                    }
                }
            }
            else
                catalogDataStatus = FenroNor.PlantSpecDrivenCommon.CatalogDataStatus.NoCatalogDataAvailable;
            return catalogDataStatus;
        }

        /// <summary>
        /// Builds a select on the EngineeringItems table using the columns and filter from the two
        /// helper methods. It returns null when the filter is blank, so a caller never gets a query
        /// without a where clause. The filter out value is set even when the query is null.
        /// </summary>
        private string PrepareEngineeringItemsTableQuery(AcPlantCommon.ExternalData.ExternalDataSource extDataSource,
            PlantObjectId plantObjId, bool useHighestSizeForReducers, out string filter, out Dictionary<string, List<string>> tableColumnsUsed)
        {
            filter = null;
            tableColumnsUsed = null;
            string query = null;
            var selectColumnsString = PrepareColumnsForExternalEngItemsTable(extDataSource, out tableColumnsUsed);
            filter = PrepareConditionsForExternalEngItemsTable(extDataSource, plantObjId, useHighestSizeForReducers);
            // DecorateDbEntityName lets the data source format the table name for its own SQL
            // dialect.
            string engItemsTable = extDataSource.DecorateDbEntityName("EngineeringItems");
            if (!string.IsNullOrWhiteSpace(filter))
            {
                query = string.Format("select {0} from {1} where {2}", selectColumnsString, engItemsTable, filter);
            }
            return query;
        }


        /// <summary>
        /// Works like PrepareEngineeringItemsTableQuery, but the filter is built from a size and an
        /// end type and limited to flanges. It also returns null when the filter is blank.
        /// </summary>
        private string PrepareEngineeringItemsTableQueryForFlanges(AcPlantCommon.ExternalData.ExternalDataSource extDataSource,
            string size, string endType, out Dictionary<string, List<string>> tableColumnsUsed, List<string> endTypesForFlanges = null)
        {
            tableColumnsUsed = null;
            string query = null;
            var selectColumnsString = PrepareColumnsForExternalEngItemsTable(extDataSource, out tableColumnsUsed);
            var filter = PrepareConditionsForExternalEngItemsTableForFlanges(extDataSource, size, endType, endTypesForFlanges);
            string engItemsTable = extDataSource.DecorateDbEntityName("EngineeringItems");
            if (!string.IsNullOrWhiteSpace(filter))
            {
                query = $"select {selectColumnsString} from {engItemsTable} where {filter}";
            }
            return query;
        }

        /// <summary>
        /// Joins up to three conditions with " and ". The nominal size condition is added when that
        /// column is mapped and size is non-empty, and the end type condition when that column is
        /// mapped and endType is non-empty. The PartCategory "Flanges" condition is always
        /// attempted. For example, a size of 6" and an end type of FL produce three conditions
        /// joined twice.
        /// </summary>
        private static string PrepareConditionsForExternalEngItemsTableForFlanges(AcPlantCommon.ExternalData.ExternalDataSource extDataSource,
            string size, string endType, List<string> endTypesForFlanges = null)
        {
            StringBuilder sb = new StringBuilder();
            List<string> conditions = new List<string>();

            //Size condition
            var mappedColumns = extDataSource.GetTableColumns("EngineeringItems", false);
            if (mappedColumns["NominalDiameter"] != null)
            {
                if (!string.IsNullOrEmpty(size))
                {
                    // The size display string is parsed into a numeric value and its units, which
                    // the nominal diameter condition needs as separate inputs.
                    var cmapping = Autodesk.ProcessPower.PartsRepository.NominalDiameter.FromDisplayString(null, size);
                    double val = cmapping.Value;
                    var units = cmapping.Units;
                    var downstreamSizeCondition =
                        GenerateNominalConditionStatement(extDataSource, "EngineeringItems", val,
                            units, true, true);
                    if (!string.IsNullOrWhiteSpace(downstreamSizeCondition))
                    {
                        conditions.Add(downstreamSizeCondition);
                    }
                }
            }

            //EndType condition
            var endTypeColumn = mappedColumns["EndType"];
            if (endTypeColumn != null)
            {
                if (endType != null)
                {
                    if (!string.IsNullOrEmpty(endType))
                    {
                        var flangeEndTypeCondition = GeneratePortEndTypeConditionStatement(extDataSource, "EngineeringItems", "EndType",
                            endTypeColumn.DataType, endType, true, true, endTypesForFlanges);
                        if (!string.IsNullOrWhiteSpace(flangeEndTypeCondition))
                        {
                            conditions.Add(flangeEndTypeCondition);
                        }
                    }
                }
            }

            //flanges only
            var plantPartCategoryColumn = mappedColumns["PartCategory"];
            string plantPartCategoryCondition = GenerateConditionStatement(extDataSource, "EngineeringItems", "PartCategory",
                plantPartCategoryColumn.DataType, ("Flanges"), true, true);
            if (!string.IsNullOrWhiteSpace(plantPartCategoryCondition))
            {
                conditions.Add(plantPartCategoryCondition);
            }

            // The separator is added only before the second and later conditions; a single
            // condition is returned as it is, and no conditions give an empty string.
            for (int i = 0; i < conditions.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(" and ");
                }
                sb.Append(conditions[i]);
            }
            return (sb.ToString());
        }
    }
}
