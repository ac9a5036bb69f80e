/*
 * Places queued branch symbols one at a time. It then batch-updates port properties and size/spec
 * data of the placed objects, and records objects left with unconnected attachment points for a
 * later dialog. ProcessNextBranchSymbol, the placer Completed handler and
 * HandleCurrentBranchSymbolPlacerContinue form an event-driven loop that pops
 * _branchSymbolPlacerList until it is empty, runs the batch pass and raises BranchSymbolCompleted;
 * the Add* helpers fill the shared lists and maps that the batch pass reads. Other handlers drain
 * queues of modified placed objects, not-placed objects, attribute-flow rows, cached relationship
 * events and modified lines, and most of them return early while the link is busy so their queue
 * stays for a later call. The relationship handler moves the PipeLines owner of not-placed objects
 * to the line segment found at their port.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PnIDObjects;
using log4net;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectSetup;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.AcPlant;
using FenroNor.PluginUtils;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDriven.Controls;
using FenroNor.DevExpressUtils;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using FenroNor.AcPlant.Project;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantToolsCommon.Extensions;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        /// <summary>
        /// Returns the first id in lineObjArr that maps to a live drawing entity, cast to
        /// LineSegment; null, invalid and erased ids are skipped. Only the first entity found is
        /// considered, so if it is not a LineSegment the result is null even when a later id is
        /// one. Any exception, including the one thrown for a null transaction, is caught and also
        /// yields null.
        /// </summary>
        internal LineSegment GetLineSegment(PpObjectIdArray lineObjArr, Transaction transaction)
        {
            LineSegment ent_line = null;
            try
            {
                if (transaction == null)
                {
                    throw new ArgumentNullException("transaction");
                }
                Entity ent = null;
                foreach (var obj_id in lineObjArr)
                {
                    if (!obj_id.IsNull)
                    {
                        // Plant object ids are converted to database ObjectIds through the data
                        // links manager before the transaction can open them.
                        var db_obj_id = PidDataLinksMng.MakeAcDbObjectId(obj_id);
                        if (db_obj_id.IsValid && !db_obj_id.IsErased && !db_obj_id.IsEffectivelyErased)
                        {
                            // Opened read-only; the as-cast gives null for non-entity objects, so
                            // the loop moves on to the next id.
                            ent = transaction.GetObject(db_obj_id, OpenMode.ForRead) as Entity;
                            if (ent != null)
                            {
                                break;
                            }
                        }
                    }
                }
                if (ent != null)
                {
                    ent_line = ent as LineSegment;
                }
            }
            catch (System.Exception)
            {
                // skip
            }
            return ent_line;
        }

        /// <summary>
        /// Builds a rule evaluator for one branch rule and the candidate lines, and takes the
        /// from/to key from it ahead of evaluating the condition. Failures are logged, shown to the
        /// user with error code 916 and rethrown, so callers must still handle the exception.
        /// </summary>
        private bool IsBranchRuleConditionFulfilled(BranchClass rule, BranchSymbolLines linesToUpdateBranchSymbol, bool isFirst, out string fromToAttr)
        {
            try
            {
                BranchSymbolRuleEvaluator eval = new BranchSymbolRuleEvaluator(rule, linesToUpdateBranchSymbol, isFirst);
                fromToAttr = eval.FromToKey;
                return eval.IsConditionFulfilled();
            }
            catch (System.Exception ex)
            {
                Log.Error("[IsBranchRuleConditionFulfilled] - ex", ex);
                GenericDialog.ShowError(916, PlantToolResources.Resources.PlantToolsResources.ErrorText, "[IsBranchRuleConditionFulfilled] - " + ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// One step of the branch symbol placing loop. While items are queued it pops the head
        /// item, starts a placer for it and returns; the placer's Completed event re-enters this
        /// method through HandleCurrentBranchSymbolPlacerContinue. Once the queue is empty it runs
        /// a single batch pass over the objects collected by the Add* helpers, then resets the
        /// first-call flag and the queue and raises BranchSymbolCompleted.
        /// </summary>
        internal void ProcessNextBranchSymbol()
        {
            // A null or empty queue skips straight to the batch pass, so calling this with nothing
            // queued still finishes the run and raises the event.
            if (_branchSymbolPlacerList != null && _branchSymbolPlacerList.Count > 0)
            {
                // Taking the head and removing it before inserting keeps items in queue order and
                // makes a re-entrant call from the Completed event see the next item, not this one
                // again.
                _currentBranchSymbolPlacerData = _branchSymbolPlacerList[0];
                _branchSymbolPlacerList.RemoveAt(0);
                // The completion handler reads an AssignCatalogData flag from its event args to
                // choose between its two paths.
                _currentBranchSymbolPlacer = new BranchSymbolObjectPlacer(_currentBranchSymbolPlacerData.CurrentDocument,
                    _currentBranchSymbolPlacerData.PidDataLinksMng,
                    _currentBranchSymbolPlacerData.ClassName,
                    _currentBranchSymbolPlacerData.PrimaryStyleName,
                    _currentBranchSymbolPlacerData.Position,
                    false,
                    _currentBranchSymbolPlacerData.AssignCatalogData)
                {
                    ZoomLength = _currentBranchSymbolPlacerData.ZoomLength
                };
                // Subscribed before Insert is called; CleanUpCurrentBranchSymbolPlacer detaches
                // this handler again before the placer is disposed.
                _currentBranchSymbolPlacer.Completed += OnCurrentBranchSymbolPlacer_Completed;
                try
                {
                    // Zooms to the stored position with the stored zoom length before inserting;
                    // RestoreView in the batch pass resets the view once the queue is empty.
                    ProjectUtils.ZoomToPoint(CurrentActiveDocument, _currentBranchSymbolPlacerData.Position, _currentBranchSymbolPlacerData.ZoomLength, -1, true);
                    // True means placing is under way and the loop resumes from the Completed
                    // event; false falls through and continues with the next item directly.
                    if (_currentBranchSymbolPlacer.Insert())
                    {
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error("[ProcessNextBranchSymbol]", ex);
                    // The message names the style and the position of the item that failed,
                    // followed by the exception message on the next line.
                    GenericDialog.ShowError(917, PlantToolResources.Resources.PlantToolsResources.ErrorText,
                        String.Format("{0} [{1}]:\n{2}", _currentBranchSymbolPlacerData.PrimaryStyleName,
                            _currentBranchSymbolPlacerData.Position.ToString(), ex.Message), ex);
                }
                // After a failed insert, the placer is disposed and the chain goes on to the next
                // queued item, raising BranchSymbolCompleted once the queue is empty.
                HandleCurrentBranchSymbolPlacerContinue();
                return;
            }

            // Batch pass, reached only when the queue is exhausted. Each collected object gets its
            // port properties updated, and objects also in the size/spec list get Size2, Size3 and
            // spec updated first, ahead of the port update.
            if (_updatePortPropertiesForObject != null)
            {
                int countUpdateRows = _updatePortPropertiesForObject.Count;
                int counter = 1;
                // The wait form is shown for the whole pass; the finally block closes it even when
                // an update throws.
                SplashScreenManager splashManager = new SplashScreenManager(null, typeof(WaitFormDlg), true, true, false);
                try
                {
                    ProjectUtils.RestoreView(CurrentActiveDocument);
                    splashManager.ShowWaitForm();
                    splashManager.SetWaitFormLocation();
                    splashManager.SetWaitFormCaption("Updating Branch Data");
                    foreach (ObjectId objId in _updatePortPropertiesForObject)
                    {
                        if (_updateSize2AndSize3AndSpecForObject != null && _updateSize2AndSize3AndSpecForObject.Contains(objId))
                        {
                            // counter is 1-based, so with three collected objects the descriptions
                            // run 1/3, 2/3, 3/3, and both descriptions for one object show the
                            // same number.
                            splashManager.SetWaitFormDescription($"Branch Symbol {counter}/{countUpdateRows} ...");
                            UpdateSize2AndSize3AndSpec(CurrentActiveDocument, objId, true, true);
                        }
                        splashManager.SetWaitFormDescription($"Line Segment {counter}/{countUpdateRows} ...");
                        var line = UpdatePortProperties(CurrentActiveDocument, objId);
                        // A segment-breaking symbol with fewer line connections than attachment
                        // points is not connected on every side, e.g. three attachment points but
                        // two connections; such objects are logged and recorded as failed inserts.
                        if (line != null && (line.IsSegmentBreakingSymbol && line.NumberOfLineConnections < line.NumberOfAttachmentPoints))
                        {
                            // Falls back to the origin and a zoom length of 1.0 when
                            // AddObjectForUpdatePortProperties stored no point or no positive zoom
                            // length for this object.
                            Point3d insertionPoint = Point3d.Origin;
                            if (_insertionPointForObject != null && _insertionPointForObject.ContainsKey(objId))
                            {
                                insertionPoint = _insertionPointForObject[objId];
                            }
                            double zoomLength = 1.0;
                            if (_zoomLengthForObject != null && _zoomLengthForObject.ContainsKey(objId))
                            {
                                zoomLength = _zoomLengthForObject[objId];
                            }

                            string msg = "Branch symbol connection failed at {0},{1},{2}. Best zoom side length {3}.";
                            string strMsg = string.Format(msg, insertionPoint.X, insertionPoint.Y, insertionPoint.Z, zoomLength);
                            Log.Warn(strMsg);
                            BranchSymbolPlacer bsp = new BranchSymbolPlacer
                            {
                                Position = insertionPoint,
                                ZoomLength = zoomLength,
                                BranchSymbol = objId,
                                CurrentDocument = CurrentActiveDocument,
                                PidDataLinksMng = PidDataLinksMng
                            };
                            // The failed-insert list is created lazily and appended to across
                            // runs; ShowFailedBranchSymbolInserts reads it, and nothing here
                            // empties it.
                            if (FailedBranchSymbolInserts == null)
                            {
                                FailedBranchSymbolInserts = new List<BranchSymbolPlacer>();
                            }
                            FailedBranchSymbolInserts.Add(bsp);
                        }
                        counter++;
                    }
                }
                finally
                {
                    if (splashManager != null && splashManager.IsSplashFormVisible)
                    {
                        splashManager.CloseWaitForm();
                    }
                }
                // Nulling the two id lists ends this run's batch so the next run collects afresh;
                // the insertion-point and zoom-length maps are kept and are overwritten per object
                // on later adds.
                _updatePortPropertiesForObject = null;
                _updateSize2AndSize3AndSpecForObject = null;
                splashManager = null;
            }

            // Reached on both paths that end the run, after the batch pass or with nothing
            // collected.
            _isFirstBranchCall = false;
            _branchSymbolPlacerList = null;
            RaiseBranchSymbolCompleted();
        }

        /// <summary>
        /// Event adapter that forwards the placer's completion to the handler.
        /// </summary>
        private void OnCurrentBranchSymbolPlacer_Completed(Object sender, PlacingCompletedEventArgs e)
        {
            HandleCurrentBranchSymbolPlacerCompleted(e);
        }

        /// <summary>
        /// Records the result of one placement and advances the loop. A Success status with catalog
        /// data assignment is added to _branchSymbolIdsForDataUpdate and, when the row has drawing
        /// links, queued for both the size/spec and the port update before continuing. Any other
        /// status, or Success without catalog assignment, queues only the port update for the
        /// event's row and continues. Exceptions are logged and not rethrown.
        /// </summary>
        private void HandleCurrentBranchSymbolPlacerCompleted(PlacingCompletedEventArgs e)
        {
            List<SpecFlowObjectData> specFlowObjectDataList = new List<SpecFlowObjectData>();
            try
            {
                if (e.Status == PlacingStatus.Success && e.AssignCatalogData)
                {
                    if (_branchSymbolIdsForDataUpdate == null)
                    {
                        _branchSymbolIdsForDataUpdate = new List<KeyValuePair<PlantObjectId, bool>>();
                    }
                    // The row id from the event is wrapped as a placed plant object id.
                    PlantObjectId plantObjectId = new PlantObjectId(e.RowId, PlantObjectType.Placed);
                    _branchSymbolIdsForDataUpdate.Add(new KeyValuePair<PlantObjectId, bool>(plantObjectId, true));
                    // On this path the loop advances only inside this check; a successful catalog
                    // placement whose row has no links returns without calling
                    // HandleCurrentBranchSymbolPlacerContinue.
                    if (PidDataLinksMng.HasLinks(e.RowId))
                    {
                        ObjectId objId = PidDataLinksMng.RowIdToObjectId(e.RowId);
                        AddObjectForUpdateSize2AndSize3AndSpec(objId);
                        AddObjectForUpdatePortProperties(objId, e.InsertionPoint, e.ZoomLength);
                        HandleCurrentBranchSymbolPlacerContinue();
                    }
                }
                else
                {
                    ObjectId objId = PidDataLinksMng.RowIdToObjectId(e.RowId);
                    AddObjectForUpdatePortProperties(objId, e.InsertionPoint, e.ZoomLength);
                    HandleCurrentBranchSymbolPlacerContinue();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleCurrentPlacerCompleted]", ex);
            }
        }

        /// <summary>
        /// Queues an object for the batch pass and remembers where and how far to zoom when
        /// reporting it. The id list holds each object once, while the maps keep the latest value
        /// per object; e.g. adding the same id twice with zoom lengths 5 and 0 leaves one list
        /// entry and a zoom length of 5, because zero or negative lengths are not stored.
        /// </summary>
        private void AddObjectForUpdatePortProperties(ObjectId objId, Point3d? insertionPoint, double zoomLength)
        {
            if (_updatePortPropertiesForObject == null)
            {
                _updatePortPropertiesForObject = new List<ObjectId>();
            }
            if (!_updatePortPropertiesForObject.Contains(objId))
            {
                _updatePortPropertiesForObject.Add(objId);
            }

            // A null point leaves any earlier stored point in place; the batch pass uses the
            // origin when none was ever stored.
            if (insertionPoint != null)
            {
                Point3d pt = insertionPoint.Value;
                if (_insertionPointForObject == null)
                {
                    _insertionPointForObject = new Dictionary<ObjectId, Point3d>();
                }
                _insertionPointForObject[objId] = pt;
            }

            if (zoomLength > 0)
            {
                if (_zoomLengthForObject == null)
                {
                    _zoomLengthForObject = new Dictionary<ObjectId, double>();
                }
                _zoomLengthForObject[objId] = zoomLength;
            }
        }

        /// <summary>
        /// Same set-like add for the size/spec list; the batch pass iterates the port-update list,
        /// so size and spec are only updated for ids that are also queued there.
        /// </summary>
        private void AddObjectForUpdateSize2AndSize3AndSpec(ObjectId objId)
        {
            if (_updateSize2AndSize3AndSpecForObject == null)
            {
                _updateSize2AndSize3AndSpecForObject = new List<ObjectId>();
            }
            if (!_updateSize2AndSize3AndSpecForObject.Contains(objId))
            {
                _updateSize2AndSize3AndSpecForObject.Add(objId);
            }
        }

        /// <summary>
        /// Order matters: the finished placer is detached and disposed before
        /// ProcessNextBranchSymbol creates the next one, because that call overwrites
        /// _currentBranchSymbolPlacer.
        /// </summary>
        private void HandleCurrentBranchSymbolPlacerContinue()
        {
            CleanUpCurrentBranchSymbolPlacer();
            ProcessNextBranchSymbol();
        }

        /// <summary>
        /// Unhooks the Completed handler before disposing so the disposed placer no longer reaches
        /// this handler; a second call with no current placer does nothing.
        /// </summary>
        private void CleanUpCurrentBranchSymbolPlacer()
        {
            if (_currentBranchSymbolPlacer != null)
            {
                _currentBranchSymbolPlacer.Completed -= OnCurrentBranchSymbolPlacer_Completed;
                _currentBranchSymbolPlacer.Dispose();
                _currentBranchSymbolPlacer = null;
            }
        }
        /// <summary>
        /// Exceptions thrown by subscribers are logged and swallowed, so they do not escape into
        /// the placing loop or the batch pass that raised the event.
        /// </summary>
        private void RaiseBranchSymbolCompleted()
        {
            if (BranchSymbolCompleted != null)
            {
                try
                {
                    BranchSymbolCompleted(this, EventArgs.Empty);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[RaiseBranchSymbolCompleted]", ex);
                }
            }
        }
        /// <summary>
        /// Detaches the branch-symbol completion handler and drops the reference to the catalog
        /// data assigner; the assigner itself is not disposed here. Errors are only logged.
        /// </summary>
        private void BranchSymbolCleanUpCurrentCatalogDataAssigner()
        {
            try
            {
                if (_branchSymbolCatalogDataAssigner != null)
                {
                    _branchSymbolCatalogDataAssigner.Completed -= OnCatalogDataAssigner_BranchSymbolCompleted;
                    _branchSymbolCatalogDataAssigner = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[BranchSymbolCleanUpCurrentCatalogDataAssigner] - error", ex);
            }
        }
        /// <summary>
        /// When catalog data assignment completes, the assigner is released first and the branch
        /// symbol work then ends through BranchSymbolFinalize.
        /// </summary>
        private void OnCatalogDataAssigner_BranchSymbolCompleted(Object sender, CatalogDataAssignerCompletedEventArgs e)
        {
            BranchSymbolCleanUpCurrentCatalogDataAssigner();
            BranchSymbolFinalize();
        }

        /// <summary>
        /// Alternative completion path that releases the assigner and then resumes the branch
        /// symbol placing loop instead of finalizing. The event args are not read.
        /// </summary>
        private void BranchSymbolHandleCatalogDataAssignerCompleted(CatalogDataAssignerCompletedEventArgs e)
        {
            try
            {
                BranchSymbolCleanUpCurrentCatalogDataAssigner();
                HandleCurrentBranchSymbolPlacerContinue();
            }
            catch (System.Exception ex)
            {
                Log.Error("[BranchSymbolHandleCatalogDataAssignerCompleted]", ex);
            }
        }
        /// <summary>
        /// Decides whether a branch line meets the main line at point ap in a way that suits a
        /// branch symbol. ap must pass the curve check against both lines and lie on the main
        /// segment, within tolerance. Both lines must then report an orientation near ap. The
        /// result is true when either the main line's first flag pairs with the branch line's end
        /// flag or the main line's end flag pairs with the branch line's first flag. If either
        /// orientation lookup fails, the result is false.
        /// </summary>
        internal bool IsValidBranchForBranchSymbol(LineSegment mainLineSegment, LineSegment branchLineSegment, Point3d ap, Tolerance tolerance)
        {
            bool retValue = false;
            if (AcadUtils.IsPointOnCurve(mainLineSegment, branchLineSegment, ap, tolerance) &&
                PnIdObjectUtils.IsPointOnLineSegment(mainLineSegment, ap, tolerance))
            {
                if (PnIdObjectUtils.GetLineOrientationNearPoint(mainLineSegment, ap,
                        out bool lstatus, out bool lEnd, tolerance) &&
                    PnIdObjectUtils.GetLineOrientationNearPoint(branchLineSegment, ap,
                        out bool bstatus, out bool bEnd, tolerance))
                {
                    retValue = (lstatus && bEnd) || (lEnd && bstatus);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Opens the failed-insert dialog modelessly, and only when at least one failed insert was
        /// recorded; the dialog receives only the document, and the list is not cleared here.
        /// </summary>
        internal void ShowFailedBranchSymbolInserts(Document currentActiveDocument)
        {
            if (FailedBranchSymbolInserts != null && FailedBranchSymbolInserts.Count > 0)
            {
                FailedBranchSymbolInsertsDlg fbis = new FailedBranchSymbolInsertsDlg(currentActiveDocument);
                fbis.Show();
            }
        }

        /// <summary>
        /// Starts a spec flow for not-placed objects modified since the last run. Each early return
        /// leaves the queue untouched, so the objects are picked up on a later call once the link
        /// is idle, a document is active and no command is running.
        /// </summary>
        private void HandleModifiedNPObjects()
        {
            try
            {
                if (_modifiedNPObjects.Count == 0)
                {
                    return;
                }
                if (IsBusy)
                {
                    return;
                }

                Document doc = Application.DocumentManager.MdiActiveDocument;
                if (doc == null)
                {
                    return;
                }

                if (IsCommandInProgress())
                {
                    return;
                }

                List<SpecFlowObjectData> specFlowObjectDataList = new List<SpecFlowObjectData>();
                // Deleted objects are dropped; the rest are wrapped with the flags false, true,
                // false, which differ from the placed-object handler only in the last argument.
                foreach (PlantObjectId plantObjectId in _modifiedNPObjects)
                {
                    if (!PidProjectPartMng.IsDeleted(plantObjectId))
                    {
                        SpecFlowObjectData specFlowObjectData = new SpecFlowObjectData(plantObjectId, false, true, false);
                        specFlowObjectDataList.Add(specFlowObjectData);
                    }
                }
                // The queue is cleared before the spec flow starts, so the flow works on this
                // snapshot and the queue is empty when it begins.
                _modifiedNPObjects.Clear();
                if (specFlowObjectDataList.Count > 0)
                {
                    StartSpecFlow(doc, specFlowObjectDataList, false);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error($"[HandleModifiedNPObjects] - caught ex", ex);
            }
        }

        /// <summary>
        /// Handles placed objects modified since the last run, in two passes over the same queue.
        /// The first pass updates Size2, Size3 and spec right away for linked rows whose Size or
        /// configured spec column changed. The second pass collects linked, non-deleted rows into
        /// one spec flow. Early returns keep the queue for a later call.
        /// </summary>
        private void HandleModifiedPObjects()
        {
            try
            {
                if (_modifiedPObjects.Count == 0)
                {
                    return;
                }
                if (IsBusy)
                {
                    return;
                }

                Document doc = Application.DocumentManager.MdiActiveDocument;
                if (doc == null)
                {
                    return;
                }

                if (IsCommandInProgress())
                {
                    return;
                }

                foreach (ChangedObject changedObj in _modifiedPObjects)
                {
                    if (PidDataLinksMng.HasLinks(changedObj.RowId))
                    {
                        var hasSizeChanges = changedObj.HasChanges("Size");
                        // The spec column name comes from the link configuration, so which
                        // property counts as a spec change depends on that setting.
                        var hasSpecChanges = changedObj.HasChanges(_specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn);
                        if (hasSizeChanges || hasSpecChanges)
                        {
                            var objId = PidDataLinksMng.RowIdToObjectId(changedObj.RowId);
                            // Only the kind of change that was seen is passed on; e.g. a Size-only
                            // change calls the update with true for size and false for spec.
                            UpdateSize2AndSize3AndSpec(doc, objId, hasSizeChanges, hasSpecChanges);
                        }
                    }
                }

                List<SpecFlowObjectData> specFlowObjectDataList = new List<SpecFlowObjectData>();
                foreach (var item in _modifiedPObjects)
                {
                    if (PidDataLinksMng.HasLinks(item.RowId))
                    {
                        // Every linked row is sent to the spec flow whether or not its change
                        // touched size or spec; deleted rows are skipped.
                        PlantObjectId plantObjectId = new PlantObjectId(item.RowId, PlantObjectType.Placed);
                        if (!PidProjectPartMng.IsDeleted(plantObjectId))
                        {
                            SpecFlowObjectData specFlowObjectData = new SpecFlowObjectData(plantObjectId, false, true, true);
                            specFlowObjectDataList.Add(specFlowObjectData);
                        }
                    }
                }
                // Cleared only after both passes; an exception before this point leaves the queue
                // for the next call.
                _modifiedPObjects.Clear();
                if (specFlowObjectDataList.Count > 0)
                {
                    StartSpecFlow(doc, specFlowObjectDataList, false);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Updates port properties for each queued row id that still has drawing links, under the
        /// same guards as the other handlers. An exception is logged and echoed to the command
        /// line, and if it happens before the Clear the queued rows stay for a later call.
        /// </summary>
        private void HandleObjectsForAttributeFlowPortProperties()
        {
            try
            {
                if (_objectsToUpdateAttributeFlowPortProperties.Count == 0)
                {
                    return;
                }
                if (IsBusy)
                {
                    return;
                }
                Document doc = Application.DocumentManager.MdiActiveDocument;
                if (doc == null)
                {
                    return;
                }
                if (IsCommandInProgress())
                {
                    return;
                }

                List<SpecFlowObjectData> specFlowObjectDataList = new List<SpecFlowObjectData>();
                if (_objectsToUpdateAttributeFlowPortProperties.Count > 0)
                {
                    foreach (int rowId in _objectsToUpdateAttributeFlowPortProperties)
                    {
                        if (PidDataLinksMng.HasLinks(rowId))
                        {
                            ObjectId objId = PidDataLinksMng.RowIdToObjectId(rowId);
                            UpdatePortProperties(doc, objId);
                        }
                    }
                }
                _objectsToUpdateAttributeFlowPortProperties.Clear();
            }
            catch (System.Exception ex)
            {
                Log.Error($"[HandleObjectsForAttributeFlowPortProperties] - caught ex", ex);
                EditorHelper.WriteMessage("\n[HandleObjectsForAttributeFlowPortProperties] " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the PipeLines owner of not-placed objects after a relationship event. The event's
        /// first row must be a PipeLines object and its second row must have a valid configured
        /// class. The method then walks the Main relationships of the second row. For each
        /// not-placed related object with a valid class and a port number, it finds the line
        /// segment attached at that port of the drawn asset and makes that segment the owner. When
        /// no segment is found, all PipeLines owners are removed.
        /// </summary>
        private void HandleDlmRelationshipEvent(RelationshipEventInfo eventInfo)
        {
            try
            {
                IACPDatabase dbAdapter = PidProjectPartMng.ACPDatabase;
                if (dbAdapter == null)
                {
                    return;
                }
                // Without a configured owner port number property the port cannot be found, so the
                // event is ignored.
                string ownerPortNumProp = LinkConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty;
                if (String.IsNullOrEmpty(ownerPortNumProp))
                {
                    return;
                }
                string className = _specDrivenLinkConfig.GetValidClassName(PidDataLinksMng, eventInfo.RowId2);
                if (PidDataLinksMng.IsObjectOfType(eventInfo.RowId1, "PipeLines") && !string.IsNullOrEmpty(className))
                {
                    PlantObjectId pipeLinePlantObjId = new PlantObjectId(eventInfo.RowId2, PlantObjectType.Placed);
                    if (PidProjectPartMng.Database.IsObjectValid(pipeLinePlantObjId))
                    {
                        ReadOnlyCollection<Relationship> rels = dbAdapter.GetRelationships(pipeLinePlantObjId, RelationshipRole.Main);
                        if (rels.Count > 0)
                        {
                            foreach (Relationship rel in rels)
                            {
                                PlantObjectId upstreamPlantObjectId = rel.RelatedPlantObjectId;
                                string upClassName = _specDrivenLinkConfig.GetValidClassName(PidProjectPartMng.DataLinksManager, upstreamPlantObjectId);
                                if (upstreamPlantObjectId.IsNotPlaced && !string.IsNullOrEmpty(upClassName))
                                {
                                    string portNumber = PidProjectPartMng.GetObjectPropertyAsString(upstreamPlantObjectId, ownerPortNumProp);
                                    if (!string.IsNullOrEmpty(portNumber))
                                    {
                                        // The port name is turned into an attachment point index;
                                        // -1 means it could not be resolved, and the object is
                                        // skipped.
                                        int portIdx = PnIdObjectUtils.GetAttachmentPointIndexFromPortName(portNumber);
                                        if (portIdx != -1)
                                        {
                                            // One transaction per related object. It is committed
                                            // only when the body runs to the end, so the
                                            // out-of-range continue below and any caught exception
                                            // leave it uncommitted.
                                            using (Transaction transaction = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
                                            {
                                                try
                                                {
                                                    var objId = PidDataLinksMng.RowIdToObjectId((int)pipeLinePlantObjId.RowId);
                                                    var asset = transaction.GetObject(objId, OpenMode.ForRead) as Asset;
                                                    if (asset != null)
                                                    {
                                                        // A port index past the asset's attachment points
                                                        // skips this related object; e.g. index 3 on an
                                                        // asset with three points is out of range.
                                                        if (portIdx >= asset.AttachmentPoints.Count)
                                                        {
                                                            continue;
                                                        }
                                                        // The current PipeLines owners of the not-placed
                                                        // object, compared below with the segment found at
                                                        // the port.
                                                        List<PlantObjectId> pipeLineOwners = dbAdapter.GetOwners(upstreamPlantObjectId, "PipeLines");
                                                        Point3d ap = asset.AttachmentPoints[portIdx];
                                                        ObjectId pipeLineId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(transaction, asset, ap, Tolerance);
                                                        if (pipeLineId.IsValid && !pipeLineId.IsErased)
                                                        {
                                                            int pipeLineRowId = PidDataLinksMng.ObjectIdToRowId(pipeLineId);
                                                            PlantObjectId pipeLinePoid = new PlantObjectId(pipeLineRowId, PlantObjectType.Placed);
                                                            // There is no owner yet, so a relationship to the
                                                            // found segment is added.
                                                            if (pipeLineOwners.Count == 0)
                                                            {
                                                                dbAdapter.AddRelationship(pipeLinePoid, upstreamPlantObjectId);
                                                            }
                                                            else if (pipeLineOwners.Count == 1)
                                                            {
                                                                // With one owner, the relationship is changed only
                                                                // when the owner's row differs from the found
                                                                // segment's row; matching rows are left alone.
                                                                if (pipeLineRowId != pipeLineOwners[0].RowId)
                                                                {
                                                                    dbAdapter.ChangeRelationship(upstreamPlantObjectId, pipeLineOwners[0], pipeLinePoid);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // With several owners, every owner other than the
                                                                // found segment is removed, and the segment is added
                                                                // only if it was not among them. E.g. owners A and B
                                                                // with B found keeps B alone; owners A and B with C
                                                                // found removes both and adds C.
                                                                bool hasRelationship = false;
                                                                foreach (PlantObjectId pipeLineOwner in pipeLineOwners)
                                                                {
                                                                    if (pipeLineOwner != pipeLinePoid)
                                                                    {
                                                                        dbAdapter.DeleteRelationshipBetween(pipeLineOwner, upstreamPlantObjectId);
                                                                    }
                                                                    else
                                                                    {
                                                                        hasRelationship = true;
                                                                    }
                                                                }
                                                                if (!hasRelationship)
                                                                {
                                                                    dbAdapter.AddRelationship(pipeLinePoid, upstreamPlantObjectId);
                                                                }
                                                            }
                                                        }
                                                        else if (pipeLineOwners.Count > 0)
                                                        {
                                                            // There is no usable segment at the port, so all
                                                            // existing PipeLines owners are removed.
                                                            foreach (var ownerPoid in pipeLineOwners)
                                                            {
                                                                dbAdapter.DeleteRelationshipBetween(ownerPoid, upstreamPlantObjectId);
                                                            }
                                                        }
                                                    }
                                                    transaction.Commit();
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    // Errors for one related object are logged, and the
                                                    // loop moves on to the next one.
                                                    Log.Error("[HandleDlmRelationshipEvent] - ex", ex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[HandleDlmRelationshipEvent] - ex", ex);
            }
        }

        /// <summary>
        /// Replays cached relationship events in their stored order, then empties the cache. Each
        /// event catches its own errors, so one failing event does not stop the rest. No busy or
        /// command check is made here.
        /// </summary>
        private void HandleCachedDlmEvents()
        {
            foreach (RelationshipEventInfo item in _cachedDlmEventInfoList)
            {
                HandleDlmRelationshipEvent(item);
            }
            _cachedDlmEventInfoList.Clear();
        }
        
        /// <summary>
        /// Starts an attribute flow for at most one modified line per call. Stale entries at the
        /// head, whose line row is deleted or whose document is disposed, are dropped first; only
        /// the busy check guards this handler. The flow's Completed event reaches
        /// OnAttributeFlow_Completed, and when the flow does not start,
        /// HandleAttributeFlowCompleted is called at once.
        /// </summary>
        private void HandleModifiedLines()
        {
            try
            {
                if (_modifiedLines.Count == 0) return;
                if (IsBusy) return;
                // Only the head is checked, so a stale entry behind a live one stays until it
                // reaches the head on a later call.
                while (_modifiedLines.Count > 0 && (PidDataLinksMng.IsDeleted(_modifiedLines[0].LineSegmentRowId) || _modifiedLines[0].Doc.IsDisposed))
                {
                    _modifiedLines.RemoveAt(0);
                }

                if (_modifiedLines.Count == 0)
                {
                    return;
                }
                
                var lineInfo = _modifiedLines[0];
                // Removed before starting, so a failed start does not retry the same line.
                _modifiedLines.RemoveAt(0);
                try
                {
                    _currentAttributeFlow = new AttributeFlow(PidProjectPartMng, lineInfo.Doc, this, lineInfo.LineSegmentRowId, lineInfo.ModifiedProperties, false);
                    _currentAttributeFlow.Completed += OnAttributeFlow_Completed;
                    // When started comes back false, no Completed event is relied on and
                    // completion is handled here instead.
                    _currentAttributeFlow.Start(out bool started);
                    if (!started)
                    {
                        HandleAttributeFlowCompleted();
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error($"[HandleModifiedLines] - caught attribute flow ex", ex);
                    GenericDialog.ShowError(918, PlantToolResources.Resources.PlantToolsResources.ErrorText,
                        "[HandleModifiedLines] - " + ex.Message, ex);
                    // On an exception the error is shown with code 918, and the flow is cleaned up
                    // without the completion handling.
                    CleanUpAttributeFlow();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error($"[HandleModifiedLines] - caught ex", ex);
            }
        }
    }
}
