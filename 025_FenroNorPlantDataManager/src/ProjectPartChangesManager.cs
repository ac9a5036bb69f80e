/*
 * Tracks property edits for one project part and decides, per object, whether each becomes a
 * recorded change or is written at once. Placed objects keep their changes in a change set handed
 * in by the owner, which ResetChanges can replace. Not placed objects have a set of their own, but
 * most of their edits go straight to the ACP database or to external links. Every edit passes
 * through SetNewDataInternal, which collects proposals, including those that event handlers add
 * re-entrantly, into a pending map, raises proposal events and then flushes the whole batch. Reads
 * therefore layer pending edits over recorded changes over stored values. Initialize and
 * InitializeIncremental check recorded changes against the database and replay user changes
 * through the same path, so acquired values and tags are recomputed; status queries merge each
 * change's own status with statuses inherited through its change sources and keep results in a
 * cache that the record, revert and analysis paths clear.
 */
using ACP = FenroNor.ElriTor.ACP;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;

namespace FenroNor.PlantDataManager
{
    internal class ProjectPartChangesManager : IProjectPartChangesManager, IObjectDataAccessor
    {
        /// <summary>
        /// Fetched from the log helper on every access rather than stored in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// True only while PropagateDataCacheChangesFor replays row changes inside
        /// InitializeIncremental; the full Initialize path leaves it false. It is reset in a
        /// finally block, so an exception during replay can't leave it set.
        /// </summary>
        internal bool IsReplayingRowChanges { get; private set; } = false;

        /// <summary>
        /// Assigned once in the constructor; it only tells instances apart through
        /// ProjectPartChangesManagerId and ToString.
        /// </summary>
        private Guid _projectPartChangesManagerId;
        public Guid ProjectPartChangesManagerId => _projectPartChangesManagerId;

