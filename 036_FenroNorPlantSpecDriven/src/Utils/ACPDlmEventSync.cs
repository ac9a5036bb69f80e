/*
 * Keeps not-placed plant objects in step with data-link changes to their placed counterparts and
 * with changes to drawing rows. Handlers for data-link operations and for drawing-table row
 * changes add at most one pending entry per row id or per drawing guid to a shared list. The list
 * is processed at once when no command is running, and otherwise when a command in a document
 * ends, fails or is cancelled. Object entries either refresh the tag and acquisition properties of
 * related not-placed objects or delete those objects. Drawing entries sync the drawing, then
 * update or delete the objects it holds.
 */
using System;
using System.Collections.Generic;

using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Tag;
using FenroNor.AcPlant.ACP;
using FenroNor.PluginUtils;

using log4net;
using R = FenroNor.PlantToolResources.Resources;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;


namespace FenroNor.PlantSpecDriven.Utils {
    public class ACPDlmEventSync : IDisposable {

        private readonly Autodesk.ProcessPower.DataLinks.DataLinksManager _dlm;

        private readonly IDatabase_ _database;
        private readonly ACPAcquisitionManager _acpAqcMng;
        private readonly ACPTagManager _acpTagManager;

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Pending object and drawing entries in arrival order; duplicates are kept out by the
        /// lookups below, and the list is emptied after every replay in HandleCachedEvents.
        /// </summary>
        private readonly List<EventInfo> _cachedDlmEventInfoList = new List<EventInfo>();

        /// <summary>
        /// All subscriptions are made here, and the drawing-table handlers need the "PnPDrawings"
        /// table of the manager's PnP database to be present at construction.
        /// </summary>
        public ACPDlmEventSync(Autodesk.ProcessPower.DataLinks.DataLinksManager dlm, IDatabase_ database, ACPAcquisitionManager acpAqcMng, ACPTagManager acpTagManager) {
            _acpTagManager = acpTagManager;
            _acpAqcMng = acpAqcMng;

            _database = database;
            _dlm = dlm;

            dlm.DataLinkOperationOccurred += OnDlm_DataLinkOperationOccurred;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;

            PnPTable drawingsTable = dlm.GetPnPDatabase().Tables["PnPDrawings"];
            drawingsTable.RowDeleted += OnDwgTable_RowDeleted;
            drawingsTable.RowChanged += OnDwgTable_RowChanged;
        }

        /// <summary>
        /// Removes the manager, document-manager and drawing-table subscriptions made in the
        /// constructor, and logs and swallows any failure so disposal does not throw; command
        /// handlers attached to individual documents are not detached here.
        /// </summary>
        public void Dispose() {
            try {
                _dlm.DataLinkOperationOccurred -= OnDlm_DataLinkOperationOccurred;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;

                PnPTable drawingsTable = _dlm.GetPnPDatabase().Tables["PnPDrawings"];
                drawingsTable.RowDeleted -= OnDwgTable_RowDeleted;
                drawingsTable.RowChanged -= OnDwgTable_RowChanged;
            } catch(Exception ex) {
                Log.Error("[Dispose] - caught ex", ex);
            }
        }

        /// <summary>
        /// Only documents created after this instance exists get these handlers, so command
        /// completion in those documents is what flushes entries cached while a command was
        /// running.
        /// </summary>
        private void OnDocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e) {
            e.Document.CommandCancelled += OnDocument_CommandCancelled;
            e.Document.CommandFailed += OnDocument_CommandFailed;
            e.Document.CommandEnded += OnDocument_CommandEnded;
        }

        #region event callbacks

        /// <summary>
        /// Ended, failed and cancelled commands all flush the queue, so entries cached during a
        /// command are handled whichever way the command finishes.
        /// </summary>
        private void OnDocument_CommandEnded(object sender, CommandEventArgs e) {
            HandleCachedEvents();
        }

        private void OnDocument_CommandFailed(object sender, CommandEventArgs e) {
            HandleCachedEvents();
        }

        private void OnDocument_CommandCancelled(object sender, CommandEventArgs e) {
            HandleCachedEvents();
        }

        /// <summary>
        /// Only Update, Delete and DeleteLink actions are queued. A second event for a row id that
        /// is already pending is dropped, and StartProcessEvents runs only when a new entry is
        /// added. The guid is read when the event arrives, not when it is replayed.
        /// </summary>
        private void OnDlm_DataLinkOperationOccurred(object sender, DataLinkEventArgs e) {
            try {
                switch (e.Action) {
                    case DataLinkAction.Update:
                    case DataLinkAction.Delete:
                    case DataLinkAction.DeleteLink:
                        // If the sender is not a DataLinksManager, dlm is null and
                        // GetPetGuidFromPnId stores a null guid.
                        DataLinksManager dlm = sender as DataLinksManager;
                        ObjectEventInfo objectInfo = GetCachedObjectOperation(e.RowId);
                        if (objectInfo == null) {
                            objectInfo = new ObjectEventInfo(e.RowId, GetPetGuidFromPnId(dlm, e.RowId));
                            _cachedDlmEventInfoList.Add(objectInfo);
                            StartProcessEvents();
                        }
                        break;
                }
            } catch(Exception ex) {
                Log.Error("[OnDlm_DataLinkOperationOccurred] - caught ex: " + ExceptionHelper.GetExceptionMessage(ex), ex);
            }
        }

