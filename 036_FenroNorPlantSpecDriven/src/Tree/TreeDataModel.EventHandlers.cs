/*
 * Keeps the tree of P&ID and Plant 3D objects in step with the drawings and project databases. It
 * builds typed nodes and reacts to AutoCAD document, data-link, ACP, configuration and project
 * events. Most data-link and ACP handlers do not touch the tree directly. They add a small
 * EventInfo record to _cachedEvents, usually after checking that an equivalent record is not
 * already queued, and start a WinForms timer. On each tick the queue is processed only when the
 * manager is idle and no AutoCAD command is running; otherwise the timer restarts while events
 * remain. Document, drawing and configuration changes trigger a full Refresh instead.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeDataModel : IDisposable
    {
#region Create Nodes - we must always create first the parent, assign it to child creation method and add child to parent's list in Dataohd;


        /// <summary>
        /// Returns null when the object fails the filter and filtered-out objects are hidden;
        /// otherwise it builds, attaches and registers the node. A P&amp;ID-sourced tree takes the
        /// class name from the plain lookup and the sort index from the project part manager's
        /// GetParamOnline. Any other source uses the class lookup with its second argument set to
        /// true and keeps a sort index of 0.
        /// </summary>
        private DataNode CreateInlineInstrumentDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool isReducer, bool raiseEvent)
        {
            // The inclusion result is computed once and used twice: to drop the object, and to
            // flag it. With ShowFilteredOutObjects on, an excluded object still gets a node, but
            // IsObjectFilteredOut is true.
            var included = IsObjectIncluded(plantObjId);
            if (!ShowFilteredOutObjects && !included)
            {
                return null;
            }

            var strName = CreateInlineObjectName(plantObjId);
            double sortIndex = 0;
            string className = null;

            if (ModelDataSource == TreeDataModelSource.Pid)
            {
                className = GetObjectClassName(plantObjId);
                sortIndex = _prjMng.PidProjectPartManager.GetParamOnline(plantObjId);
            }
            else
            {
                className = GetObjectClassName(plantObjId, true);
            }
            

            var inlineInstrumentDataNode = new InlineInstrumentDataNode(this, parentNode, identifier, strName, plantObjId, DataNodeType.InlineInstrument)
            {
                PlantObjId = plantObjId,
                ClassName = className,
                SortIndex = sortIndex,
                IsObjectFilteredOut = !included
            };

            // The node is added to its parent and to _idToNodeDict before GetChildren runs, so it
            // is already in the tree and the lookup while its children load. Raising the added
            // event last means listeners receive a node whose children are already loaded.
            parentNode.AddNode(inlineInstrumentDataNode);
            AddNodeToDictionary(inlineInstrumentDataNode);
            inlineInstrumentDataNode.GetChildren();
            // Passing false leaves notification to the caller. HandleACPEvent passes true, so the
            // view learns of single nodes inserted after the tree was built.
            if (raiseEvent)
                RaiseAddedEvent(inlineInstrumentDataNode);

            return inlineInstrumentDataNode;
        }

        /// <summary>
        /// Plant 3D equipment passes true as the second argument of IsObjectIncluded, as the Plant
        /// 3D nozzle and pipe run component builders below do. The P&amp;ID equipment and nozzle
        /// builders use the one-argument form.
        /// </summary>
        private DataNode CreateP3dEquipmentDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool raiseEvent)
        {
            var included = IsObjectIncluded(plantObjId, true);
            if (!ShowFilteredOutObjects && !included)
            {
                return null;
            }

            var strName = CreateP3dEquipmentName(plantObjId);

            var equipmentDataNode = new P3DEquipmentDataNode(this, parentNode, identifier, strName, plantObjId)
            {
                PlantObjId = plantObjId,
                IsObjectFilteredOut = !included
            };


            // Unlike the inline instrument builder, no GetChildren call is made here, so equipment
            // nodes get no children loaded at creation.
            parentNode.AddNode(equipmentDataNode);
            AddNodeToDictionary(equipmentDataNode);
            if (raiseEvent)
                RaiseAddedEvent(equipmentDataNode);
            return equipmentDataNode;
        }


        /// <summary>
        /// P&amp;ID equipment follows the same fixed order as the other builders: filter check,
        /// name, construct with parent, attach to parent, register in the dictionary, then
        /// optionally raise the added event.
        /// </summary>
        private DataNode CreateEquipmentDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool raiseEvent)
        {
            var included = IsObjectIncluded(plantObjId);
            if (!ShowFilteredOutObjects && !included)
            {
                return null;
            }
            var strName = CreateEquipmentName(plantObjId);


            var equipmentDataNode = new EquipmentDataNode(this, parentNode, identifier, strName, plantObjId)
            {
                PlantObjId = plantObjId, 
                IsObjectFilteredOut = !included
            };

            parentNode.AddNode(equipmentDataNode);
            AddNodeToDictionary(equipmentDataNode);
            if (raiseEvent)
                RaiseAddedEvent(equipmentDataNode);
            return equipmentDataNode;
        }

        /// <summary>
        /// Equipment groups skip the filter and carry no plant object. Their identifier is derived
        /// only from the parent, and their name is reset to the localized Equipment string when the
        /// UI language changes.
        /// </summary>
        private DataNode CreateEquipmentGroupDataNode(DataNode parentNode, bool raiseEvent)
        {
            var identifier = GenerateIdentifierForEquipmentGroup(parentNode);

            DataNode equipmentGroupDataNode = new EquipmentGroupDataNode(this, parentNode, identifier);
            parentNode.AddNode(equipmentGroupDataNode);
            AddNodeToDictionary(equipmentGroupDataNode);
            if (raiseEvent)
                RaiseAddedEvent(equipmentGroupDataNode);
            return equipmentGroupDataNode;
        }


        /// <summary>
        /// Builds a P&amp;ID nozzle node. A null return means the nozzle was filtered out and
        /// hidden, so callers must expect null.
        /// </summary>
        private DataNode CreateNozzleDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool raiseEvent)
        {
            var included = IsObjectIncluded(plantObjId);
            if (!ShowFilteredOutObjects && !included)
            {
                return null;
            }

            var strName = CreateNozzleName(plantObjId);

            var nozzleDataNode = new NozzleDataNode(this, parentNode, identifier, strName, plantObjId)
            {
                PlantObjId = plantObjId, 
                IsObjectFilteredOut = !included
            };

            parentNode.AddNode(nozzleDataNode);
            AddNodeToDictionary(nozzleDataNode);
            if (raiseEvent)
                RaiseAddedEvent(nozzleDataNode);
            return nozzleDataNode;
        }

        /// <summary>
        /// Builds a Plant 3D nozzle node, using the Plant 3D form of the inclusion check and the
        /// Plant 3D nozzle naming.
        /// </summary>
        private DataNode CreateP3dNozzleDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool raiseEvent)
        {
            var included = IsObjectIncluded(plantObjId, true);

            
            if (!ShowFilteredOutObjects && !included)
            {
                return null;
            }

            var strName = CreateP3dNozzleName(plantObjId);

            var nozzleDataNode = new P3DNozzleDataNode(this, parentNode, identifier, strName, plantObjId)
            {
                PlantObjId = plantObjId, 
                IsObjectFilteredOut = !included
            };

            parentNode.AddNode(nozzleDataNode);
            AddNodeToDictionary(nozzleDataNode);
            if (raiseEvent)
                RaiseAddedEvent(nozzleDataNode);
            return nozzleDataNode;
        }

        /// <summary>
        /// Pipe run components are represented as P3DPartDataNode, and their display name comes
        /// from CreatePartName.
        /// </summary>
        private DataNode CreatePipeRunComponentDataNode(DataNode parentNode, string identifier, PlantObjectId plantObjId, bool raiseEvent)
        {
            var included = IsObjectIncluded(plantObjId, true);
            if (!ShowFilteredOutObjects && !included)
            {
                return null;
            }

            var strName = CreatePartName(plantObjId);
            var pipeRunComponentDataNode = new P3DPartDataNode(this, parentNode, identifier, strName, plantObjId)
            {
                PlantObjId = plantObjId, 
                IsObjectFilteredOut = !included
            };

            parentNode.AddNode(pipeRunComponentDataNode);
            AddNodeToDictionary(pipeRunComponentDataNode);
            if (raiseEvent)
                RaiseAddedEvent(pipeRunComponentDataNode);
            return pipeRunComponentDataNode;
        }
#endregion

#region Timers
        /// <summary>
        /// The timer is created lazily, and its Tick handler is subscribed only at creation, so
        /// repeated calls never add a second subscription. A timer that is already running is left
        /// alone, so a burst of queued events shares the pending tick.
        /// </summary>
        private void StartTimer()
        {
            if (_timer == null)
            {
                _timer = new System.Windows.Forms.Timer { Interval = _timerInterval };
                _timer.Tick += OnTimer_Tick;
            }

            if (!_timer.Enabled)
                _timer.Start();
        }

        /// <summary>
        /// Does nothing if the timer was never created.
        /// </summary>
        private void StopTimer()
        {
            _timer?.Stop();
        }
#endregion

#region Properties
        /// <summary>
        /// Mirrors which configurations are active: equipment, nozzle and spec objects are shown
        /// only when a matching active config exists. With no configs manager, the flags keep their
        /// previous values.
        /// </summary>
        private void UpdateShowObjectTypesFlags()
        {
            if (_prjMng.ConfigsMng == null)
                return;

            if (_prjMng.ConfigsMng.HasActiveEquipmentConfig)
                _showEquipments = true;
            else
                _showEquipments = false;

            if (_prjMng.ConfigsMng.HasActiveNozzleConfig)
                _showNozzles = true;
            else
                _showNozzles = false;

            if (_prjMng.ConfigsMng.HasActiveSpecConfig)
                _showSpecObjects = true;
            else
                _showSpecObjects = false;
        }
#endregion


        /// <summary>
        /// Reads one column from a row through the PnPAbstractRow indexer. A null row makes the
        /// indexer call throw, and a lookup error throws too; both are caught and logged at Debug
        /// level. The method returns null in those cases and when the value itself is null.
        /// </summary>
        private static string TryGetRowProperty(PnPRow row, string property)
        {
            try
            {
                var param = ((PnPAbstractRow)row)[property];
                if (param != null)
                    return param.ToString();
            }
            catch(Exception ex)
            {
                Log.Debug("[TryGetRowProperty] - ex", ex);
            }

            return null;
        }

        /// <summary>
        /// Fetches only the PnPType column of the row from the P&amp;ID or Plant 3D database. It
        /// returns true when that value equals FOLDER, ignoring case, so "Folder" also counts.
        /// </summary>
        private bool IsFolder(int rowId, bool isP3D)
        {
            try
            {
                PnPRow row = null;
                var fields = new StringCollection { "PnPType" };

                if (isP3D)
                {
                    // Without a Plant 3D data links manager the row stays null, so
                    // TryGetRowProperty returns null and the method returns false.
                    if (P3dDlm != null)
                        row = P3dDlm.GetPnPDatabase().GetRow(rowId, fields);
                }
                else
                {
                    row = PidDlm.GetPnPDatabase().GetRow(rowId, fields);
                }

                var rez = false;
                var type = TryGetRowProperty(row, "PnPType");
                if (type == null)
                    return rez;

                if (type.Equals("FOLDER", StringComparison.InvariantCultureIgnoreCase))
                    rez = true;

                return rez;
            }
            catch (Exception ex)
            {
                Log.Error("[IsFolder] - ex", ex);
                // Any database failure is logged and reported as not a folder.
                return false;
            }
        }

        private void ClearPaletteSettingsCache()
        {
            _paletteSettingsCache.ClearCache();
        }

        /// <summary>
        /// Equipment groups are the only nodes whose name is a fixed resource string rather than
        /// object data. Each one is renamed and gets its own name-changed event; other nodes are
        /// left untouched.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            foreach (DataNode dataNode in _idToNodeDict.Values)
            {
                if (dataNode.NodeType == DataNodeType.EquipmentGroup)
                {
                    dataNode.Name = PlantToolsResources.Equipment;
                    RaiseNameChangedEvent(dataNode);
                }
            }
        }

        /// <summary>
        /// The show flags are refreshed before Refresh, so the rebuilt tree already reflects the
        /// newly active configurations.
        /// </summary>
        private void OnConfigsManager_ConfigHandlersChanged(object sender, EventArgs e)
        {
            UpdateShowObjectTypesFlags();
            Refresh();
        }

#region Timer event handlers
        /// <summary>
        /// Stopping first makes each tick one-shot. If the manager is busy or an AutoCAD command is
        /// in progress, nothing is processed, and the timer restarts only while cached events
        /// remain. If HandleCachedEvents throws, the exception is logged, and the timer stays
        /// stopped until the next queued event calls StartTimer.
        /// </summary>
        private void OnTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                StopTimer();
                if (!Manager.Instance.IsBusy && !AcadUtils.IsCommandInProgress())
                {
                    HandleCachedEvents();
                }
                else
                {
                    if (HasCachedEvents())
                        StartTimer();
                }
            }
            catch (Exception ex)
            {
                Log.Debug("[OnTimer_Tick]", ex);
            }
        }
#endregion

#region Document manager event handlers
        /// <summary>
        /// Matters only when the tree shows the current drawing. A null document, when no drawing
        /// is active, forces a rebuild.
        /// </summary>
        private void OnDocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                if (e.Document == null)
                {
                    if (_modelDataSource == TreeDataModelSource.CurrentDrawing)
                        Refresh();

                    return;
                }

                if (_modelDataSource == TreeDataModelSource.CurrentDrawing)
                {
                    // A rebuild happens only for an active document whose name differs, ignoring
                    // case, from _currentDocName. Re-activating the drawing already shown does not
                    // rebuild the tree.
                    if (e.Document.IsActive && !e.Document.Name.Equals(_currentDocName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        Refresh();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[DocumentManager_DocumentActivated] - caught ex", ex);
            }
        }

        /// <summary>
        /// For a current-drawing tree, closing any document rebuilds the tree; the destroyed
        /// document is not checked.
        /// </summary>
        private void OnDocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            try
            {
                if (_modelDataSource == TreeDataModelSource.CurrentDrawing)
                {
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentDestroyed] - caught ex", ex);
            }
        }
#endregion

#region DLM event handlers
        private void OnDlm_DrawingEventOccurred(object sender, Autodesk.ProcessPower.DataLinks.DrawingEventArgs e)
        {
            try
            {
                // Forwards drawing events to the view when one is attached; with no view the event
                // is ignored.
                _view?.HandleViewerDrawingEvent(e);
            }
            catch(Exception ex)
            {
                Log.Error("[OnDlm_DrawingEventOccurred] - caught ex", ex);
            }
        }

        private void OnDocumentManager_DocumentCreateStarted(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                // When a new document starts to be created, the view's drawing viewer is cleared.
                _view?.ClearDrawingViewer();
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentCreateStarted] - caught ex", ex);
            }
        }

        /// <summary>
        /// Handles P&amp;ID data-link notifications by queueing work for the timer rather than
        /// changing the tree now. Drawing and folder rows are separated out first; their
        /// BeforeModify is queued once per row, and every other action on them is ignored. The
        /// return keeps those rows out of the object handling below.
        /// </summary>
        private void OnPidDlm_DataLinkOperationOccurred(object sender, DataLinkEventArgs e)
        {
            try
            {
                var dlm = (Autodesk.ProcessPower.DataLinks.DataLinksManager)sender;

                if (IsPIDDrawingOrFolderObject(e.RowId))
                {
                    if (e.Action == DataLinkAction.BeforeModify)
                    {
                        var eventInfo = GetCachedDrawingEventInfo(e.RowId);
                        if (eventInfo == null)
                        {
                            eventInfo = new DrawingFolderEventInfo(e.RowId, false);
                            _cachedEvents.Add(eventInfo);
                            StartTimer();
                        }
                    }
                    return;
                }

                switch (e.Action)
                {
                    case DataLinkAction.BeforeLink:
                    case DataLinkAction.BeforeUnlink:
                    case DataLinkAction.BeforeModify:
                        {
                            // These are Before notifications, so only the row id, object type and
                            // drawing id are captured here; the tree update itself runs later from
                            // the timer tick.
                            var plantObjId = GeneratePlantObjectId(e.RowId, PlantObjectType.Placed, ClassType.PID);
                            var objToProc = GetPIDObjectType(plantObjId);

                            // Inline assets, inline instruments and pipe line segments are always
                            // tracked. Equipment is tracked only when ShowEquipments is on, and
                            // nozzles only when ShowNozzles is on.
                            if (objToProc == PidObjectType.InlineAsset || objToProc == PidObjectType.InlineInstrument ||
                                objToProc == PidObjectType.PipeLineSegment ||
                                (ShowEquipments && objToProc == PidObjectType.Equipment) || (ShowNozzles && objToProc == PidObjectType.Nozzle))
                            {
                                // Only objects that have links are queued. The drawing recorded is
                                // the one of the first AutoCAD object returned by
                                // FindAcPpObjectIds.
                                if (PidDlm.HasLinks(e.RowId))
                                {
                                    var pos = e.RowId;
                                    var eventInfo = GetCachedPidObjectEventInfo(pos);
                                    if (eventInfo == null)
                                    {
                                        var ppList = dlm.FindAcPpObjectIds(pos);
                                        var acDwgId = ppList.First.Value.DwgId;

                                        eventInfo = new PidObjectEventInfo(pos, objToProc, acDwgId);
                                        _cachedEvents.Add(eventInfo);
                                        StartTimer();
                                    }
                                }
                            }
                            else if (objToProc == PidObjectType.PipeLineGroup)
                            {
                                var pos = e.RowId;
                                var eventInfo = GetCachedPipeLineGroupEventInfo(pos);
                                if (eventInfo == null)
                                {
                                    eventInfo = new PidPipeLineGroupEventInfo()
                                    {
                                        RowId = pos,
                                        DwgIds = PidPrjMng.GetPipeLineGroupDrawings(pos),
                                        ObjType = objToProc
                                    };
                                    _cachedEvents.Add(eventInfo);
                                    StartTimer();
                                }
                            }
                        }
                        break;
                    // For relink and transfer, both ends of the relationship are classified. The
                    // event is queued only when both ends are recognized types and this row pair
                    // is not already queued.
                    case DataLinkAction.BeforeRelink:
                    case DataLinkAction.BeforeTransfer:
                        {
                            var rel = e.Relationship;

                            var plantObjId1 = GeneratePlantObjectId(rel.RowId1, PlantObjectType.Placed, ClassType.PID);
                            var objToProc1 = GetPIDObjectType(plantObjId1);

                            var plantObjId2 = GeneratePlantObjectId(rel.RowId2, PlantObjectType.Placed, ClassType.PID);
                            var objToProc2 = GetPIDObjectType(plantObjId2);

                            if (objToProc1 != PidObjectType.None && objToProc2 != PidObjectType.None)
                            {
                                if (GetCachedRelationshipEventInfo(rel.RowId1, rel.RowId2) == null)
                                {
                                    var eventInfo = new PidRelationshipEventInfo
                                    {
                                        RowId1 = rel.RowId1,
                                        RowId2 = rel.RowId2,
                                        ObjType1 = objToProc1,
                                        ObjType2 = objToProc2
                                    };

                                    // The drawing id comes from the first end that is an inline
                                    // object or segment; if only the second end qualifies, that
                                    // end is used. If neither qualifies, DwgId keeps its default
                                    // value.
                                    if (objToProc1 == PidObjectType.InlineAsset ||
                                        objToProc1 == PidObjectType.InlineInstrument ||
                                        objToProc1 == PidObjectType.PipeLineSegment)
                                    {
                                        var ppList = dlm.FindAcPpObjectIds(rel.RowId1);
                                        eventInfo.DwgId = ppList.First.Value.DwgId;
                                    }
                                    else if (objToProc2 == PidObjectType.InlineAsset ||
                                        objToProc2 == PidObjectType.InlineInstrument ||
                                        objToProc2 == PidObjectType.PipeLineSegment)
                                    {
                                        var ppList = dlm.FindAcPpObjectIds(rel.RowId2);
                                        eventInfo.DwgId = ppList.First.Value.DwgId;
                                    }

                                    _cachedEvents.Add(eventInfo);
                                    StartTimer();
                                }
                            }
                        }
                        break;
                }
            }
            catch(Exception ex)
            {
                // DLException carries an error code that is logged separately before the general
                // log entry for the same exception.
                if (ex is DLException)
                {
                    Log.Error("[OnPidDlm_DataLinkOperationOccurred] - DL ex:" + ((DLException)ex).ErrorCode.ToString());
                }
                Log.Error("[OnPidDlm_DataLinkOperationOccurred] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Plant 3D counterpart of the P&amp;ID handler. Drawing and folder rows queue a
        /// DrawingFolderEventInfo flagged as Plant 3D on BeforeModify. Object rows are handled only
        /// for link, unlink and modify, and only when GetCachedPartObjectEventInfo finds nothing
        /// queued for the row.
        /// </summary>
        private void OnP3dDlm_DataLinkOperationOccurred(object sender, DataLinkEventArgs e)
        {
            try
            {
                var dlm = (Autodesk.ProcessPower.DataLinks.DataLinksManager)sender;

                if (IsP3DDrawingOrFolderObject(e.RowId))
                {
                    if (e.Action == DataLinkAction.BeforeModify)
                    {
                        var eventInfo = GetCachedDrawingEventInfo(e.RowId);
                        if (eventInfo == null)
                        {
                            eventInfo = new DrawingFolderEventInfo(e.RowId, true);
                            _cachedEvents.Add(eventInfo);
                            StartTimer();
                        }
                    }
                    return;
                }

                
                switch (e.Action)
                {
                    case DataLinkAction.BeforeLink:
                    case DataLinkAction.BeforeUnlink:
                    case DataLinkAction.BeforeModify:
                        if (GetCachedPartObjectEventInfo(e.RowId) == null)
                        {
                            // The type checks run in order: nozzle, pipe run component, line
                            // group, equipment. When ShowNozzles is off, a nozzle row falls
                            // through to the later checks rather than stopping here.
                            if (ShowNozzles && dlm.IsObjectOfType(e.RowId, "Nozzle"))
                            {
                                if (dlm.HasLinks(e.RowId))
                                {
                                    // Nozzle events record no drawing id, unlike equipment events
                                    // below.
                                    var eventInfo = new P3dObjectEventInfo(e.RowId, P3dObjectType.Nozzle);
                                    _cachedEvents.Add(eventInfo);
                                    StartTimer();
                                }
                            }
                            else if (dlm.IsObjectOfType(e.RowId, "PipeRunComponent"))
                            {
                                if (dlm.HasLinks(e.RowId))
                                {
                                    var eventInfo = new P3dObjectEventInfo(e.RowId, P3dObjectType.PipeRunComponent);
                                    // The matching P&ID object is looked up now so it can be
                                    // stored with the event. Any failure is swallowed, and the
                                    // event is still queued, just without CorrespondingPIDObject.
                                    try
                                    {
                                        GetP3dObjectLocation(GeneratePlantObjectId(e.RowId, PlantObjectType.Placed, ClassType.P3D), P3dObjectType.PipeRunComponent, out var plntObjId,
                                            out var _);

                                        eventInfo.CorrespondingPIDObject = plntObjId;
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    _cachedEvents.Add(eventInfo);
                                    StartTimer();
                                }
                            }
                            else if (dlm.IsObjectOfType(e.RowId, "P3dLineGroup"))
                            {
                                // Line groups are queued with all their drawings and without a
                                // link check, as in the P&ID pipe line group case.
                                var dwgIds = P3dPrjMng.GetPipeLineGroupDrawings(e.RowId);

                                var eventInfo = new P3dLineGroupEventInfo(e.RowId, dwgIds);
                                _cachedEvents.Add(eventInfo);
                                StartTimer();
                            }
                            else if (ShowEquipments && dlm.IsObjectOfType(e.RowId, "Equipment"))
                            {
                                if (dlm.HasLinks(e.RowId))
                                {
                                    var ppList = dlm.FindAcPpObjectIds(e.RowId);
                                    var acDwgId = ppList.First.Value.DwgId;

                                    var eventInfo = new P3dObjectEventInfo(e.RowId, P3dObjectType.Equipment, acDwgId);
                                    _cachedEvents.Add(eventInfo);
                                    StartTimer();
                                }
                            }
                        }
                        break;
                }


            }
            catch (Exception ex)
            {
                if (ex is DLException)
                {
                    Log.Error("[OnP3dDlm_DataLinkOperationOccurred] - DL ex:" + ((DLException)ex).ErrorCode.ToString());
                }
                Log.Error("[OnP3dDlm_DataLinkOperationOccurred] - caught away ex", ex);
            }
        }

        /// <summary>
        /// A deleted P&amp;ID drawing row is queued once as a P&amp;ID drawing/folder event; a
        /// second deletion of the same row while one is already queued is ignored.
        /// </summary>
        private void OnPidDwgTable_RowDeleted(object sender, PnPRowChangeEventArgs e)
        {
            var eventInfo = GetCachedDrawingEventInfo(e.RowId);
            if (eventInfo == null)
            {
                eventInfo = new DrawingFolderEventInfo(e.RowId, false);
                _cachedEvents.Add(eventInfo);
                StartTimer();
            }
        }


        /// <summary>
        /// Same as the P&amp;ID version, but the event is flagged as Plant 3D, and an early return
        /// skips rows already queued.
        /// </summary>
        private void OnP3dDwgTable_RowDeleted(object sender, PnPRowChangeEventArgs e)
        {
            var eventInfo = GetCachedDrawingEventInfo(e.RowId);
            if (eventInfo != null)
            {
                return;
            }

            eventInfo = new DrawingFolderEventInfo(e.RowId, true);
            _cachedEvents.Add(eventInfo);
            StartTimer();
        }

#endregion

#region ACP operation event handlers
        /// <summary>
        /// Applies one queued ACP operation to the tree. identif is the key of the object in the
        /// event; identifier, in the branches below, is the key of its parent or related object.
        /// Nodes are only ever created under parents that are already in _idToNodeDict.
        /// </summary>
        private void HandleACPEvent(ACPEventInfo info)
        {
            try
            {
                var args = info.EventData;
                var identif = GenerateIdentifierForObject(args.PlantObjectId);

                switch (args.OperationType)
                {
                    case ACPOperationType.ObjectAdded:
                        // handle create:
                        var parentObj = PidPrjMng.Database.GetRelatedObjectOfType(args.PlantObjectId, "InLineAssets");
                        // An object whose placed InLineAssets parent exists is treated as an
                        // in-line asset. The method returns even when that parent is not in the
                        // tree, so the instrument lookup below never runs for it.
                        if (parentObj.IsValid && parentObj.IsPlaced)
                        {
                            // we have an in-line asset;
                            var identifier = GenerateIdentifierForObject(parentObj);
                            if (_idToNodeDict.ContainsKey(identifier))
                            {
                                // Creation is skipped only when the object is already registered
                                // and this parent already lists it as a child. If the object is
                                // registered under a different parent, or not at all, needsCreate
                                // stays true and a node is created.
                                var needsCreate = true;
                                if (_idToNodeDict.ContainsKey(identif))
                                    needsCreate = !(_idToNodeDict[identifier].HasChild(identif));

                                if (needsCreate)
                                    CreateInlineAssetDataNode(_idToNodeDict[identifier], identif, args.PlantObjectId, false, true);
                            }
                            return;
                        }

                        parentObj = PidPrjMng.Database.GetRelatedObjectOfType(args.PlantObjectId, "InlineInstruments");
                        // For in-line instruments, a node is created whenever the parent is in the
                        // tree, with no existing-child check.
                        if (parentObj.IsValid && parentObj.IsPlaced)
                        {
                            // we have an in-line instrument;
                            var identifier = GenerateIdentifierForObject(parentObj);
                            if (_idToNodeDict.ContainsKey(identifier))
                            {
                                CreateInlineInstrumentDataNode(_idToNodeDict[identifier], identif, args.PlantObjectId, false, true);
                            }
                        }
                        break;

                    case ACPOperationType.ObjectDeleted:
                        if (_idToNodeDict.ContainsKey(identif))
                        {
                            DeleteNode(identif);
                        }
                        break;

                    case ACPOperationType.ObjectPropertiesChanged:
                        // A property change on an object that the project reports as deleted
                        // removes its node. Otherwise an existing node is refreshed from the
                        // object's current data.
                        if (PidPrjMng.IsDeleted(args.PlantObjectId))
                        {
                            DeleteNode(identif);
                        }
                        else if (_idToNodeDict.ContainsKey(identif))
                        {
                            var inidn = (InlineObjectDataNode)_idToNodeDict[identif];
                            UpdateInlineObjectNode(inidn);
                        }
                        break;

                    case ACPOperationType.RelationshipAdded:
                        // Only relationships between two in-line assets, or between two in-line
                        // instruments, are handled. The related object becomes a child of this
                        // object's node if it is not in the tree yet.
                        if (_idToNodeDict.ContainsKey(identif))
                        {
                            // the parent of the in-line object is of the same type;
                            if (PidPrjMng.IsObjectOfType(args.PlantObjectId, "InLineAssets") && PidPrjMng.IsObjectOfType(args.RelatedPlantObjectId, "InLineAssets"))
                            {
                                var identifier = GenerateIdentifierForObject(args.RelatedPlantObjectId);
                                if (!_idToNodeDict.ContainsKey(identifier))
                                {
                                    CreateInlineAssetDataNode(_idToNodeDict[identif], identifier, args.RelatedPlantObjectId, false, true);
                                }
                            }
                            else if (PidPrjMng.IsObjectOfType(args.PlantObjectId, "InlineInstruments") && PidPrjMng.IsObjectOfType(args.RelatedPlantObjectId, "InlineInstruments"))
                            {
                                var identifier = GenerateIdentifierForObject(args.RelatedPlantObjectId);
                                if (!_idToNodeDict.ContainsKey(identifier))
                                {
                                    CreateInlineInstrumentDataNode(_idToNodeDict[identif], identifier, args.RelatedPlantObjectId, false, true);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Every ACP operation is queued without a duplicate check and processed later from the
        /// timer.
        /// </summary>
        private void OnACPOperation(object sender, ACPOperationEventArgs e)
        {
            try
            {
                var eventInfo = new ACPEventInfo { EventData = e };
                _cachedEvents.Add(eventInfo);
                StartTimer();
            }
            catch(Exception ex)
            {
                Log.Error("[OnACPOperation] - caught ex", ex);
            }
        }

#endregion

#region Configs Managers event handlers
        /// <summary>
        /// A pipe line group has one node per drawing, keyed by both the object and the drawing id,
        /// so each of the group's drawings is checked. Any other object has a single key.
        /// </summary>
        private void HandleObjectLocationChanged(ObjectLocationEventArgs e)
        {
            if (PidPrjMng.IsObjectOfType(e.PlantObjectId, "PipeLineGroup"))
            {
                var dwgIds = PidPrjMng.GetPipeLineGroupDrawings((int)e.PlantObjectId.RowId);
                foreach (var dwgId in dwgIds)
                {
                    var identif = GenerateIdentifierForPLG(e.PlantObjectId, dwgId);
                    CheckRaiseObjectLocationChanged(identif, e.PlantObjectId);
                }
            }
            else
            {
                var identif = GenerateIdentifierForObject(e.PlantObjectId);
                CheckRaiseObjectLocationChanged(identif, e.PlantObjectId);
            }
        }

        /// <summary>
        /// The update is posted through InvokeHelper as a message, with the event args as its only
        /// argument, instead of changing the tree inside the configs manager's event.
        /// </summary>
        private void OnConfigsMng_ObjectLocationChanged(object sender, ObjectLocationEventArgs e)
        {
            InvokeHelper.Instance.PostMessage(new HandleObjectLocationChangedDelegate(HandleObjectLocationChanged), new object[] { e });
        }

        /// <summary>
        /// Only ObjectDataNode entries already in the tree are updated. The location is recomputed
        /// by the routine matching the node type; nodes of any other type fall back to the generic
        /// P&amp;ID location. Both the location and its inconsistency list are stored before
        /// listeners are told.
        /// </summary>
        private void CheckRaiseObjectLocationChanged(string identif, PlantObjectId plObjId)
        {
            if (_idToNodeDict.ContainsKey(identif))
            {
                var node = _idToNodeDict[identif];
                if (node is ObjectDataNode objectNode)
                {
                    ObjectLocation objectLocation;
                    List<InconsistencyData> inconsistenciesList;

                    if (node.NodeType == DataNodeType.Equipment)
                        objectLocation = GetEquipmentPidObjectLocation(plObjId, out _, out inconsistenciesList);
                    else if (node.NodeType == DataNodeType.Nozzle)
                        objectLocation = GetNozzlePidObjectLocation(plObjId, out _, out inconsistenciesList);
                    else if (node.NodeType == DataNodeType.P3DEquipment)
                        objectLocation = GetP3dEquipmentObjectLocation(plObjId, out _, out inconsistenciesList);
                    else if (node.NodeType == DataNodeType.P3DNozzle)
                        objectLocation = GetP3dNozzleObjectLocation(plObjId, out _, out inconsistenciesList);
                    else
                        objectLocation = GetPidObjectLocation(plObjId, out _, out inconsistenciesList);

                    objectNode.ObjectLocation = objectLocation;
                    objectNode.Inconsistencies = inconsistenciesList;

                    RaiseObjectLocationChangedEvent(node);
                }
            }
        }


#endregion

#region PnP project event handlers
        /// <summary>
        /// Any drawing added to the project rebuilds the whole tree, whatever the model source.
        /// </summary>
        private void OnPlantProject_DrawingEndAdd(object sender, DrawingEndAddEventArgs e)
        {
            Refresh();
        }

#endregion

#region ProjectManager's event handlers
        /// <summary>
        /// The cache is cleared before listeners are notified, so handlers that read palette
        /// settings in response do not receive entries cached before the change.
        /// </summary>
        private void OnPrjMng_PaletteSettingsChanged(object sender, EventArgs e)
        {
            ClearPaletteSettingsCache();
            PaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

#endregion

        /// <summary>
        /// Converts a row id with the data links manager of the chosen project. A failed
        /// conversion, or a class type other than PID or P3D, yields PlantObjectId.Null rather than
        /// an exception, so callers must check for Null.
        /// </summary>
        private PlantObjectId GeneratePlantObjectId(int rowId, PlantObjectType plantObjectType = PlantObjectType.Placed, ClassType classType = ClassType.PID)
        {
            var rez = PlantObjectId.Null;

            if (classType == ClassType.PID)
            {
                try
                { 
                    rez = PidPrjMng.DataLinksManager.RowIdToPlantObjectId(rowId);
                }
                catch(Exception)
                {
                }
            }
            else if (classType == ClassType.P3D)
            {
                try
                { 
                    rez = P3dPrjMng.DataLinksManager.RowIdToPlantObjectId(rowId);
                }
                catch (Exception)
                {
                }
            }

            return rez;
        }

        /// <summary>
        /// A queued change to a drawing or folder row. IsP3D tells which project database the row
        /// id belongs to.
        /// </summary>
        private class DrawingFolderEventInfo : EventInfo
        {
            public readonly int RowId;
            public readonly bool IsP3D;

            public DrawingFolderEventInfo(int rowId, bool isP3D)
            {
                RowId = rowId;
                IsP3D = isP3D;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, <{RowId}>, <{IsP3D}>";
            }
        }

        /// <summary>
        /// A queued Plant 3D line group change, with the drawings the group appears in.
        /// </summary>
        private class P3dLineGroupEventInfo : EventInfo
        {
            public readonly int RowId;
            public readonly List<int> DwgIds;

            public P3dLineGroupEventInfo(int rowId, List<int> dwgIds)
            {
                RowId = rowId;
                DwgIds = dwgIds;
            }

            public override string ToString()
            {
                // For example, row 12 with drawings 3 and 7 prints the list type name, then "(2,
                // <3, 7>)". A null list prints a count of 0 and an empty value.
                return $"{base.ToString()}, <{RowId}>, <{DwgIds}> ({DwgIds?.Count??0}, <{(DwgIds != null ? string.Join(", ", DwgIds) : null)}>)";
            }
        }


        /// <summary>
        /// A member-less base that lets _cachedEvents hold every kind of queued event in one list.
        /// </summary>
        private abstract class EventInfo
        {

        }

        /// <summary>
        /// Wraps the ACP event args as received, so HandleACPEvent can process them later from the
        /// timer.
        /// </summary>
        private class ACPEventInfo : EventInfo
        {
            public ACPOperationEventArgs EventData;
            public override string ToString()
            {
                return $"{base.ToString()}, <{EventData}>";
            }
        }
    }
}