        /// <summary>
        /// Appends the instance guid in angle brackets to the default type name.
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}, <{_projectPartChangesManagerId}>";
        }

        /// <summary>
        /// Status cache shared by three readers with different key kinds: NodeView objects, raw
        /// drawing guid strings from GetDrawingChangeStatus, and DrawingPropertyStatusKey
        /// instances. Keys use their own equality, so a raw guid string matches only with identical
        /// casing. Recording, reverting, resetting or analyzing changes clears the whole
        /// dictionary, so a cached status is dropped once the change behind it moves.
        /// </summary>
        private readonly Dictionary<object, ChangeStatus> _objectStatusDict = new Dictionary<object, ChangeStatus>();
        /// <summary>
        /// Change set for placed objects. It is not readonly because ResetChanges swaps in a new
        /// set. Its row ids are the int form of PlantObjectId.RowId.
        /// </summary>
        private ProjectPartChanges _dataCacheChanges;
        /// <summary>
        /// Change set for not placed objects. It is created empty in the constructor and kept for
        /// the object's lifetime. It receives only NPO edits whose source properties still carry a
        /// recorded change; other NPO edits are written straight through.
        /// </summary>
        private readonly ProjectPartChanges _acpDataCacheChanges;
        private readonly ProjectPartManager _prjPartMng;
        private readonly IDatabase_ _database;
        /// <summary>
        /// Edits proposed during one SetNewDataInternal pass, keyed by object and then by
        /// undecorated property name. A later edit of the same property replaces the earlier one.
        /// GetObjectProperty reads this map first, so handlers of the proposal event already see
        /// proposed values. The map is emptied when the outermost pass flushes or fails.
        /// </summary>
        private readonly Dictionary<PlantObjectId, Dictionary<string, ObjectPropertyChangeData>> _pendingChanges = new Dictionary<PlantObjectId, Dictionary<string, ObjectPropertyChangeData>>();
        /// <summary>
        /// Database write time seen at the last AnalyzeDataCacheChanges that ran to its end.
        /// Analysis is skipped while the database hasn't been written since then, unless it is
        /// forced.
        /// </summary>
        private DateTime _lastDbSyncTime;
        private readonly ProjectChangesManager _changesMng;
        /// <summary>
        /// Set by the outermost SetNewDataInternal call. Nested calls made from DataChangesEvent
        /// handlers find it set and leave flushing to the outer call.
        /// </summary>
        private bool _insideChangePropagation;
        /// <summary>
        /// Set by Initialize, InitializeIncremental and, through Initialize, ResetChanges. Until
        /// then reads skip both change sets and go from pending edits straight to the database.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Raised with edit proposals during a pass and with accepted edits after the flush. It is
        /// also raised with add, delete, type-toggle and relationship changes of not placed
        /// objects, each batch as one event.
        /// </summary>
        public event EventHandler<PlantObjectChangesEventArgs> DataChangesEvent;

        /// <summary>
        /// Wires the part's NPO helper into the database, loads NPO data for the part's drawings,
        /// and starts with an empty NPO change set. The placed change set is taken as given,
        /// including null.
        /// </summary>
        public ProjectPartChangesManager(ProjectChangesManager changesMng, ProjectPartChanges dataCacheChanges, ProjectPartManager prjPartMng)
        {
            _projectPartChangesManagerId = Guid.NewGuid();
            _changesMng = changesMng;
            _dataCacheChanges = dataCacheChanges;
            _prjPartMng = prjPartMng;
            _database = _prjPartMng.Database;

            // The helper is assigned before any drawing is loaded through it below.
            _database.NPOxUtils = NPOxUtils;
            // A project without its ACP database yet has none (it is created when the first not
            // placed object is added, and takes the part's NPOxUtils then).
            if (_database.ACPDatabase != null)
                _database.ACPDatabase.NPOxUtils = NPOxUtils;
            // Loads NPO data for each drawing of the part up front, tagged with the part type;
            // null entries in the drawing list are skipped.
            foreach (var drawing in prjPartMng.GetDrawings())
            {
                if (drawing != null)
                {
                    NPOxUtils.LoadNPODrawing(drawing.Id, prjPartMng.PartType.AsProjectPart());
                }
            }
            // The NPO change set starts empty on every construction; only placed changes arrive
            // from outside, through dataCacheChanges.
            _acpDataCacheChanges = new ProjectPartChanges();
        }

        /// <summary>
        /// Read from the project part manager on each access rather than cached, so it returns
        /// whatever helper the part holds at that moment.
        /// </summary>
        public ACP.INPOUtils NPOxUtils => _prjPartMng.NPOxUtils;

        /// <summary>
        /// The name is undecorated first, so decorated and plain column names address the same
        /// pending entry and recorded change. The single edit still runs the full pass in
        /// SetNewDataInternal, with its proposal event and its accepted event.
        /// </summary>
        public void SetNewData(PlantObjectId plantObjId, string propName, object newValue, PlantObjectId currentlyTagEditedObject, ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps)
        {
            propName = StringUtils.GetUndecoratedColumnName(propName);
            List<ObjectPropertyChangeData> newDataInfos = new List<ObjectPropertyChangeData> { new ObjectPropertyChangeData(plantObjId, propName, newValue, changeSource, changeSourceObjProps) };
            SetNewDataInternal(newDataInfos, currentlyTagEditedObject, null);
        }

        /// <summary>
        /// Defaults to a user edit with no tag-edited object and no source properties.
        /// </summary>
        public void SetNewData(PlantObjectId plantObjId, string propName, object newValue, ChangeSource changeSource = ChangeSource.User, List<ObjectPropertyPair> changeSourceObjProps = null)
        {
            SetNewData(plantObjId, propName, newValue, PlantObjectId.Null, changeSource, changeSourceObjProps);
        }

        // IObjectDataAccessor writes: values become pending changes of the user, as SetNewData
        // records them; the _Xml forms go to the ACP database, as the not placed objects' do.
        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value) =>
            SetNewData(plantObjectId, propertyName, value, ChangeSource.User, null);

        /// <summary>
        /// Pairs names and values by index, so values needs at least as many entries as propNames.
        /// Each pair runs its own SetNewData pass and raises its own events.
        /// </summary>
        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values)
        {
            for (int i = 0; i < propNames.Count; i++)
                SetObjectProperty(plantObjectId, propNames[i], values[i]);
        }

        /// <summary>
        /// Each entry runs its own pass, so handlers get one accepted event per property rather
        /// than one for the whole dictionary.
        /// </summary>
        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange)
        {
            foreach (KeyValuePair<string, object> kvp in propertiesToChange)
                SetObjectProperty(plantObjectId, kvp.Key, kvp.Value);
        }

        /// <summary>
        /// Bypasses pending edits, change tracking and events entirely and writes straight to the
        /// ACP database, which must exist.
        /// </summary>
        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value) =>
            _database.ACPDatabase.SetObjectProperty_Xml(plantObjectId, propertyName, value);

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values) =>
            _database.ACPDatabase.SetObjectProperties_Xml(plantObjectId, propNames, values);

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) =>
            _database.ACPDatabase.SetObjectProperties_Xml(plantObjectId, propertiesToChange);

        /// <summary>
        /// Read from the ACP database directly, without the recorded-change lookup that
        /// GetAcquisitionMode does for placed objects.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName) =>
            _database.ACPDatabase.GetAcquisitionMode_Xml(plantObjId, propertyName);

        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode) =>
            _database.ACPDatabase.SetAcquisitionMode_Xml(plantObjId, propertyName, newAcquisitionMode);

        /// <summary>
        /// Combines the property's own recorded status with the strongest status reachable through
        /// its change sources. Example: an acquired value whose source property the user edited
        /// reports at least the user's status, even though its own change came from an acquisition
        /// rule.
        /// </summary>
        public ChangeStatus GetPropChangeStatus(PlantObjectId objId, string propertyName)
        {
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);
            // Placed ids look in the placed set and every other id in the NPO set. A missing set
            // means there is nothing to report.
            ProjectPartChanges targetChanges = objId.IsPlaced ? _dataCacheChanges : _acpDataCacheChanges;
            if (targetChanges == null)
                return ChangeStatus.None;

            // RowId is narrowed to int to match the change set's keys.
            var raw = targetChanges.GetPropertyChangeStatus((int)objId.RowId, propertyName);
            var inherited = GetStatusFromChangeSources(targetChanges.GetChange((int)objId.RowId, propertyName), 0);
            return MergeStatuses(raw, inherited);
        }

        // Walks ChangeSourceObjects recursively up to MaxChangeSourceDepth and returns
        // the highest UserChanged / Conflict status found on the source properties.
        private const int MaxChangeSourceDepth = 4;

        /// <summary>
        /// Depth counts levels below the starting change; at depth 4 the walk returns None. This
        /// also ends loops in which two changes name each other as sources. Example: A's sources
        /// hold B, and B's source C is user-changed. At depth 0 the walk visits B, finds it neither
        /// user-changed nor conflicting, recurses at depth 1, finds C UserChanged and returns that
        /// up to A.
        /// </summary>
        private ChangeStatus GetStatusFromChangeSources(PropertyDataChange change, int depth)
        {
            if (change?.ChangeSourceObjects == null) return ChangeStatus.None;
            if (depth >= MaxChangeSourceDepth) return ChangeStatus.None;
            var best = ChangeStatus.None;
            foreach (var src in change.ChangeSourceObjects)
            {
                // Sources without a property name can't be looked up and are skipped. Sources
                // whose property has no recorded change add nothing.
                if (src == null) continue;
                if (string.IsNullOrEmpty(src.PropertyName)) continue;
                var cs = src.ObjectId.IsPlaced ? _dataCacheChanges : _acpDataCacheChanges;
                var srcChange = cs?.GetChange((int)src.ObjectId.RowId, StringUtils.GetUndecoratedColumnName(src.PropertyName));
                if (srcChange == null) continue;
                // A user-changed or conflicting source ends the walk on its branch. Any other
                // source is followed further through its own sources, one level deeper.
                if (srcChange.ChangeStatus == ChangeStatus.UserChanged ||
                    srcChange.ChangeStatus == ChangeStatus.CurrentAndOtherUsersDifferentValues)
                {
                    best = MergeStatuses(best, srcChange.ChangeStatus);
                }
                else
                {
                    best = MergeStatuses(best, GetStatusFromChangeSources(srcChange, depth + 1));
                }
            }
            return best;
        }

        // Attaches the source object properties of a non-user change to the change just recorded, if any.
        private static void AttachChangeSources(ProjectPartChanges changes, int rowId, string propertyName, ObjectPropertyChangeData changeData)
        {
            // A user edit keeps no sources, and neither does a change whose list is null or empty.
            // The method runs after AddChange so that the target change normally exists, but a
            // missing one is simply ignored.
            if (changes == null || changeData == null) return;
            if (changeData.ChangeSource == ChangeSource.User) return;
            if (changeData.ChangeSourceObjects == null || changeData.ChangeSourceObjects.Count == 0) return;
            var change = changes.GetChange(rowId, StringUtils.GetUndecoratedColumnName(propertyName));
            if (change == null) return;
            // Replaces whatever sources the recorded change already had.
            change.ChangeSourceObjects = changeData.ChangeSourceObjects;
        }

        /// <summary>
        /// Maps each placed object with a recorded Tag change to the string form of the new value,
        /// or to null when the new value is null. Objects whose other properties changed but not
        /// Tag are left out. An empty map comes back when there is no placed change set.
        /// </summary>
        public Dictionary<PlantObjectId, string> GetPOTagDataCacheChanges()
        {
            var result = new Dictionary<PlantObjectId, string>();
            if (_dataCacheChanges == null)
                return result;
            
            foreach (var changeObjectId in _dataCacheChanges.GetChangedObjectIds())
            {
                var objectChange = _dataCacheChanges.GetChange(changeObjectId);
                if (objectChange.GetChangedProperties().Contains("Tag"))
                {
                    object value = objectChange.GetChange("Tag").PDMNewValue;
                    string tag = null;
                    if (value != null)
                    {
                        tag = value.ToString();
                    }
                    // These ids carry only the row id and the placed type, without guid or class
                    // name.
                    var objId = new PlantObjectId(changeObjectId, PlantObjectType.Placed);
                    result[objId] = tag;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns what NPOxUtils.GetTagValues reports for the ACP database. It returns null when
        /// the NPO set, the ACP database or the helper is missing. Errors are logged and then
        /// rethrown to the caller.
        /// </summary>
        public Dictionary<PlantObjectId, string> GetNPOTagDataCacheChanges()
        {
            Dictionary<PlantObjectId, string> oldValues = null;

            try
            {
                if (_acpDataCacheChanges != null && _database.ACPDatabase != null && NPOxUtils != null)
                {
                    oldValues = NPOxUtils.GetTagValues(_database.ACPDatabase);
                }
                    return oldValues;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Placed and not placed ids each use their own change set. An id that is neither, or whose
        /// set is missing, reports None. Each result merges the object's own status with the
        /// strongest status inherited through any of its changed properties.
        /// </summary>
        public ChangeStatus GetObjectChangeStatus(PlantObjectId objId)
        {
            if (_dataCacheChanges != null && objId.IsPlaced)
                return MergeStatuses(_dataCacheChanges.GetObjectChangeStatus((int)objId.RowId),
                                     GetInheritedStatusForObject(_dataCacheChanges, (int)objId.RowId));
            if (_acpDataCacheChanges != null && objId.IsNotPlaced)
                return MergeStatuses(_acpDataCacheChanges.GetObjectChangeStatus((int)objId.RowId),
                                     GetInheritedStatusForObject(_acpDataCacheChanges, (int)objId.RowId));
            return ChangeStatus.None;
        }

        // Highest status inherited through the change sources of any changed property of the object.
        private ChangeStatus GetInheritedStatusForObject(ProjectPartChanges changes, int rowId)
        {
            // Only properties that carry change sources contribute, and each walk starts at depth
            // 0.
            var objChange = changes?.GetChange(rowId);
            if (objChange == null) return ChangeStatus.None;
            var best = ChangeStatus.None;
            foreach (var propName in objChange.GetChangedProperties())
            {
                var propChange = objChange.GetChange(propName);
                if (propChange?.ChangeSourceObjects == null) continue;
                best = MergeStatuses(best, GetStatusFromChangeSources(propChange, 0));
            }
            return best;
        }

        /// <summary>
        /// Placed ids are rebuilt with guid and class name from the database, since the change set
        /// stores only row ids. NPO ids also take their object type from the ACP database. They are
        /// left out altogether when that database doesn't exist yet, so the list then holds placed
        /// objects only.
        /// </summary>
        public List<PlantObjectId> GetChangedObjectIds()
        {
            List<PlantObjectId> changedObjIds = new List<PlantObjectId>();
            if (_dataCacheChanges != null)
            {
                foreach (int rowId in _dataCacheChanges.GetChangedObjectIds())
                {
                    var modelItemName = _database.GetObjectClassName(rowId);
                    changedObjIds.Add(new PlantObjectId(rowId, _database.GetObjectGuid(rowId), PlantObjectType.Placed, modelItemName));
                }
            }
            
            if (_acpDataCacheChanges == null
                || _database.ACPDatabase == null)
                return changedObjIds;

            foreach (int rowId in _acpDataCacheChanges.GetChangedObjectIds())
            {
                changedObjIds.Add(new PlantObjectId(rowId, _database.GetObjectGuid(rowId), _database.ACPDatabase.GetObjectType(rowId), _database.GetObjectClassName(rowId)));
            }

            return changedObjIds;
        }

        /// <summary>
        /// Precedence: properties that aren't acquisition properties report None, and not placed
        /// objects read the ACP XML. Placed objects prefer a recorded new mode and fall back to the
        /// database. A recorded change back to None can't be told apart from no change, so it also
        /// falls through to the database value.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId objId, string propertyName)
        {
            string className = _prjPartMng.Database.GetObjectClassName(objId);
            if (!_database.IsAcquisitionProperty(className, propertyName))
                return AcquisitionMode.None;

            if (!objId.IsPlaced)
                return _database.ACPDatabase.GetAcquisitionMode_Xml(objId, propertyName);

            AcquisitionMode pendingMode = _dataCacheChanges.GetAcquisitionModeNewValue((int)objId.RowId, propertyName);
            if (pendingMode != AcquisitionMode.None)
                return pendingMode;

            return _database.GetAcquisitionMode(objId, propertyName);
        }

        /// <summary>
        /// Passes the current layered value as both old and new value, because a mode change alone
        /// leaves the value as it is. The exception is a switch to Acquire, where
        /// SetNewAcquisitionModeInternal replaces the new value with the acquired one.
        /// </summary>
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acquisitionMode)
        {
            object currentValue = GetObjectProperty(plantObjId, propertyName);
            SetNewAcquisitionModeInternal(plantObjId, propertyName, acquisitionMode, null, LockingInfo.Current, currentValue, currentValue);
        }

        private void SetNewAcquisitionModeInternal(PlantObjectId plantObjId, string propertyName, AcquisitionMode acqMode, DateTime? timeStamp, LockingInfo user, object pdmOldValue, object pdmNewValue, bool isLoadingProject = false)
        {
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);
            // The mode is read from the database before anything is recorded, so the recorded old
            // mode is the stored one rather than a pending one.
            AcquisitionMode oldMode = _database.GetAcquisitionMode(plantObjId, propertyName);

            // Switching to Acquire fetches the value the acquisition rule yields and records it as
            // an AcquisitionRule change, with the rule's source properties, through the normal
            // edit pass. The caller's new value then becomes the old value of the mode change.
            // Example: with value 10 and acquired value 12, a value change to 12 is recorded, and
            // the mode change carries old value 10 and new value 12.
            if (acqMode == AcquisitionMode.Acquire)
            {
                List<ObjectPropertyPair> sourceObjProps;
                object acquiredValue = _prjPartMng.AcquisitionManager.GetAcquisitionValue(plantObjId, propertyName, out sourceObjProps);
                pdmOldValue = pdmNewValue;
                pdmNewValue = acquiredValue;

                List<ObjectPropertyChangeData> newDataInfos = new List<ObjectPropertyChangeData> { new ObjectPropertyChangeData(plantObjId, propertyName, acquiredValue, ChangeSource.AcquisitionRule, sourceObjProps) };
                SetNewDataInternal(newDataInfos, PlantObjectId.Null, timeStamp);
            }

            // Placed objects record the mode change together with their drawing guids and the
            // loading flag. Not placed objects write the mode straight to the ACP XML and get no
            // change record.
            if (plantObjId.IsPlaced)
            {
                StringCollection drawingGuids = _database.GetObjectDrawingGuids(plantObjId);
                _dataCacheChanges.SetAcquisitionMode((int)plantObjId.RowId, drawingGuids, propertyName, oldMode, acqMode, timeStamp, user, pdmOldValue, pdmNewValue, isLoadingProject);
            }
            else
            {
                _database.ACPDatabase.SetAcquisitionMode_Xml(plantObjId, propertyName, acqMode);
            }

            // Cached statuses are cleared, and one accepted event is raised for the property even
            // when only the mode changed.
            _objectStatusDict.Clear();
            if (DataChangesEvent != null)
            {
                IClassDefinition clsDef = _database.GetObjectClass(plantObjId);
                var info = new PlantObjectEditAcceptedInfo(plantObjId, clsDef, propertyName);
                DataChangesEvent(this, new PlantObjectChangesEventArgs(info));
            }
        }

        public bool NullConvert { get; set; }

        /// <summary>
        /// Layered read: an edit pending in the current pass wins; then, once initialized, a
        /// recorded value change; then the stored value. Names are used as given here, while
        /// pending and recorded entries are stored under undecorated names, so a decorated name
        /// finds only the stored value.
        /// </summary>
        public object GetObjectProperty(PlantObjectId objId, string propName)
        {
            if (_pendingChanges.ContainsKey(objId) && _pendingChanges[objId].ContainsKey(propName))
                return _pendingChanges[objId][propName].Value;

            if (_initialized)
            {
                ProjectPartChanges changes = objId.IsPlaced ? _dataCacheChanges : _acpDataCacheChanges;
                // Only value changes count. A recorded change that only switched the acquisition
                // mode falls through to the database.
                if (changes.IsChanged((int)objId.RowId))
                {
                    PropertyDataChange propChange = changes.GetChange((int)objId.RowId)?.GetChange(propName);
                    if (propChange != null && propChange.IsValueChanged)
                        return propChange.PDMNewValue;
                }
            }

            return GetObjectProperty(_database, objId, propName);
        }

        /// <summary>
        /// The parameter named _database hides the field, so reads go to the database passed in.
        /// Placed objects read it directly. Not placed objects ask NPOxUtils first and fall back to
        /// the database only when the helper returns null without reporting the property as
        /// handled, so a handled null stays null.
        /// </summary>
        public object GetObjectProperty(IDatabase_ _database, PlantObjectId objId, string propName)
        {
            if (!objId.IsNotPlaced)
                return _database.GetObjectProperty(objId, propName);

            bool handled = false;
            object value = NPOxUtils?.GetObjectProperty(objId, propName, out handled);
            if (value == null && !handled)
                value = _database.GetObjectProperty(objId, propName);
            return value;
        }

        /// <summary>
        /// Same precedence as GetObjectProperty, done in bulk. Unresolved names are kept as
        /// name/index pairs and settled from pending edits, then from recorded changes, and
        /// whatever remains is fetched from the database in one call. Null or empty input returns
        /// null rather than an empty array.
        /// </summary>
        public object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames)
        {
            if (propertyNames == null || propertyNames.Count == 0)
                return null;

            object[] values = new object[propertyNames.Count];
            // Each pair keeps the caller's index, so a value lands in its original position
            // whichever stage resolves it.
            var remaining = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < propertyNames.Count; i++)
            {
                remaining.Add(new KeyValuePair<string, int>(propertyNames[i], i));
            }

            if (_pendingChanges.ContainsKey(objId))
            {
                var pending = _pendingChanges[objId];
                // Walking backwards lets RemoveAt drop resolved entries without skipping the next
                // one, and the remaining pairs keep their relative order.
                for (int i = remaining.Count - 1; i >= 0; i--)
                {
                    if (pending.ContainsKey(remaining[i].Key))
                    {
                        values[remaining[i].Value] = pending[remaining[i].Key].Value;
                        remaining.RemoveAt(i);
                    }
                }
            }

            if (remaining.Count == 0)
                return values;

            if (_initialized)
            {
                ProjectPartChanges changes = objId.IsPlaced ? _dataCacheChanges : _acpDataCacheChanges;
                if (changes.IsChanged((int)objId.RowId))
                {
                    ObjectDataChange objChange = changes.GetChange((int)objId.RowId);
                    if (objChange != null)
                    {
                        for (int i = remaining.Count - 1; i >= 0; i--)
                        {
                            PropertyDataChange propChange = objChange.GetChange(remaining[i].Key);
                            if (propChange != null && propChange.IsValueChanged)
                            {
                                values[remaining[i].Value] = propChange.PDMNewValue;
                                remaining.RemoveAt(i);
                            }
                        }
                    }
                }
            }

            if (remaining.Count > 0)
            {
                StringCollection dbPropertyNames = new StringCollection();
                foreach (var entry in remaining)
                {
                    dbPropertyNames.Add(entry.Key);
                }

                // dbPropertyNames was built in the order of remaining, so the i-th database value
                // belongs to remaining[i]. Example: names A, B, C with A pending and C recorded
                // leave remaining = [(B, 1)]; the database is asked for B only, and dbValues[0]
                // goes to values[1].
                object[] dbValues = _database.GetObjectProperties(objId, dbPropertyNames);
                for (int i = 0; i < dbPropertyNames.Count; i++)
                {
                    values[remaining[i].Value] = dbValues[i];
                }
            }

            return values;
        }

        public string GetObjectPropertyAsString(PlantObjectId objId, string propName)
        {
            return GetObjectProperty(objId, propName)?.ToString();
        }

        /// <summary>
        /// Checks placed recorded changes only, and returns true as soon as any new value's string
        /// form is longer than 255 characters. Example: a 256-character tag returns true; a tag of
        /// exactly 255 characters does not.
        /// </summary>
        internal bool AnyPropertyValueExceedsLengthLimit()
        {
            foreach (var objChange in _dataCacheChanges.Changes.Values)
            {
                foreach (var propChange in objChange.Changes.Values)
                {
                    if (propChange.PDMNewValue != null && propChange.PDMNewValue.ToString().Length > 255)
                        return true;
                }
            }
            return false;
        }

        internal bool SkipForceSyncPropagationOnce { get; set; }

        /// <summary>
        /// Records several edits in one pass, so handlers get a single accepted event listing all
        /// of them instead of one event per edit.
        /// </summary>
        internal void SetNewDataBatch(List<ObjectPropertyChangeData> newDataInfos, PlantObjectId currentlyTagEditedObject)
        {
            SetNewDataInternal(newDataInfos, currentlyTagEditedObject, null);
        }

        /// <summary>
        /// Maps a grid cell to an object property. Edits are ignored for a missing database, a
        /// missing column, a related column, or a column with per-row source properties whose row
        /// has none. Otherwise the row's own source property name replaces the column name, and the
        /// edit targets the row's PlantObjectId.
        /// </summary>
        internal void SetNewData(PelberaDataRow row, string propName, object newValue, ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps)
        {
            if (_database == null)
                return;

            if (!row.Table.Columns.Contains(propName))
                return;

            PelberaDataColumn column = (PelberaDataColumn)row.Table.Columns[propName];
            if (column.IsRelatedColumn)
                return;

            if (column.HasPerRowSourceProperties && !row.TryGetPerRowSourceProperty(column.ColumnName, out propName))
                return;

            propName = StringUtils.GetUndecoratedColumnName(propName);
            List<ObjectPropertyChangeData> newDataInfos = new List<ObjectPropertyChangeData> { new ObjectPropertyChangeData(row.PlantObjectId, propName, newValue, changeSource, changeSourceObjProps) };
            SetNewDataInternal(newDataInfos, PlantObjectId.Null, null);
        }

        /// <summary>
        /// Swaps in a new placed change set and rebuilds from it with a forced sync, so database
        /// values are read again even when the database wasn't written. propagate decides whether
        /// user changes are replayed.
        /// </summary>
        internal void ResetChanges(ProjectPartChanges changes, bool propagate = true)
        {
            _dataCacheChanges = changes;
            Initialize(true, propagate);
            _objectStatusDict.Clear();
        }

        /// <summary>
        /// Picks the greater underlying enum value, so the declaration order of ChangeStatus
        /// decides which status wins. Merging a status with itself returns it unchanged.
        /// </summary>
        private static ChangeStatus MergeStatuses(ChangeStatus status1, ChangeStatus status2)
        {
            return status1 > status2 ? status1 : status2;
        }

        private void TraceChangesCount()
        {
            var numberOfAcqChanges = 0;
            var numberOfTagChanges = 0;
            var numberOfFromToChanges = 0;
            var numberOfUserChanges = 0;

            foreach (var objChange in _dataCacheChanges.Changes)
            {
                foreach (var propChange in objChange.Value.Changes.Values)
                {
                    if (propChange.ChangeSource == ChangeSource.AcquisitionRule)
                        numberOfAcqChanges++;
                    else if (propChange.ChangeSource == ChangeSource.Tag)
                        numberOfTagChanges++;
                    else if (propChange.ChangeSource == ChangeSource.ToFrom)
                        numberOfFromToChanges++;
                    else if (propChange.ChangeSource == ChangeSource.User)
                        numberOfUserChanges++;
                }
            }

            Log.Debug("Total user: " + numberOfUserChanges.ToString());
            Log.Debug("Total acq: " + numberOfAcqChanges.ToString());
            Log.Debug("Total tag: " + numberOfTagChanges.ToString());
            Log.Debug("Total tofrom: " + numberOfFromToChanges.ToString());
        }

        // user: only set if this batch represents a remote user
        private void SetNewDataInternal(IEnumerable<ObjectPropertyChangeData> newDataInfos, PlantObjectId currentlyTagEditedObject, DateTime? timeStamp, LockingInfo user = null)
        {
            // Remembers whether this call is nested. Only the outermost call sets the flag,
            // flushes pending edits and clears state; a nested call that fails leaves the cleanup
            // to the outer one.
            var nestedInsidePropagation = _insideChangePropagation;
            if (!_insideChangePropagation)
                _insideChangePropagation = true;

            try
            {
                foreach (var item in newDataInfos)
                {
                    // An edit equal to the current layered value, pending edits included, is
                    // dropped without any event. Example: setting Tag to its current value X adds
                    // nothing. Setting it back to X after an earlier pending edit to Y in the same
                    // pass does add an entry, because the comparison sees Y.
                    if (!ValueComparer.AreValuesEqual(item.Value, GetObjectProperty(item.ObjectId, item.PropertyName)))
                    {
                        // The latest edit of a property wins; an earlier pending edit of it in the
                        // same pass is overwritten.
                        if (!_pendingChanges.ContainsKey(item.ObjectId))
                        {
                            _pendingChanges.Add(item.ObjectId, new Dictionary<string, ObjectPropertyChangeData>());
                        }
                        if (_pendingChanges[item.ObjectId].ContainsKey(item.PropertyName))
                        {
                            _pendingChanges[item.ObjectId][item.PropertyName] = item;
                        }
                        else
                        {
                            _pendingChanges[item.ObjectId].Add(item.PropertyName, item);
                        }
                        // Proposal events go out per edit while the flag is set. A handler that
                        // calls SetNewData re-enters this method as a nested call and only adds
                        // pending edits, which the flush below then picks up.
                        if (DataChangesEvent != null)
                        {
                            var oldClsDef = _database.GetObjectClass(item.ObjectId);

                            var info = new PlantObjectEditProposalInfo(item.ObjectId, oldClsDef, item.PropertyName, item.Value);

                            DataChangesEvent(this, new PlantObjectChangesEventArgs(info));
                        }
                    }
                }

                // A re-entrant call only records its pending edits; the outer call flushes them.
                if (nestedInsidePropagation) return;

                // Flush: every pending edit of every object, including edits added by nested
                // calls, is recorded or written here.
                List<PlantDataManagerCommon.PlantObjectChangeInfo> changedObjectsInfo = new List<PlantObjectChangeInfo>();

                foreach (var pendingStuff in _pendingChanges)
                {
                    var objId = pendingStuff.Key;
                    var clsDef = _database.GetObjectClass(objId);
                
                    foreach (var kvp in pendingStuff.Value)
                    {
                        var dataInfo = kvp.Value;

                        // Placed edits always become recorded changes. A replayed edit carries its
                        // original change data, which is added as a whole. A fresh edit is
                        // recorded with the stored database value as its old value.
                        if (objId.IsPlaced)
                        {
                            object storedValue = _database.GetObjectProperty(objId, kvp.Key);
                            var drawingGuids = _database.GetObjectDrawingGuids(objId);
                            // Lock owner: the edit's own user, else the batch's remote user, else
                            // the current user.
                            var lockingInfo = kvp.Value.User ?? user ?? LockingInfo.Current;

                            if (dataInfo.ChangeData != null)
                                _dataCacheChanges.AddChange((int)objId.RowId, drawingGuids, dataInfo.ChangeData, true);
                            else
                                _dataCacheChanges.AddChange((int)objId.RowId, drawingGuids, kvp.Key, storedValue, kvp.Value.Value, kvp.Value.ChangeSource, timeStamp, lockingInfo);
                            AttachChangeSources(_dataCacheChanges, (int)objId.RowId, kvp.Key, dataInfo);
                        }
                        else
                        {
                            // The value is written directly unless one of its source properties carries a pending change.
                            bool writeDirectly = true;
                            // Example: an acquired NPO value whose source property has any
                            // recorded status is recorded in the NPO set instead of being written,
                            // so it stays next to the change it derives from.
                            if (dataInfo.ChangeSourceObjects != null)
                            {
                                foreach (var sourceProp in dataInfo.ChangeSourceObjects)
                                {
                                    if (GetPropChangeStatus(sourceProp.ObjectId, sourceProp.PropertyName) != ChangeStatus.None)
                                    {
                                        writeDirectly = false;
                                        break;
                                    }
                                }
                            }

                            if (writeDirectly)
                            {
                                // Before a direct write, the property's recorded change in the NPO
                                // set is removed, so no earlier recorded value for it remains
                                // there.
                                _acpDataCacheChanges.RemoveChange((int)objId.RowId, dataInfo.PropertyName, "");

                                // Extension columns of the object's class go to the external links
                                // manager. Other properties are written to the ACP XML, but only
                                // once the drawing holding the object has been checked out where
                                // required. The accepted entry below is added whether or not the
                                // write took place.
                                if (_database.IsExtensionColumn(clsDef.Name, kvp.Key))
                                {
                                    _prjPartMng.Database.ExternalLinksManager.SetNewValue(objId, kvp.Key, dataInfo.Value);
                                }
                                else
                                {
                                    // Each direct write opens its own collaboration session around
                                    // the check-out and closes it afterwards.
                                    ICollaborationUtils cloudUtils = SettingsManager.Instance.CollaborationUtils;
                                    cloudUtils.Start(Manager.Instance.Settings.AutoCADVersion);
                                    string drawingGuid = _database.ACPDatabase.GetObjectDrawingGuid(objId);
                                    string _drawingname, _drawingVersion;
                                    _drawingname = _database.ACPDatabase.GetDrawingName(drawingGuid, out _drawingVersion);
                                    if (NPOUtils.CheckOutIfRequired(drawingGuid, _drawingname))
                                        _database.ACPDatabase.SetObjectProperty_Xml(objId, kvp.Key, dataInfo.Value);
                                    cloudUtils.Close();
                                }
                            }
                            else
                            {
                                // Deferred NPO edits are recorded like placed ones: with the
                                // stored value as old value, the same owner choice, and their
                                // sources attached.
                                object originalValue = _database.GetObjectProperty(objId, kvp.Key);
                                var drawingGuids = _database.GetObjectDrawingGuids(objId);
                                var lockingInfo = kvp.Value.User ?? user ?? LockingInfo.Current;
                                if (dataInfo.ChangeData != null)
                                    _acpDataCacheChanges.AddChange((int)objId.RowId, drawingGuids, dataInfo.ChangeData, true);
                                else
                                    _acpDataCacheChanges.AddChange((int)objId.RowId, drawingGuids, kvp.Key, originalValue, dataInfo.Value, dataInfo.ChangeSource, timeStamp, lockingInfo);
                                AttachChangeSources(_acpDataCacheChanges, (int)objId.RowId, kvp.Key, dataInfo);
                            }
                        }

                        // Each flushed edit yields exactly one accepted entry.
                        var pEvtInfo = new PlantObjectEditAcceptedInfo(objId, clsDef, dataInfo.PropertyName);

                        changedObjectsInfo.Add(pEvtInfo);
                    }
                }

                // State is reset before the accepted event is raised. Handlers that edit again
                // therefore start a fresh outermost pass that flushes on its own, instead of
                // adding to a batch that has already been emptied.
                _objectStatusDict.Clear();
                _pendingChanges.Clear();
                _insideChangePropagation = false;
                if (changedObjectsInfo.Count > 0)
                {
                    if (DataChangesEvent != null)
                    {
                        DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjectsInfo));
                    }
                }
            }
            catch (Exception)
            {
                // A nested failure is passed up untouched. The outermost call discards all pending
                // edits, nested ones included, so no half-finished proposals remain for later
                // reads to pick up.
                if (nestedInsidePropagation) throw;
                _pendingChanges.Clear();
                throw;
            }
            finally
            {
                if (!nestedInsidePropagation)
                {
                    _insideChangePropagation = false;
                }
            }
        }

        /// <summary>
        /// Brings each recorded placed change up to date with the database. Objects the database no
        /// longer returns are dropped from this set and from the project's data cache. Properties
        /// read back as null lose their change. The rest store the current value and acquisition
        /// mode. Nothing runs when the database wasn't written since the last sync, unless forced.
        /// </summary>
        private void AnalyzeDataCacheChanges(bool forceSync = false)
        {
            if (_database == null)
                return;

            DateTime lastWriteTime = _database.GetLastWriteTime();
            if (lastWriteTime <= _lastDbSyncTime && !forceSync)
                return;

            _objectStatusDict.Clear();
            // The unsaved flag is saved here and restored in finally, so this refresh alone never
            // changes it.
            bool hadUnsavedChanges = _dataCacheChanges.HasUnsavedChanges;
            try
            {
                foreach (int rowId in _dataCacheChanges.GetChangedObjectIds())
                {
                    ObjectDataChange objChange = _dataCacheChanges.GetChange(rowId);
                    StringCollection changedProps = objChange.GetChangedProperties();
                    Collection<object> dbValues = _database.GetProperties(objChange.ObjectId, changedProps);
                    if (dbValues == null)
                    {
                        _dataCacheChanges.RemoveChange(objChange.ObjectId);
                        _changesMng.RemoveObjectFromDataCache(_prjPartMng.PartType, objChange.ObjectId);
                    }
                    else
                    {
                        for (int i = 0; i < changedProps.Count; i++)
                        {
                            string propName = changedProps[i];
                            object dbValue = dbValues[i];
                            if (dbValue == null)
                            {
                                _dataCacheChanges.RemoveChange(objChange.ObjectId, propName, "");
                                _changesMng.RemoveObjectPropertyFromDataCache(_prjPartMng.PartType, objChange.ObjectId, propName);
                            }
                            else
                            {
                                AcquisitionMode acqMode = _database.GetAcquisitionMode(new PlantObjectId(rowId, PlantObjectType.Placed), propName);
                                objChange.SetPropertyCurrentDbValue(propName, dbValue, acqMode);
                            }
                        }
                    }
                }
            }
            finally
            {
                _dataCacheChanges.HasUnsavedChanges = hadUnsavedChanges;
            }

            AnalyzeDrawingPropertyChanges(hadUnsavedChanges);
            // Reached only when the loop didn't throw, so a failed analysis is tried again on the
            // next call even without a new database write.
            _lastDbSyncTime = lastWriteTime;
        }

        /// <summary>
        /// For each drawing row with changes, the change is dropped when the drawing no longer has
        /// a row in the database. Otherwise the drawing's current project values are stored as
        /// database values. Only the first listed drawing guid is used. Errors are logged and
        /// swallowed here, and the unsaved flag is restored as in the object pass.
        /// </summary>
        private void AnalyzeDrawingPropertyChanges(bool hadUnsavedChanges)
        {
            int[] drawingRowIds = _dataCacheChanges.GetChangedDrawingRowIds();
            if (drawingRowIds.Length == 0)
                return;

            try
            {
                foreach (int rowId in drawingRowIds)
                {
                    ObjectDataChange objChange = _dataCacheChanges.GetChange(rowId);
                    // Changes without a drawing guid can't be matched to a drawing and are left as
                    // they are.
                    if (objChange?.Drawings == null || objChange.Drawings.Count == 0)
                        continue;

                    string drawingGuid = objChange.Drawings[0];
                    if (_database.GetDrawingRowId(drawingGuid) <= 0)
                    {
                        _dataCacheChanges.RemoveChange(rowId);
                        _changesMng.RemoveObjectFromDataCache(_prjPartMng.PartType, rowId);
                        continue;
                    }

                    CategorizedProperties drawingProps = _prjPartMng.GetDrawingProperties(drawingGuid);
                    if (drawingProps == null)
                        continue;

                    foreach (string propName in objChange.GetChangedProperties())
                    {
                        string projectValue = drawingProps.GetPropertyValue(propName);
                        // Properties without a project value keep whatever database value they
                        // already had.
                        if (projectValue != null)
                            objChange.SetPropertyCurrentDbValue(propName, projectValue, AcquisitionMode.None);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                _dataCacheChanges.HasUnsavedChanges = hadUnsavedChanges;
            }
        }

        /// <summary>
        /// Rebuilds the placed change set by replay. User changes are taken out, the set is
        /// cleared, drawing changes are put back as clones, and each object change is applied again
        /// in timestamp order through the same internals as a live edit, so values derived from it
        /// are recomputed against current data. The originals' old values, old modes and
        /// previous-user data are then copied back, and tags are refreshed for placed and not
        /// placed objects.
        /// </summary>
        private void PropagateDataCacheChanges()
        {
            if (_dataCacheChanges == null)
                return;

            // The replay below reads userChanges after the set has been cleared, so it must stay a
            // separate collection from the set's own contents.
            SerializableDictionary<int, ObjectDataChange> userChanges = _dataCacheChanges.UserChanges;
            if (userChanges.Count == 0)
                return;

            Log.Debug($"[TagSpread] PropagateDataCacheChanges ENTRY userChanges count={userChanges.Count} rowIds=[{string.Join(",", userChanges.Keys)}]");
            int[] npoIdsBefore = _acpDataCacheChanges?.GetChangedObjectIds();
            Log.Debug($"[NpoLeak] BEFORE RemoveAllChanges: PO userChanges=[{string.Join(",", userChanges.Keys)}] NPO changedIds=[{(npoIdsBefore == null ? "(null)" : string.Join(",", npoIdsBefore))}]");

            _dataCacheChanges.RemoveAllChanges();
            ReinsertDrawingChanges(userChanges);

            int[] npoIdsAfter = _acpDataCacheChanges?.GetChangedObjectIds();
            Log.Debug($"[NpoLeak] AFTER RemoveAllChanges: PO changedIds=[{string.Join(",", _dataCacheChanges.GetChangedObjectIds())}] NPO changedIds=[{(npoIdsAfter == null ? "(null)" : string.Join(",", npoIdsAfter))}]");

            // Each entry pairs an object change with one of its property changes. Drawing changes
            // were already restored and are skipped.
            foreach (var entry in _dataCacheChanges.SortChangesByTimestamp(userChanges))
            {
                ObjectDataChange objChange = entry.Key;
                if (objChange.IsDrawingChange)
                    continue;

                int rowId = objChange.ObjectId;
                var objId = new PlantObjectId(rowId, _database.GetObjectGuid(rowId), PlantObjectType.Placed, _database.GetObjectClassName(rowId));
                PropertyDataChange propChange = entry.Value;

                // Mode changes are replayed first, with the loading flag set, so a switch to
                // Acquire recomputes the acquired value before any value change of the same
                // property is replayed.
                if (propChange.IsAcquisitionModeChanged)
                    SetNewAcquisitionModeInternal(objId, propChange.PropertyName, propChange.AcquisitionModeNewValue, propChange.Timestamp, propChange.User, propChange.PDMOldValue, propChange.PDMNewValue, true);

                if (propChange.IsValueChanged)
                {
                    // The original change travels as ChangeData, so SetNewDataInternal adds it
                    // back as a whole, keeping its timestamp and user.
                    var newDataInfos = new List<ObjectPropertyChangeData> { new ObjectPropertyChangeData(objId, propChange.PropertyName, propChange.PDMNewValue, ChangeSource.User, null, propChange) };
                    SetNewDataInternal(newDataInfos, PlantObjectId.Null, propChange.Timestamp, propChange.User);
                }

                // If replay recorded a change, its old value (when known), old acquisition mode
                // and previous-user data are copied back from the original. If nothing was
                // recorded, for example because the value already equals the stored value and the
                // edit pass dropped it, a clone of the original is put back directly, creating the
                // object change with the original drawings when needed.
                PropertyDataChange replayedChange = _dataCacheChanges.GetChange(rowId, propChange.PropertyName);
                if (replayedChange != null)
                {
                    if (propChange.PDMOldValue != null)
                        replayedChange.PDMOldValue = propChange.PDMOldValue;
                    replayedChange.AcquisitionModeOldValue = propChange.AcquisitionModeOldValue;
                    if (!ReferenceEquals(replayedChange.PrevData, propChange.PrevData))
                        replayedChange.PrevData = propChange.PrevData;
                }
                else
                {
                    PropertyDataChange clonedChange = propChange.Clone();
                    ObjectDataChange targetChange = _dataCacheChanges.GetChange(rowId);
                    if (targetChange == null)
                    {
                        targetChange = new ObjectDataChange(rowId) { Drawings = objChange.Drawings };
                        _dataCacheChanges.Changes.Add(rowId, targetChange);
                    }
                    targetChange.Changes.Add(clonedChange.PropertyName, clonedChange);
                }
            }

            // Recomputes the tag of each placed object whose Tag changed, except when that Tag
            // change itself came from tag recomputation. A failure on one object is logged and the
            // loop moves on.
            foreach (int rowId in _dataCacheChanges.GetChangedObjectIds())
            {
                try
                {
                    if (!_dataCacheChanges.IsChanged(rowId, "Tag"))
                        continue;

                    PropertyDataChange tagChange = _dataCacheChanges.GetChange(rowId)?.GetChange("Tag");
                    if (tagChange != null && tagChange.ChangeSource == ChangeSource.Tag)
                    {
                        Log.Debug($"[TagSpread] PropagateDataCacheChanges fix-tags loop: skip rowId={rowId} (Tag change is ChangeSource.Tag — reactive already computed)");
                        continue;
                    }

                    _prjPartMng.TagManager.UpdateObjectTag(new PlantObjectId(rowId, _database.GetObjectGuid(rowId), PlantObjectType.Placed, _database.GetObjectClassName(rowId)), ChangeSource.Tag);
                }
                catch (Exception e)
                {
                    Log.Error("Error while updating PO tags after changes propagation", e);
                }
            }

            // The NPO pass needs both the NPO set and the ACP database; without them propagation
            // ends after the placed objects.
            if (_acpDataCacheChanges == null || _database.ACPDatabase == null)
                return;

            // Same tag pass for not placed objects, whose ids take their object type from the ACP
            // database.
            foreach (int rowId in _acpDataCacheChanges.GetChangedObjectIds())
            {
                try
                {
                    if (!_acpDataCacheChanges.IsChanged(rowId, "Tag"))
                        continue;

                    PropertyDataChange tagChange = _acpDataCacheChanges.GetChange(rowId)?.GetChange("Tag");
                    if (tagChange != null && tagChange.ChangeSource == ChangeSource.Tag)
                    {
                        Log.Debug($"[TagSpread] PropagateDataCacheChanges fix-tags NPO loop: skip rowId={rowId} (Tag change is ChangeSource.Tag)");
                        continue;
                    }

                    _prjPartMng.TagManager.UpdateObjectTag(new PlantObjectId(rowId, _database.GetObjectGuid(rowId), _database.ACPDatabase.GetObjectType(rowId), _database.GetObjectClassName(rowId)), ChangeSource.Tag);
                }
                catch (Exception e)
                {
                    Log.Error("Error while updating NPO tags after changes propagation", e);
                }
            }

            Log.Debug("[TagSpread] PropagateDataCacheChanges EXIT");
        }

        /// <summary>
        /// Drawing changes aren't replayed through the edit pass, so they are copied back as
        /// clones. A row id already present in the set is left as it is.
        /// </summary>
        private void ReinsertDrawingChanges(SerializableDictionary<int, ObjectDataChange> userChanges)
        {
            foreach (var entry in userChanges)
            {
                if (entry.Value.IsDrawingChange && !_dataCacheChanges.Changes.ContainsKey(entry.Key))
                {
                    _dataCacheChanges.Changes.Add(entry.Key, entry.Value.Clone(null));
                }
            }
        }

        /// <summary>
        /// Falls back to a full Initialize when rowIds is null or none of the rows has a recorded
        /// change; otherwise only those rows are analyzed and replayed. Unlike Initialize, it does
        /// not clear HasUnsavedChanges at the end.
        /// </summary>
        internal void InitializeIncremental(IReadOnlyCollection<int> rowIds, bool forceSync = true)
        {
            bool hasChangesForRows = false;
            if (rowIds != null && _dataCacheChanges != null)
            {
                hasChangesForRows = rowIds.Any(rowId => _dataCacheChanges.GetChange(rowId) != null);
            }

            if (!hasChangesForRows)
            {
                Initialize(forceSync, true);
                return;
            }

            _initialized = true;
            try
            {
                // As in Initialize, relationship reads are cached only for the duration and
                // switched off again in finally, also when analysis or replay throws.
                _prjPartMng.Database.UseCacheForRelationships = true;
                if (_prjPartMng.Database.ACPDatabase != null)
                {
                    _prjPartMng.Database.ACPDatabase.UseCacheForRelationships = true;
                }

                AnalyzeDataCacheChangesFor(rowIds);
                IsReplayingRowChanges = true;
                PropagateDataCacheChangesFor(rowIds);
            }
            finally
            {
                IsReplayingRowChanges = false;
                _prjPartMng.Database.UseCacheForRelationships = false;
                if (_prjPartMng.Database.ACPDatabase != null)
                {
                    _prjPartMng.Database.ACPDatabase.UseCacheForRelationships = false;
                }
            }
        }

        /// <summary>
        /// Row-limited form of AnalyzeDataCacheChanges. It skips rows without a change and drawing
        /// rows, ignores the last sync time and leaves it as it is, and treats vanished objects and
        /// null properties the same way.
        /// </summary>
        private void AnalyzeDataCacheChangesFor(IReadOnlyCollection<int> rowIds)
        {
            if (_database == null || _dataCacheChanges == null)
                return;

            _objectStatusDict.Clear();
            bool hadUnsavedChanges = _dataCacheChanges.HasUnsavedChanges;
            try
            {
                foreach (int rowId in rowIds)
                {
                    ObjectDataChange objChange = _dataCacheChanges.GetChange(rowId);
                    if (objChange == null || objChange.IsDrawingChange)
                        continue;

                    StringCollection changedProps = objChange.GetChangedProperties();
                    Collection<object> dbValues = _database.GetProperties(objChange.ObjectId, changedProps);
                    if (dbValues == null)
                    {
                        _dataCacheChanges.RemoveChange(objChange.ObjectId);
                        _changesMng.RemoveObjectFromDataCache(_prjPartMng.PartType, objChange.ObjectId);
                        continue;
                    }

                    for (int i = 0; i < changedProps.Count; i++)
                    {
                        string propName = changedProps[i];
                        object dbValue = dbValues[i];
                        if (dbValue == null)
                        {
                            _dataCacheChanges.RemoveChange(objChange.ObjectId, propName, "");
                            _changesMng.RemoveObjectPropertyFromDataCache(_prjPartMng.PartType, objChange.ObjectId, propName);
                        }
                        else
                        {
                            AcquisitionMode acqMode = _database.GetAcquisitionMode(new PlantObjectId(rowId, PlantObjectType.Placed), propName);
                            objChange.SetPropertyCurrentDbValue(propName, dbValue, acqMode);
                        }
                    }
                }
            }
            finally
            {
                _dataCacheChanges.HasUnsavedChanges = hadUnsavedChanges;
            }
        }

        /// <summary>
        /// Row-limited replay. Each row's change is cloned, stripped by RemoveNonUserChanges for
        /// the current user, and kept only when something remains. Those rows are removed whole
        /// from the set and replayed in timestamp order, as in PropagateDataCacheChanges. Rows
        /// whose clone ends up empty keep their recorded changes untouched.
        /// </summary>
        private void PropagateDataCacheChangesFor(IReadOnlyCollection<int> rowIds)
        {
            if (_dataCacheChanges == null)
                return;

            LockingInfo currentUser = LockingInfo.Current;
            var userChanges = new SerializableDictionary<int, ObjectDataChange>();
            foreach (int rowId in rowIds)
            {
                ObjectDataChange objChange = _dataCacheChanges.GetChange(rowId);
                if (objChange == null || objChange.IsDrawingChange)
                    continue;

                ObjectDataChange userChange = objChange.Clone(null);
                userChange.RemoveNonUserChanges(currentUser, false);
                if (userChange.HasChanges)
                    userChanges[rowId] = userChange;
            }

            if (userChanges.Count == 0)
                return;

            foreach (int rowId in userChanges.Keys)
            {
                // Removal comes before replay so that the edit pass compares against stored values
                // instead of the old recorded ones.
                _dataCacheChanges.RemoveChange(rowId);
            }

            foreach (var entry in _dataCacheChanges.SortChangesByTimestamp(userChanges))
            {
                ObjectDataChange objChange = entry.Key;
                int rowId = objChange.ObjectId;
                var objId = new PlantObjectId(rowId, _database.GetObjectGuid(rowId), PlantObjectType.Placed, _database.GetObjectClassName(rowId));
                PropertyDataChange propChange = entry.Value;

                if (propChange.IsAcquisitionModeChanged)
                    SetNewAcquisitionModeInternal(objId, propChange.PropertyName, propChange.AcquisitionModeNewValue, propChange.Timestamp, propChange.User, propChange.PDMOldValue, propChange.PDMNewValue, true);

                if (propChange.IsValueChanged)
                {
                    var newDataInfos = new List<ObjectPropertyChangeData> { new ObjectPropertyChangeData(objId, propChange.PropertyName, propChange.PDMNewValue, ChangeSource.User, null, propChange) };
                    SetNewDataInternal(newDataInfos, PlantObjectId.Null, propChange.Timestamp, propChange.User);
                }

                PropertyDataChange replayedChange = _dataCacheChanges.GetChange(rowId, propChange.PropertyName);
                if (replayedChange != null)
                {
                    if (propChange.PDMOldValue != null)
                        replayedChange.PDMOldValue = propChange.PDMOldValue;
                    replayedChange.AcquisitionModeOldValue = propChange.AcquisitionModeOldValue;
                    if (!ReferenceEquals(replayedChange.PrevData, propChange.PrevData))
                        replayedChange.PrevData = propChange.PrevData;
                }
                else
                {
                    PropertyDataChange clonedChange = propChange.Clone();
                    ObjectDataChange targetChange = _dataCacheChanges.GetChange(rowId);
                    if (targetChange == null)
                    {
                        targetChange = new ObjectDataChange(rowId) { Drawings = objChange.Drawings };
                        _dataCacheChanges.Changes.Add(rowId, targetChange);
                    }
                    targetChange.Changes.Add(clonedChange.PropertyName, clonedChange);
                }
            }

            // Only the replayed rows get their tags recomputed; not placed objects are not
            // revisited here.
            foreach (int rowId in userChanges.Keys)
            {
                try
                {
                    if (!_dataCacheChanges.IsChanged(rowId, "Tag"))
                        continue;

                    PropertyDataChange tagChange = _dataCacheChanges.GetChange(rowId)?.GetChange("Tag");
                    if (tagChange != null && tagChange.ChangeSource == ChangeSource.Tag)
                        continue;

                    _prjPartMng.TagManager.UpdateObjectTag(new PlantObjectId(rowId, _database.GetObjectGuid(rowId), PlantObjectType.Placed, _database.GetObjectClassName(rowId)), ChangeSource.Tag);
                }
                catch (Exception e)
                {
                    Log.Error("Error while updating PO tags after incremental propagation", e);
                }
            }
        }

        /// <summary>
        /// Placed rows: backup values are restored first, then each column belonging to the object
        /// takes the recorded new value of its source property, so the grid shows pending edits
        /// over stored data. Not placed rows read every belonging column again through
        /// GetObjectProperty.
        /// </summary>
        private void UpdateDataRow(PelberaDataTable dataTable, PelberaDataRow aqaRow)
        {
            if (aqaRow.PlantObjectId.IsPlaced)
            {
                // Restoring first means a change dropped since the last refresh no longer shows;
                // rows without a change are left with their backup values.
                aqaRow.RestoreBackupValues();
                bool isChanged = _dataCacheChanges.IsChanged(aqaRow.RowId);
                if (Log.IsDebugEnabled)
                    Log.Debug($"[SwapFix] UpdateDataRow IsPlaced rowId={aqaRow.RowId}: IsChanged={isChanged}");
                if (!isChanged)
                    return;

                ObjectDataChange objChange = _dataCacheChanges.GetChange(aqaRow.RowId);
                if (objChange == null)
                {
                    if (Log.IsDebugEnabled)
                        Log.Debug($"[SwapFix] UpdateDataRow rowId={aqaRow.RowId}: GetChange returned null — early return");
                    return;
                }

                foreach (DataColumn column in dataTable.Columns)
                {
                    var aqaColumn = column as PelberaDataColumn;
                    if (aqaColumn == null || aqaColumn.IsRelatedColumn || !aqaRow.DoesColumnBelongToPlantObject(aqaColumn))
                        continue;

                    string propName = aqaRow.GetSourceObjectProperty(aqaColumn);
                    if (propName == null)
                        continue;

                    bool isTagColumn = propName == "Tag";
                    PropertyDataChange propChange = objChange.GetChange(propName);
                    if (isTagColumn && Log.IsDebugEnabled)
                    {
                        object valueBefore = aqaRow[column];
                        Log.Debug($"[SwapFix] UpdateDataRow rowId={aqaRow.RowId} Tag column: propChange={(propChange == null ? "null" : "exists")} IsValueChanged={propChange?.IsValueChanged} PDMNewValue=<{propChange?.PDMNewValue}> aqaRow[Tag] before write=<{valueBefore}>");
                    }

                    // Columns whose property only changed its acquisition mode keep the restored
                    // value.
                    if (propChange == null || !propChange.IsValueChanged)
                        continue;

                    try
                    {
                        // Read-only columns are unlocked just for the write and locked again
                        // afterwards.
                        bool wasReadOnly = column.ReadOnly;
                        if (wasReadOnly)
                            column.ReadOnly = false;

                        // Empty strings go into string columns as they are, but into other column
                        // types as DBNull. Example: an empty new value for an integer column
                        // stores DBNull. Null and non-empty values are assigned unchanged.
                        if (propChange.PDMNewValue == null || !string.IsNullOrEmpty(propChange.PDMNewValue.ToString()) || column.DataType == typeof(string))
                            aqaRow[column] = propChange.PDMNewValue;
                        else
                            aqaRow[column] = DBNull.Value;

                        if (isTagColumn && Log.IsDebugEnabled)
                            Log.Debug($"[SwapFix] UpdateDataRow rowId={aqaRow.RowId} Tag column: aqaRow[Tag] AFTER write=<{aqaRow[column]}>");

                        if (wasReadOnly)
                            column.ReadOnly = true;
                    }
                    catch (ArgumentException e)
                    {
                        // When the column rejects the value, the recorded change of that property
                        // is removed, so later refreshes don't try it again.
                        Log.Warn("[UpdateDataRow] - caught away argument exception: ", e);
                        _dataCacheChanges.RemoveChange(objChange.ObjectId, propName, "");
                    }
                    catch (ReadOnlyException e)
                    {
                        // On a read-only error the write is tried once more with the column
                        // unlocked; a second failure is ignored.
                        Log.Warn("[UpdateDataRow] - caught away read only exception: ", e);
                        try
                        {
                            column.ReadOnly = false;
                            aqaRow[column] = propChange.PDMNewValue;
                            column.ReadOnly = true;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    var aqaColumn = column as PelberaDataColumn;
                    if (aqaColumn == null || aqaColumn.IsRelatedColumn || !aqaRow.DoesColumnBelongToPlantObject(aqaColumn))
                        continue;

                    string propName = aqaRow.GetSourceObjectProperty(aqaColumn);
                    if (propName == null)
                        continue;

                    // NPO columns use the undecorated name, matching the keys under which pending
                    // and recorded entries are stored.
                    propName = StringUtils.GetUndecoratedColumnName(propName);
                    try
                    {
                        bool wasReadOnly = column.ReadOnly;
                        if (wasReadOnly)
                            column.ReadOnly = false;

                        object value = GetObjectProperty(aqaRow.PlantObjectId, propName);
                        // A value the column can't hold becomes DBNull. Any other failure in this
                        // column, including reading the value, is swallowed so the remaining
                        // columns still update.
                        try
                        {
                            aqaRow[column] = value;
                        }
                        catch
                        {
                            aqaRow[column] = DBNull.Value;
                        }

                        if (wasReadOnly)
                            column.ReadOnly = true;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes only the given objects' rows and does not analyze database changes first. An
        /// object with no rows in the table is skipped.
        /// </summary>
        internal void UpdateTableValues(PelberaDataTable dataTable, List<PlantObjectId> objIds)
        {
            if (Log.IsDebugEnabled)
                Log.Debug($"[SwapFix] UpdateTableValues entry: dataTable={dataTable?.TableName ?? "(null)"} objIds=[{string.Join(",", objIds?.ConvertAll(o => o.RowId.ToString()) ?? new List<string>())}]");
            foreach (var objId in objIds)
            {
                List<PelberaDataRow> aqaRows = dataTable.GetRows(objId);
                if (aqaRows == null)
                {
                    if (Log.IsDebugEnabled) Log.Debug($"[SwapFix] UpdateTableValues: GetRows({objId.RowId}) returned null — row skipped");
                    continue;
                }
                if (Log.IsDebugEnabled) Log.Debug($"[SwapFix] UpdateTableValues: GetRows({objId.RowId}) returned {aqaRows.Count} row(s) — calling UpdateDataRow");
                foreach (var row in aqaRows)
                {
                    UpdateDataRow(dataTable, row);
                }
            }
        }

        /// <summary>
        /// Full refresh: runs the database analysis, which does nothing when the database wasn't
        /// written since the last sync, then updates every row. Rows of objects in the XML data
        /// cache are kept only while NPOxUtils lists add or change tasks for them. Rows without
        /// tasks are collected and deleted after the loop, so the row collection isn't altered
        /// while it is being enumerated.
        /// </summary>
        public void UpdateTableValues(PelberaDataTable dataTable)
        {
            List<PelberaDataRow> rowsToDelete = null;

            AnalyzeDataCacheChanges();

            foreach (PelberaDataRow aqaRow in dataTable.Rows)
            {
                bool update = true;
                var plantObjId = aqaRow.PlantObjectId;
                if (plantObjId.IsInXmlDataCache)
                {
                    List<Guid> tasks = NPOxUtils.GetAddOrChangeTask(plantObjId);
                    update = (tasks != null && tasks.Count > 0);
                }
                
                if (update)
                {
                    UpdateDataRow(dataTable, aqaRow);
                }
                else
                {
                    if (rowsToDelete == null)
                    {
                        rowsToDelete = new List<PelberaDataRow>();
                    }
                    rowsToDelete.Add(aqaRow);
                }
            }

            if (rowsToDelete != null)
            {
                foreach (var row in rowsToDelete)
                {
                    row.Delete();
                }
            }
        }

        /// <summary>
        /// Grid form of GetPropChangeStatus: unknown and related columns report None, and the
        /// column name is undecorated before the lookup.
        /// </summary>
        internal ChangeStatus GetPropChangeStatus(PelberaDataRow row, string propertyName)
        {
            if (!row.Table.Columns.Contains(propertyName))
                return ChangeStatus.None;

            if (((PelberaDataColumn)row.Table.Columns[propertyName]).IsRelatedColumn)
                return ChangeStatus.None;
            return GetPropChangeStatus(row.PlantObjectId, StringUtils.GetUndecoratedColumnName(propertyName));
        }

        /// <summary>
        /// Merges the drawing's own status with the inherited status of each placed object that has
        /// a change on that drawing. The result is cached under the raw guid string until the
        /// status cache is cleared.
        /// </summary>
        internal ChangeStatus GetDrawingChangeStatus(string drawingGuid)
        {
            if (_objectStatusDict.ContainsKey(drawingGuid))
            {
                return _objectStatusDict[drawingGuid];
            }

            var status = _dataCacheChanges.GetDrawingChangeStatus(drawingGuid);

            foreach (var changedObjectId in _dataCacheChanges.GetChangedObjectIds())
            {
                var objChange = _dataCacheChanges.GetChange(changedObjectId);

                if (objChange != null
                    && objChange.GetDrawingChangeStatus(drawingGuid) != ChangeStatus.None)
                {
                    var inherited = GetInheritedStatusForObject(_dataCacheChanges, changedObjectId);
                    if (inherited != ChangeStatus.None)
                        status = MergeStatuses(status, inherited);
                }
            }

            // Add rather than the indexer: a duplicate key would throw, but the lookup above
            // returns early for keys already cached.
            _objectStatusDict.Add(drawingGuid, status);
            return status;
        }

        /// <summary>
        /// Records a DrawingProperties change, keyed by the drawing's row id in this project part.
        /// </summary>
        public void SetDrawingPropertyData(string drawingGuid, string propertyName, object newValue)
        {
            // A blank guid or property name is ignored silently; a drawing unknown to this part is
            // logged and ignored.
            if (string.IsNullOrWhiteSpace(drawingGuid) || string.IsNullOrWhiteSpace(propertyName))
                return;

            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);

            int drawingRowId = _database.GetDrawingRowId(drawingGuid);
            if (drawingRowId <= 0)
            {
                // A drawing without a row in this project part can't carry a change.
                Log.Error("Cannot record a property change for drawing <" + drawingGuid + "> — it has no PnPDrawings row in this project part.");
                return;
            }

            // The old value is the drawing's current project value, or null when it can't be read.
            // The change is recorded as a user change, and every cached status is invalidated.
            var oldValue = GetDrawingPropertyProjectValue(drawingGuid, propertyName);
            _dataCacheChanges.AddDrawingChange(drawingRowId, drawingGuid, propertyName, oldValue, newValue, ChangeSource.User, null);
            InvalidateDrawingPropertyStatus();
        }

        /// <summary>
        /// Removes the current user's change of a DrawingProperties value.
        /// </summary>
        public void RevertDrawingPropertyData(string drawingGuid, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(drawingGuid) || string.IsNullOrWhiteSpace(propertyName))
                return;

            // Nothing happens when the drawing has no change; otherwise only the current user's
            // change of the property is removed.
            var objChange = _dataCacheChanges.GetDrawingChange(drawingGuid);
            if (objChange == null)
                return;

            _dataCacheChanges.RemoveChange(objChange.ObjectId, StringUtils.GetUndecoratedColumnName(propertyName), LockingInfo.Current.User);
            InvalidateDrawingPropertyStatus();
        }

        /// <summary>
        /// Per-property change status, used by the PnPDrawings property grid.
        /// </summary>
        public ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid, string propertyName)
        {
            // Not cached, unlike the per-drawing overload below.
            return _dataCacheChanges.GetDrawingPropertyChangeStatus(drawingGuid, StringUtils.GetUndecoratedColumnName(propertyName));
        }

        /// <summary>
        /// Aggregated per-drawing status, used by the tree and drawing tabs. Cached
        /// in <see cref="_objectStatusDict"/> under a <see cref="DrawingPropertyStatusKey"/> so it
        /// can't collide with the raw-guid key used by GetDrawingChangeStatus.
        /// </summary>
        public ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid)
        {
            // Unlike the raw-guid keys, lookups here ignore case. Example: 'AB12' and 'ab12' reach
            // the same cached entry.
            var key = new DrawingPropertyStatusKey(drawingGuid);
            if (_objectStatusDict.ContainsKey(key))
            {
                return _objectStatusDict[key];
            }

            var status = _dataCacheChanges.GetDrawingPropertyChangeStatus(drawingGuid);
            _objectStatusDict[key] = status;
            return status;
        }

        /// <summary>True when the drawing has any DrawingProperties changes (any status but Unchanged).</summary>
        public bool HasDrawingPropertyChanges(string drawingGuid)
        {
            // Goes through the cached per-drawing status, which SetDrawingPropertyData and
            // RevertDrawingPropertyData invalidate.
            return GetDrawingPropertyChangeStatus(drawingGuid) != ChangeStatus.None;
        }

        /// <summary>
        /// The current pending (cache) value for a DrawingProperties cell, for the grid tooltip.
        /// Returns false when there is no pending change for that cell.
        /// </summary>
        public bool TryGetDrawingPropertyPendingValue(string drawingGuid, string propertyName, out object pendingValue)
        {
            // Returns true whenever a change exists, even when its new value is null, so a null
            // pendingValue doesn't by itself mean there is no change.
            pendingValue = null;
            var change = _dataCacheChanges.GetDrawingChange(drawingGuid)?.GetChange(StringUtils.GetUndecoratedColumnName(propertyName));
            if (change == null)
                return false;

            pendingValue = change.PDMNewValue;
            return true;
        }

        /// <summary>
        /// An error reading the drawing's properties is logged and treated as no value, so
        /// recording a drawing change doesn't fail because of it.
        /// </summary>
        private object GetDrawingPropertyProjectValue(string drawingGuid, string propertyName)
        {
            try
            {
                var drawingProps = _prjPartMng.GetDrawingProperties(drawingGuid);
                return drawingProps?.GetPropertyValue(propertyName);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Clears the whole shared cache, not only drawing entries, so node and object statuses are
        /// recomputed as well.
        /// </summary>
        private void InvalidateDrawingPropertyStatus()
        {
            _objectStatusDict.Clear();
        }

        /// <summary>
        /// Cache key for the aggregated drawing-property status, distinct from the raw-guid keys
        /// used by GetDrawingChangeStatus; compares the guid case-insensitively.
        /// </summary>
        private sealed class DrawingPropertyStatusKey
        {
            private readonly string _drawingGuid;

            /// <summary>
            /// A null guid is stored as an empty string, so Equals and GetHashCode never see null.
            /// </summary>
            public DrawingPropertyStatusKey(string drawingGuid) { _drawingGuid = drawingGuid ?? string.Empty; }

            public override bool Equals(object obj)
            {
                return obj is DrawingPropertyStatusKey other && string.Equals(_drawingGuid, other._drawingGuid, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// The hash uses the same case-insensitive comparer as Equals, so keys that compare
            /// equal also hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(_drawingGuid);
            }
        }

        /// <summary>
        /// Merges the own and inherited statuses of the node's placed objects, then adds its child
        /// nodes' statuses recursively. Each visited node's result is cached, so a later query of a
        /// child reuses its entry.
        /// </summary>
        internal ChangeStatus GetNodeViewChangeStatus(NodeView nodeView)
        {
            if (_objectStatusDict.ContainsKey(nodeView))
            {
                return _objectStatusDict[nodeView];
            }

            ChangeStatus status = ChangeStatus.None;

            List<PlantObjectId> rowIds = nodeView.GetRowIds();

            if (rowIds != null)
            {
                List<int> placedRowIds = new List<int>();
                foreach (PlantObjectId objId in rowIds)
                {
                    // Not placed objects don't contribute to the tree status.
                    if (objId.IsPlaced)
                    {
                        placedRowIds.Add((int)objId.RowId);
                    }
                }

                status = _dataCacheChanges.MergeObjectsStatus(placedRowIds);

                // Statuses inherited through change sources also show on the tree node.
                foreach (var rid in placedRowIds)
                {
                    status = MergeStatuses(status, GetInheritedStatusForObject(_dataCacheChanges, rid));
                }
            }

            // The child walk is skipped when the node's own rows already reached
            // CurrentAndOtherUsersDifferentValues or when the node has hierarchical data. Inside
            // the walk, reaching that status stops the scan early.
            if (status != ChangeStatus.CurrentAndOtherUsersDifferentValues && !nodeView.HasHierarchicalData)
            {
                var childNodes = nodeView.GetChildNodes();

                foreach (var childNode in childNodes)
                {
                    var childStatus = GetNodeViewChangeStatus(childNode);
                    status = MergeStatuses(status, childStatus);

                    if (status == ChangeStatus.CurrentAndOtherUsersDifferentValues)
                    {
                        break;
                    }
                }
            }
            _objectStatusDict.Add(nodeView, status);
            return status;
        }

        /// <summary>
        /// Unknown and related columns get an empty tooltip. The column name is passed on as the
        /// property name without being undecorated.
        /// </summary>
        internal string GetTooltipText(PelberaDataRow row, string columnName)
        {
            if (!row.Table.Columns.Contains(columnName))
                return string.Empty;

            if (((PelberaDataColumn)row.Table.Columns[columnName]).IsRelatedColumn)
                return string.Empty;

            return GetTooltipText(row.PlantObjectId, columnName);
        }

        /// <summary>
        /// Change data is looked up only for placed objects; not placed ids return null.
        /// </summary>
        internal PropertyDataChange GetPropertyDataChange(PlantObjectId objectId, string propertyName)
        {
            if (objectId.IsNotPlaced)
                return null;
            return _dataCacheChanges.GetChange((int)objectId.RowId, propertyName);
        }

        /// <summary>
        /// Not placed objects never show a change tooltip.
        /// </summary>
        internal string GetTooltipText(PlantObjectId objectId, string propertyName)
        {
            if (objectId.IsNotPlaced)
                return string.Empty;

            var propDataChange = _dataCacheChanges.GetChange((int)objectId.RowId, propertyName);
            return BuildTooltipText(propDataChange);
        }

        /// <summary>
        /// Builds the grid-cell tooltip for a DrawingProperties change (old value / current DB value / new value).
        /// </summary>
        public string GetDrawingPropertyTooltipText(string drawingGuid, string propertyName)
        {
            var propDataChange = _dataCacheChanges?.GetDrawingChange(drawingGuid)?.GetChange(StringUtils.GetUndecoratedColumnName(propertyName));
            return BuildTooltipText(propDataChange);
        }

        /// <summary>
        /// Shared tooltip rendering for a PropertyDataChange: value lines (old / current DB / new, with the
        /// values of previous users) and acquisition-mode lines.
        /// </summary>
        private static string BuildTooltipText(PropertyDataChange propDataChange)
        {
            // No change means an empty tooltip.
            if (propDataChange == null)
                return string.Empty;

            string retVal = string.Empty;
            try
            {
                var builder = new StringBuilder();

                if (propDataChange.IsValueChanged)
                {
                    // Null and empty values both display as the unassigned text.
                    string oldVal = propDataChange.PDMOldValue != null ? propDataChange.PDMOldValue.ToString() : PlantToolResources.Resources.PlantToolsResources.UnassignedValue;
                    if (string.IsNullOrEmpty(oldVal))
                        oldVal = PlantToolResources.Resources.PlantToolsResources.UnassignedValue;

                    string dbVal = propDataChange.CurrentDbValue != null ? propDataChange.CurrentDbValue.ToString() : PlantToolResources.Resources.PlantToolsResources.UnassignedValue;
                    if (string.IsNullOrEmpty(dbVal))
                        dbVal = PlantToolResources.Resources.PlantToolsResources.UnassignedValue;

                    string newVal = propDataChange.PDMNewValue != null ? propDataChange.PDMNewValue.ToString() : PlantToolResources.Resources.PlantToolsResources.UnassignedValue;
                    if (string.IsNullOrEmpty(newVal))
                        newVal = PlantToolResources.Resources.PlantToolsResources.UnassignedValue;

                    // Three layouts. With previous-user data and a status other than Other: old,
                    // current and new value, then one line per previous user's new value.
                    // Otherwise, for a change by another user or with status Other: values
                    // credited to that user, then previous users. Otherwise: the plain three
                    // lines. Example: the current user's change with two previous users shows five
                    // lines.
                    if (propDataChange.PrevData.Count > 0 && propDataChange.ChangeStatus != ChangeStatus.Other)
                    {
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_OldValue, oldVal));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_CurrentDbValue, dbVal));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_NewValue, newVal));
                        foreach (var data in propDataChange.PrevData)
                        {
                            builder.Append("\n");
                            builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.ToolTip_NewValueBy, data.User.User, data.PDMNewValue));
                        }
                    }
                    else if (!LockingInfo.Current.Equals(propDataChange.User) || propDataChange.ChangeStatus == ChangeStatus.Other)
                    {
                        // This layout shows the raw old value, so a null old value isn't replaced
                        // by the unassigned text.
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.ToolTip_OldValueBy, propDataChange.User.User, propDataChange.PDMOldValue));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_CurrentDbValue, dbVal));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.ToolTip_NewValueBy, propDataChange.User.User, propDataChange.PDMNewValue));
                        foreach (var data in propDataChange.PrevData)
                        {
                            builder.Append("\n");
                            builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.ToolTip_NewValueBy, data.User.User, data.PDMNewValue));
                        }
                    }
                    else
                    {
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_OldValue, oldVal));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_CurrentDbValue, dbVal));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_NewValue, newVal));
                    }
                }

                // Acquisition-mode lines follow the value lines, separated by a blank line, using
                // the same three layouts. Previous users appear there only when their own entry
                // changed the mode.
                if (propDataChange.IsAcquisitionModeChanged)
                {
                    string oldMode = GetLocalizedAcquisitionMode(propDataChange.AcquisitionModeOldValue);
                    string newMode = GetLocalizedAcquisitionMode(propDataChange.AcquisitionModeNewValue);
                    string dbMode = GetLocalizedAcquisitionMode(propDataChange.AcquisitionModeCurrentDbValue);

                    if (builder.Length > 0)
                        builder.Append("\n\n");

                    if (propDataChange.PrevData.Count > 0 && propDataChange.ChangeStatus != ChangeStatus.Other)
                    {
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_OldAcqMode, oldMode));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_CurrentDbAcqMode, dbMode));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_NewAcqMode, newMode));
                        foreach (var data in propDataChange.PrevData)
                        {
                            if (data.IsAcquisitionModeChanged)
                            {
                                builder.Append("\n");
                                builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_NewAcqModeByUser, data.User.User, GetLocalizedAcquisitionMode(data.AcquisitionModeNewValue)));
                            }
                        }
                    }
                    else if (!LockingInfo.Current.Equals(propDataChange.User) || propDataChange.ChangeStatus == ChangeStatus.Other)
                    {
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_OldAcqModeByUser, propDataChange.User.User, oldMode));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_CurrentDbAcqMode, dbMode));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_NewAcqModeByUser, propDataChange.User.User, newMode));
                    }
                    else
                    {
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_OldAcqMode, oldMode));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_CurrentDbAcqMode, dbMode));
                        builder.Append("\n");
                        builder.Append(string.Format(PlantToolResources.Resources.PlantToolsResources.Tooltip_NewAcqMode, newMode));
                    }
                }

                // retVal is assigned only after the builder completes, so any formatting error
                // leaves the tooltip empty.
                retVal = builder.ToString();
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Only Acquire and Override have localized texts; other modes show their enum name.
        /// </summary>
        private static string GetLocalizedAcquisitionMode(AcquisitionMode mode)
        {
            switch (mode)
            {
                case AcquisitionMode.Acquire:
                    return PlantToolResources.Resources.PlantToolsResources.AcqMode_Acquire;
                case AcquisitionMode.Override:
                    return PlantToolResources.Resources.PlantToolsResources.AcqMode_Override;
                default:
                    return mode.ToString();
            }
        }

        /// <summary>
        /// Toggles each id through the ACP database and raises one event for the whole batch. Ids
        /// that are null or placed, or that arrive while there is no ACP database, are skipped and
        /// left out of the event.
        /// </summary>
        internal void ToggleNPOGraphicalProperty(List<PlantObjectId> plantObjectIdCollection)
        {
            List<PlantObjectChangeInfo> changedObjects = new List<PlantObjectChangeInfo>();

            foreach (PlantObjectId plantObjectId in plantObjectIdCollection)
            {
                ToggleNPOGraphicalPropertyInternal(plantObjectId, changedObjects);
            }

            if (changedObjects.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjects));
            }
        }

        private void ToggleNPOGraphicalPropertyInternal(PlantObjectId plantObjectId, List<PlantObjectChangeInfo> changedObjects)
        {
            if (_prjPartMng.Database.ACPDatabase == null
                || plantObjectId.IsNull
                || plantObjectId.IsPlaced)
                return;

            // The class is read before the toggle, so the event carries the class the object had
            // before the change.
            IClassDefinition old = _prjPartMng.Database.GetObjectClass(plantObjectId);
            _prjPartMng.Database.ACPDatabase.ToggleNPOGraphicalProperty(plantObjectId);

            changedObjects.Add(new NPOTypeChangedInfo(plantObjectId, old));
        }

        /// <summary>
        /// XML variant: each object is toggled only after its drawing has been checked out where
        /// required, in a collaboration session of its own. Objects whose check-out fails are
        /// skipped and left out of the event.
        /// </summary>
        internal void ToggleNPOGraphicalProperty_Xml(List<PlantObjectId> plantObjectIdCollection)
        {
            List<PlantObjectChangeInfo> changedObjects = new List<PlantObjectChangeInfo>();

            foreach (PlantObjectId plantObjectId in plantObjectIdCollection)
            {
                ToggleNPOGraphicalPropertyInternal_Xml(plantObjectId, changedObjects);
            }

            if (changedObjects.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjects));
            }
        }

        private void ToggleNPOGraphicalPropertyInternal_Xml(PlantObjectId plantObjectId, List<PlantObjectChangeInfo> changedObjects)
        {
            if (_prjPartMng.Database.ACPDatabase == null
                || plantObjectId.IsNull
                || plantObjectId.IsPlaced)
                return;

            ICollaborationUtils cUtils = SettingsManager.Instance.CollaborationUtils;
            cUtils.Start(Manager.Instance.Settings.AutoCADVersion);
            var drawingGuid = _database.ACPDatabase.GetObjectDrawingGuid(plantObjectId);
            string _drawingname, _drawingVersion;
            _drawingname = _database.ACPDatabase.GetDrawingName(drawingGuid, out _drawingVersion);
            if (!NPOUtils.CheckOutIfRequired(drawingGuid, _drawingname))
            {
                // The session is closed on both exits, including the failed check-out.
                cUtils.Close();
                return;
            }

            IClassDefinition old = _prjPartMng.Database.GetObjectClass(plantObjectId);
            _prjPartMng.Database.ACPDatabase.ToggleNPOGraphicalProperty_Xml(plantObjectId);
            cUtils.Close();

            changedObjects.Add(new NPOTypeChangedInfo(plantObjectId, old));
        }

        /// <summary>
        /// Adds objects through the ACP database, created for User.CurrentUser, and announces every
        /// new id in one added event carrying clsDef. The ACP database must exist.
        /// </summary>
        internal List<PlantObjectId> AddNPO(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, User user, decimal count)
        {
            List<PlantObjectId> newIds = null;

            newIds = _prjPartMng.Database.ACPDatabase.AddNPO(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, User.CurrentUser, count);

            List<PlantDataManagerCommon.PlantObjectChangeInfo> changedObjects = new List<PlantObjectChangeInfo>();
            
            foreach (PlantObjectId objId in newIds)
            {
                changedObjects.Add(new PlantObjectAddedInfo(objId, clsDef));
            }
            if (changedObjects.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjects));
            }

            return newIds;
        }

        /// <summary>
        /// Same as AddNPO, through the ACP database's XML methods.
        /// </summary>
        internal List<PlantObjectId> AddNPO_Xml(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, User user, decimal count)
        {
            List<PlantObjectId> newIds = null;

            newIds = _prjPartMng.Database.ACPDatabase.AddNPO_Xml(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, User.CurrentUser, count);

            List<PlantDataManagerCommon.PlantObjectChangeInfo> changedObjects = new List<PlantObjectChangeInfo>();

            foreach (PlantObjectId objId in newIds)
            {
                changedObjects.Add(new PlantObjectAddedInfo(objId, clsDef));
            }
            if (changedObjects.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjects));
            }

            return newIds;
        }
        /// <summary>
        /// Adds objects owned by ownerId; each new id is reported with clsDef in a single added
        /// event.
        /// </summary>
        internal List<PlantObjectId> AddOwnedNPO(PlantObjectId ownerId, IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, User user, decimal count)
        {
            List<PlantObjectId> newIds = null;

            newIds = _prjPartMng.Database.ACPDatabase.AddOwnedNPO(ownerId, clsDef, bodyClsDef, actClsDef, addGraphicalObject, User.CurrentUser, count);

            List<PlantObjectChangeInfo> changedObjects = new List<PlantObjectChangeInfo>();
            
            foreach (PlantObjectId objId in newIds)
            {
                changedObjects.Add(new PlantObjectAddedInfo(objId, clsDef));
            }
            if (changedObjects.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjects));
            }

            return newIds;
        }

        internal List<PlantObjectId> AddOwnedNPO_Xml(PlantObjectId ownerId, IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, User user, decimal count)
        {
            List<PlantObjectId> newIds = null;

            newIds = _prjPartMng.Database.ACPDatabase.AddOwnedNPO_Xml(ownerId, clsDef, bodyClsDef, actClsDef, addGraphicalObject, User.CurrentUser, count);

            List<PlantObjectChangeInfo> changedObjects = new List<PlantObjectChangeInfo>();

            foreach (PlantObjectId objId in newIds)
            {
                changedObjects.Add(new PlantObjectAddedInfo(objId, clsDef));
            }
            if (changedObjects.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(changedObjects));
            }

            return newIds;
        }

        /// <summary>
        /// Batch delete: one collaboration session covers all ids, and each object is deleted only
        /// after its drawing has been checked out where required. Infos of all deleted objects,
        /// owned ones included, go out in a single event. A null or empty list deletes nothing and
        /// raises nothing.
        /// </summary>
        internal void DeleteNPO(List<PlantObjectId> objsIds, bool deleteOwnedObjectsTree)
        {
            List<PlantObjectChangeInfo> deletedObjectsInfo = new List<PlantObjectChangeInfo>();

            if(objsIds != null 
                && objsIds.Count > 0)
            {
                ICollaborationUtils cUtils = SettingsManager.Instance.CollaborationUtils;
                cUtils.Start(Manager.Instance.Settings.AutoCADVersion);
                foreach(PlantObjectId id in objsIds)
                {
                    var drawingGuid = _database.ACPDatabase.GetObjectDrawingGuid(id);
                    string _drawingname, _drawingVersion;
                    _drawingname = _database.ACPDatabase.GetDrawingName(drawingGuid, out _drawingVersion);
                    if (!NPOUtils.CheckOutIfRequired(drawingGuid, _drawingname))
                        continue;

                    DeleteNPOInternal(id, deleteOwnedObjectsTree, deletedObjectsInfo);
                }
                cUtils.Close();

            }

            if (deletedObjectsInfo.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(deletedObjectsInfo));
            }
        }

        /// <summary>
        /// Single-object delete without the check-out step; owned objects follow when
        /// deleteOwnedObjectsTree is set.
        /// </summary>
        internal void DeleteNPO(PlantObjectId objId, bool deleteOwnedObjectsTree)
        {
            List<PlantObjectChangeInfo> deletedObjectsInfo = new List<PlantObjectChangeInfo>();

            DeleteNPOInternal(objId, deleteOwnedObjectsTree, deletedObjectsInfo);

            if (deletedObjectsInfo.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(deletedObjectsInfo));
            }
        }

        /// <summary>
        /// Relationships, class and owned objects are read while the object still exists, because
        /// each is needed after DeleteNPO has run. Owned objects are deleted recursively with their
        /// whole trees, each adding its own info after its owner's.
        /// </summary>
        private void DeleteNPOInternal(PlantObjectId objId, bool deleteOwnedObjectsTree, List<PlantObjectChangeInfo> deletedObjectsInfo)
        {
            if(_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }
            if (objId.IsNull
                || objId.IsPlaced)
                return;

            ReadOnlyCollection<Relationship> relationships = _prjPartMng.Database.GetRelationships(objId);
            PlantObjectIdList deletedRelationships = new PlantObjectIdList();
            foreach (Relationship r in relationships)
            {
                deletedRelationships.Add(r.RelatedPlantObjectId);
            }

            IClassDefinition deletedObjectClass = _prjPartMng.Database.GetObjectClass(objId);

            List<PlantObjectId> ownedObjectsList = null;
            if (deleteOwnedObjectsTree)
            {
                ownedObjectsList = _prjPartMng.Database.ACPDatabase.GetOwnedObjects(objId);
            }

            _prjPartMng.Database.ACPDatabase.DeleteNPO(objId);
            deletedObjectsInfo.Add(new PlantObjectDeletedInfo(objId, deletedObjectClass, deletedRelationships));
            
            if (!deleteOwnedObjectsTree || ownedObjectsList == null)
            {
                return;
            }
            foreach (PlantObjectId ownedObjId in ownedObjectsList)
            {
                DeleteNPOInternal(ownedObjId, true, deletedObjectsInfo);
            }
        }

        internal void DeleteNPO_Xml(List<PlantObjectId> objsIds, bool deleteOwnedObjectsTree)
        {
            List<PlantObjectChangeInfo> deletedObjectsInfo = new List<PlantObjectChangeInfo>();

            if (objsIds != null
                && objsIds.Count > 0)
            {
                ICollaborationUtils cUtils = SettingsManager.Instance.CollaborationUtils;
                cUtils.Start(Manager.Instance.Settings.AutoCADVersion);
                foreach (PlantObjectId id in objsIds)
                {
                    var drawingGuid = _database.ACPDatabase.GetObjectDrawingGuid(id);
                    string _drawingname, _drawingVersion;
                    _drawingname = _database.ACPDatabase.GetDrawingName(drawingGuid, out _drawingVersion);
                    if (!NPOUtils.CheckOutIfRequired(drawingGuid, _drawingname))
                        continue;

                    DeleteNPOInternal_Xml(id, deleteOwnedObjectsTree, deletedObjectsInfo);
                }
                cUtils.Close();

            }

            if (deletedObjectsInfo.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(deletedObjectsInfo));
            }
        }

        internal void DeleteNPO_Xml(PlantObjectId objId, bool deleteOwnedObjectsTree)
        {
            List<PlantObjectChangeInfo> deletedObjectsInfo = new List<PlantObjectChangeInfo>();

            DeleteNPOInternal_Xml(objId, deleteOwnedObjectsTree, deletedObjectsInfo);

            if (deletedObjectsInfo.Count > 0 && DataChangesEvent != null)
            {
                DataChangesEvent(this, new PlantObjectChangesEventArgs(deletedObjectsInfo));
            }
        }

        /// <summary>
        /// The guard also covers a null info list, since the recursion and both overloads append to
        /// it.
        /// </summary>
        private void DeleteNPOInternal_Xml(PlantObjectId objId, bool deleteOwnedObjectsTree, List<PlantObjectChangeInfo> deletedObjectsInfo)
        {
            if (_prjPartMng.Database.ACPDatabase == null
                || objId.IsNull
                || objId.IsPlaced
                || deletedObjectsInfo == null)
                return;

            // The owned objects are collected before the object itself is deleted.
            List<PlantObjectId> ownedObjectsList = null;
            if (deleteOwnedObjectsTree)
            {
                ownedObjectsList = _prjPartMng.Database.ACPDatabase.GetOwnedObjects(objId, true);
            }

            // Related objects come from the database and from the NPO data cache; each is listed once.
            PlantObjectIdList deletedRelationships = new PlantObjectIdList();
            List<string> addedRelationshipGuids = new List<string>();

            foreach (Relationship r in _prjPartMng.Database.GetRelationships(objId))
            {
                if (!addedRelationshipGuids.Contains(r.RelatedPlantObjectId.RowGuid))
                {
                    deletedRelationships.Add(r.RelatedPlantObjectId);
                    addedRelationshipGuids.Add(r.RelatedPlantObjectId.RowGuid);
                }
            }

            // NPO-cache relationships are requested with objId in the child role; entries whose
            // guid is already listed are skipped.
            Dictionary<PlantObjectId, string> npoRelationships =
                NPOxUtils.GetRelationships(objId.RowGuid, RelationshipGetRole.Child);
            if (npoRelationships != null)
            {
                foreach (KeyValuePair<PlantObjectId, string> entry in npoRelationships)
                {
                    if (!addedRelationshipGuids.Contains(entry.Key.RowGuid))
                    {
                        deletedRelationships.Add(entry.Key);
                        addedRelationshipGuids.Add(entry.Key.RowGuid);
                    }
                }
            }

            // Each collected relationship is removed through the project's changes manager before
            // the object itself is deleted.
            foreach (PlantObjectId relatedObjId in deletedRelationships)
                _prjPartMng.ChangesManager.DeleteNPORelationship_Xml(objId, relatedObjId);

            IClassDefinition deletedObjectClass = _prjPartMng.Database.GetObjectClass(objId);

            _prjPartMng.Database.ACPDatabase.DeleteNPO_Xml(objId);
            deletedObjectsInfo.Add(new PlantObjectDeletedInfo(objId, deletedObjectClass, deletedRelationships));

            if (!deleteOwnedObjectsTree || ownedObjectsList == null)
            {
                return;
            }
            foreach (PlantObjectId ownedObjId in ownedObjectsList)
            {
                DeleteNPOInternal_Xml(ownedObjId, true, deletedObjectsInfo);
            }
        }

        /// <summary>
        /// Moves an owned NPO to a new owner and reports it as two events: removal from the old
        /// owner first, then addition to the new one.
        /// </summary>
        internal void ChangeNPORelationship(PlantObjectId ownedObjId, PlantObjectId oldOwnerId, PlantObjectId newOwnerId)
        {
            if (_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }

            _prjPartMng.Database.ACPDatabase.ChangeRelationship(ownedObjId, oldOwnerId, newOwnerId);
            IClassDefinition ownedObjClassDef = _prjPartMng.Database.GetObjectClass(ownedObjId);

            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipDeletedInfo(ownedObjId, ownedObjClassDef, oldOwnerId)));
            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipAddedInfo(ownedObjId, ownedObjClassDef, newOwnerId)));
        }

        internal void ChangeNPORelationship_Xml(PlantObjectId ownedObjId, PlantObjectId oldOwnerId, PlantObjectId newOwnerId)
        {
            if (_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }

            _prjPartMng.Database.ACPDatabase.ChangeRelationship_Xml(ownedObjId, oldOwnerId, newOwnerId);
            IClassDefinition ownedObjClassDef = _prjPartMng.Database.GetObjectClass(ownedObjId);

            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipDeletedInfo(ownedObjId, ownedObjClassDef, oldOwnerId)));
            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipAddedInfo(ownedObjId, ownedObjClassDef, newOwnerId)));
        }

        /// <summary>
        /// The addition is reported with the owner id as the object and the owned object's class.
        /// </summary>
        internal void AddRelationship(PlantObjectId ownerObjId, PlantObjectId ownedObjId)
        {
            if (_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }

            _prjPartMng.Database.ACPDatabase.AddRelationship(ownerObjId, ownedObjId);
            IClassDefinition ownedObjClassDef = _prjPartMng.Database.GetObjectClass(ownedObjId);

            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipAddedInfo(ownerObjId, ownedObjClassDef, ownedObjId)));
        }

        internal void AddRelationship_Xml(PlantObjectId ownerObjId, PlantObjectId ownedObjId)
        {
            if (_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }

            _prjPartMng.Database.ACPDatabase.AddRelationship_Xml(ownerObjId, ownedObjId);
            IClassDefinition ownedObjClassDef = _prjPartMng.Database.GetObjectClass(ownedObjId);

            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipAddedInfo(ownerObjId, ownedObjClassDef, ownedObjId)));
        }

        /// <summary>
        /// The removal is reported against the owned object, naming the former owner.
        /// </summary>
        internal void DeleteNPORelationship(PlantObjectId ownerId, PlantObjectId ownedId)
        {
            if (_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }

            _prjPartMng.Database.ACPDatabase.DeleteRelationshipBetween(ownerId, ownedId);
            IClassDefinition ownedObjClassDef = _prjPartMng.Database.GetObjectClass(ownedId);

            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipDeletedInfo(ownedId, ownedObjClassDef, ownerId)));
        }

        internal void DeleteNPORelationship_Xml(PlantObjectId ownerId, PlantObjectId ownedId)
        {
            if (_prjPartMng.Database.ACPDatabase == null)
            {
                return;
            }

            _prjPartMng.Database.ACPDatabase.DeleteRelationshipBetween_Xml(ownerId, ownedId);
            IClassDefinition ownedObjClassDef = _prjPartMng.Database.GetObjectClass(ownedId);

            DataChangesEvent?.Invoke(this, new PlantObjectChangesEventArgs(new PlantObjectRelationshipDeletedInfo(ownedId, ownedObjClassDef, ownerId)));
        }

        /// <summary>
        /// Full rebuild: marks the manager initialized, analyzes placed changes against the
        /// database (forced, or only when it was written since the last sync), replays user changes
        /// when propagate is set, and then clears HasUnsavedChanges. Relationship reads are cached
        /// for the duration and uncached again in finally.
        /// </summary>
        internal void Initialize(bool forceSync = false, bool propagate = true)
        {
            // Set first, so reads made during replay already look at the change sets as they are
            // refilled.
            _initialized = true;

            try
            {
                _prjPartMng.Database.UseCacheForRelationships = true;
                if (_prjPartMng.Database.ACPDatabase != null)
                {
                    _prjPartMng.Database.ACPDatabase.UseCacheForRelationships = true;
                }

                AnalyzeDataCacheChanges(forceSync);
                if (propagate)
                {
                    PropagateDataCacheChanges();
                }

                // empty the flag to be used next time the data is reloaded.
                if (_dataCacheChanges != null)
                    _dataCacheChanges.HasUnsavedChanges = false;

            }
            finally
            {
                _prjPartMng.Database.UseCacheForRelationships = false;
                if (_prjPartMng.Database.ACPDatabase != null)
                {
                    _prjPartMng.Database.ACPDatabase.UseCacheForRelationships = false;
                }
            }
        }

        /// <summary>
        /// Objects outside the XML data cache are checked in the database first. Anything not found
        /// valid there, and every XML-cache object, is then checked through NPOxUtils.
        /// </summary>
        internal bool IsObjectValid(PlantObjectId objId)
        {
            bool result = false;
            if (!objId.IsInXmlDataCache)
            {
                result = _database.IsObjectValid(objId);
            }
            if (!result)
            {
                result = NPOxUtils.IsObjectValid(objId);
            }

            return result;
        }
    }
}