        /// <summary>
        /// The drawing guid is looked up from the table row id. Failures here are logged only at
        /// Debug level, and the event is then not queued.
        /// </summary>
        private void OnDwgTable_RowChanged(object sender, PnPRowChangeEventArgs e) {
            try {
                string dwgGuid = _dlm.GetDrawingGuid(e.RowId);
                var drawingInfo = GetCachedDrawingOperation(dwgGuid);
                if(drawingInfo == null) {
                    drawingInfo = new DrawingEventInfo(dwgGuid, e.RowId);
                    _cachedDlmEventInfoList.Add(drawingInfo);
                    StartProcessEvents();
                }
            } catch(Exception ex) {
                Log.Debug("[OnDwgTable_RowChanged] - caught ex", ex);
            }
        }

        /// <summary>
        /// Queued exactly like a row change. HandleDrawingEvent later decides between delete and
        /// update by checking whether the drawing row can still be read.
        /// </summary>
        private void OnDwgTable_RowDeleted(object sender, PnPRowChangeEventArgs e) {
            try {
                
                string dwgGuid = _dlm.GetDrawingGuid(e.RowId);
                var drawingInfo = GetCachedDrawingOperation(dwgGuid);
                if(drawingInfo == null) {
                    drawingInfo = new DrawingEventInfo(dwgGuid, e.RowId);
                    _cachedDlmEventInfoList.Add(drawingInfo);
                    StartProcessEvents();
                }
            } catch(Exception ex) {
                Log.Debug("[OnDwgTable_RowDeleted] - caught ex", ex);
            }
        }

        /// <summary>
        /// While a command is in progress, entries stay cached. For example, updates to rows 5, 5
        /// and 7 during one command leave two entries, which are handled when that command
        /// finishes.
        /// </summary>
        private void StartProcessEvents() {

            if(!AcadUtils.IsCommandInProgress()) {
                HandleCachedEvents();
            }
        }

        /// <summary>
        /// Linear scan that returns the first drawing entry with a matching guid, or null.
        /// </summary>
        private DrawingEventInfo GetCachedDrawingOperation(string dwgGuid) {
            foreach(var info in _cachedDlmEventInfoList) {
                if(info is DrawingEventInfo) {
                    DrawingEventInfo dwgOpInfo = (DrawingEventInfo)info;
                    if(dwgOpInfo.DwgGuid == dwgGuid) {
                        return dwgOpInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan that returns the first object entry with a matching row id, or null.
        /// </summary>
        private ObjectEventInfo GetCachedObjectOperation(int rowid) {
            foreach (var info in _cachedDlmEventInfoList) {
                if (info is ObjectEventInfo) {
                    ObjectEventInfo objOpInfo = (ObjectEventInfo)info;
                    if (objOpInfo.RowId == rowid) {
                        return objOpInfo;
                    }
                }
            }

            return null;
        }

        #endregion // event callbacks

        /// <summary>
        /// Entries are handled in arrival order, with object and drawing entries mixed. The
        /// handlers catch their own exceptions, so the list is cleared even when an entry could not
        /// be handled, and failed entries are not retried.
        /// </summary>
        private void HandleCachedEvents() {
            foreach(var info in _cachedDlmEventInfoList) {
                if(info is ObjectEventInfo) {
                    HandleObjectEvent((ObjectEventInfo)info);
                } else if(info is DrawingEventInfo) {
                    HandleDrawingEvent((DrawingEventInfo)info);
                }
            }

            _cachedDlmEventInfoList.Clear();
        }

        /// <summary>
        /// The row id is treated as a placed object, and only relationships in which it has the
        /// main role are followed to not-placed objects. If the placed object is still valid and
        /// still linked, each related object gets its tag rebuilt. Acquisition properties are
        /// refreshed only when the placed object's class has Self update triggers. Otherwise the
        /// related not-placed objects are deleted. Per-object try blocks keep one failure from
        /// stopping the rest.
        /// </summary>
        private void HandleObjectEvent(ObjectEventInfo objectEvent) {
            try {
                var acpDatabase = _database.ACPDatabase;
                // Without an ACP database there is nothing to synchronise, and the entry is simply
                // discarded.
                if(acpDatabase == null) {
                    return;
                }

                PlantObjectId plantObjId = new PlantObjectId(objectEvent.RowId, PlantObjectType.Placed);
                var relationships = acpDatabase.GetRelationships(plantObjId, RelationshipRole.Main, true);

                if (_database.IsObjectValid(plantObjId) && _dlm.HasLinks(objectEvent.RowId)) {
                    foreach (var rel in relationships) {
                        if (rel.RelatedPlantObjectId.IsNotPlaced) {
                            try {
                                bool updateProperties = _acpAqcMng.HasUpdateTriggersForClass(_dlm.GetObjectClassname(objectEvent.RowId), TriggerTarget.Self);
                                UpdateObject(rel.RelatedPlantObjectId, updateProperties, true);
                            } catch (Exception ex) {
                                Log.Error("[HandleObjectEvent] - update obj ex", ex);
                            }
                        }
                    }
                } else {
                    foreach (var rel in relationships) {
                        if (rel.RelatedPlantObjectId.IsNotPlaced) {
                            try {
                                acpDatabase.DeleteNPO(rel.RelatedPlantObjectId, true);
                            } catch (Exception ex) {
                                Log.Error("[HandleObjectEvent] - delete obj ex", ex);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                Log.Error("[HandleObjectEvent] - ex", ex);
            }
        }

        /// <summary>
        /// Does nothing unless the ACP database is an ACPDatabase whose PnP database differs from
        /// the data-link manager's.
        /// </summary>
        private void HandleDrawingEvent(DrawingEventInfo drawingEvent) {
            try {
                var acpDatabase = _database.ACPDatabase as ACPDatabase;
                if(acpDatabase == null) {
                    return;
                }

                if(acpDatabase.PnPDatabase == _dlm.GetPnPDatabase()) {
                    return;
                }

                // The imported state is read before SyncDrawing, so the decision below reflects
                // the drawing as it was before this sync.
                bool imported = acpDatabase.IsDrawingImported(drawingEvent.DwgGuid);
                acpDatabase.SyncDrawing(drawingEvent.DwgGuid);

                if(imported) {
                    bool isAssem_Drawing_delete;
                    // A missing row, or a failed lookup, counts as a deleted drawing. In that case
                    // every object in the drawing is deleted instead of updated.
                    try {
                        isAssem_Drawing_delete = _dlm.GetPnPDatabase().GetRow(drawingEvent.DwgId) == null;
                    } catch(Exception){
                        isAssem_Drawing_delete = true;
                    }

                    List<PlantObjectId> objList;
                    objList = acpDatabase.GetObjectsInDrawing(drawingEvent.DwgGuid);
                    if(objList != null && objList.Count > 0) {
                        foreach(PlantObjectId plantObjId in objList) {
                            try {
                                if(isAssem_Drawing_delete) {
                                    acpDatabase.DeleteNPO(plantObjId, false);
                                } else {
                                    // Acquisition updates for objects in a changed drawing depend
                                    // on Related-target triggers defined for the "PnPDrawings"
                                    // class. Tags are always rebuilt.
                                    bool updateProperties = _acpAqcMng.HasUpdateTriggersForClass("PnPDrawings", TriggerTarget.Related);
                                    UpdateObject(plantObjId, updateProperties, true);
                                }
                            } catch(Exception ex) {
                                Log.Error("[HandleDrawingOperation] - obj ex: " + plantObjId, ex);
                            }
                        }
                    }
                }

            } catch(Exception ex) {
                Log.Error("[HandleDrawingOperation] - caught ex", ex);
            }
        }

        /// <summary>
        /// Acquisition properties are refreshed before the tag is rebuilt. Both callers in this
        /// class pass true for updateTag.
        /// </summary>
        private void UpdateObject(PlantObjectId plantObjectId, bool updateAcq, bool updateTag) {
            if (updateAcq) {
                _acpAqcMng.UpdateAcquisitionProperties(plantObjectId);
            }
            if (updateTag) {
                _acpTagManager.UpdateObjectTag(plantObjectId);
            }
        }

        /// <summary>
        /// Returns null when no manager is given; otherwise the lookup is done against that
        /// manager's PnP database.
        /// </summary>
        public string GetPetGuidFromPnId(DataLinksManager dataLinksManager, int rowId) {
            if (dataLinksManager != null) {
                return ACPDatabase.GetPetGuidFromPnId(dataLinksManager.GetPnPDatabase(), rowId);
            }
            return null;
        }

        #region internal classes

        /// <summary>
        /// Common base type that lets both kinds of entry share one queue. Handlers dispatch on the
        /// concrete type.
        /// </summary>
        private abstract class EventInfo {
            protected EventInfo() {
                
            }
        }

        private class ObjectEventInfo : EventInfo {
            public readonly int RowId;
            public readonly string Guid;

            public ObjectEventInfo(int rowId, string guid) {
                this.RowId = rowId;
                this.Guid = guid;
            }

            public override string ToString() {
                return $"{base.ToString()} <{RowId}>, <{Guid}>";
            }
        }

        /// <summary>
        /// DwgId is the drawing-table row id that HandleDrawingEvent uses to test whether the
        /// drawing row still exists.
        /// </summary>
        private class DrawingEventInfo : EventInfo {
            public readonly string DwgGuid;
            public readonly int DwgId;

            public DrawingEventInfo(string dwgGuid, int dwgId) {
                this.DwgGuid = dwgGuid;
                this.DwgId = dwgId;
            }

            public override string ToString() {
                return $"{base.ToString()} <{DwgId}>, <{DwgGuid}>";
            }
        }

        #endregion // internal classes

    }
}
