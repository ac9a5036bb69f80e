using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;

using log4net;

using FenroNor.AcPlant;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantDataManagerPlugin.DataImport;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManagerPlugin
{
    internal partial class ProjectPartChangesManager : IProjectPartChangesManager, IObjectDataAccessor
    {
        #region Fields

        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        private readonly ProjectChangesManager _changesMng;
        private ProjectPartChanges _dataCacheChanges;
        private readonly DIProjectPartModel _prjPartMng;
        private readonly IDatabase_ _database;

        private bool _acceptingChanges = false;

        private readonly Dictionary<object, ChangeStatus> _objectStatusDict = new Dictionary<object, ChangeStatus>();
        private readonly Dictionary<PlantObjectId, Dictionary<string, ObjectPropertyChangeData>> _pendingChanges =
            new Dictionary<PlantObjectId, Dictionary<string, ObjectPropertyChangeData>>();

        private readonly List<ChangesGroup> _groups = new List<ChangesGroup>();

        bool _insideChangePropagation = false;
        private ChangeLog _changeLog;
        private ProjectPartType _partType;
        private readonly ChangeLoggingSettings _changeLogSettings;

        /// <summary>
        /// Maximum depth for change source chain analysis to prevent infinite recursion.
        /// </summary>
        private const int MaxChangeSourceDepth = 4;

        #endregion //Fields

        #region Constructors

        public ProjectPartChangesManager(ProjectChangesManager changesMng, ProjectPartChanges dataCacheChanges, 
                                         DIProjectPartModel prjPartMng, ProjectPartType partType)
        {
            _changesMng = changesMng;
            _dataCacheChanges = dataCacheChanges;
            _prjPartMng = prjPartMng;
            _database = _prjPartMng.Database;
            _partType = partType;

            ProjectManager currentProject = ProjectManager.GetCurrentProject();
            _changeLog = new ChangeLog(currentProject.ProjectFolder, currentProject.User, currentProject.Password);
            _changeLogSettings = SettingsManager.Instance.ChangeLoggingSettings;
        }

        #endregion //Constructors

        #region Events

        /// <summary>
        /// Event that is fired whenever the property value of an object instance has changed.
        /// </summary>
        public event EventHandler<PlantObjectChangesEventArgs> DataChangesEvent;

        internal event EventHandler<DataAcceptedRejectedEventArg> DataAcceptedRejectedEvent;

        #endregion //Events

        #region Public Methods and Properties

        /// <summary>
        /// Checks whether a property info has changes (in data cache). If so, 
        /// the data cache property info is returned and also the value of the application.
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public ChangeStatus GetPropChangeStatus(PlantObjectId objId, string propertyName)
        {
            // Change data is kept per placed object row. Objects that are not placed never have a
            // cached status and always report ChangeStatus.None.
            if (_dataCacheChanges != null && objId.IsPlaced)
            {
                string undecoratedColName = StringUtils.GetUndecoratedColumnName(propertyName);
                ChangeStatus ownStatus = _dataCacheChanges.GetPropertyChangeStatus((int)objId.RowId, undecoratedColName);
                PropertyDataChange propDataChange = _dataCacheChanges.GetChange((int)objId.RowId, undecoratedColName);
                ChangeStatus sourceStatus = GetStatusFromChangeSources(propDataChange, 0);
                return MergeStatuses(ownStatus, sourceStatus);
            }
            // ChangeStatus.None means no change.
            return ChangeStatus.None;
        }

        /// <summary>
        /// Geth the change status of a object (that is reflected from the status of its properties).
        /// Additionally considers change sources of each property: if any property's value
        /// was propagated from a converted column (NPOx sections), newDBvalue from another drawing etc.,
        /// then the object will also be displayed in a different color.
        /// </summary>
        /// <param name="objId"></param>
        /// <returns></returns>
        public ChangeStatus GetObjectChangeStatus(PlantObjectId objId)
        {
            if (_dataCacheChanges != null && objId.IsPlaced)
            {
                ChangeStatus objectStatus = _dataCacheChanges.GetObjectChangeStatus((int)objId.RowId);
                ChangeStatus inheritedStatus = GetInheritedStatusForObject((int)objId.RowId);
                return MergeStatuses(objectStatus, inheritedStatus);
            }
            return ChangeStatus.None;
        }

        /// <summary>
        /// Determines the change status based on the change sources of a property.
        /// Only returns ImportNewData/ImportNewDBValue status of the source properties.
        /// This ensures properties that were only updated due to change propagation are
        /// shown with the propagation color rather than "Accepted".
        /// </summary>
        private ChangeStatus GetStatusFromChangeSources(PropertyDataChange change, int depth)
        {
            if (_dataCacheChanges == null || change == null || change.ChangeSourceObjects == null || depth >= MaxChangeSourceDepth)
                return ChangeStatus.None;

            ChangeStatus result = ChangeStatus.None;
            foreach (ObjectPropertyPair srcPair in change.ChangeSourceObjects)
            {
                if (srcPair == null) continue;

                if (srcPair.ObjectId.IsNotPlaced || string.IsNullOrEmpty(srcPair.PropertyName))
                    continue;

                PropertyDataChange srcChange2 = _dataCacheChanges.GetChange((int)srcPair.ObjectId.RowId,
                    StringUtils.GetUndecoratedColumnName(srcPair.PropertyName));
                if (srcChange2 == null) continue;

                // Only import statuses are taken from a source. Any other source status is skipped
                // and the search goes one level further up the chain, so one propagation hop
                // cannot hide an import further back.
                if (srcChange2.ChangeStatus == ChangeStatus.UserChanged ||
                    srcChange2.ChangeStatus == ChangeStatus.CurrentAndOtherUsersDifferentValues)
                {
                    result = MergeStatuses(result, srcChange2.ChangeStatus);
                }
                else
                {
                    result = MergeStatuses(result, GetStatusFromChangeSources(srcChange2, depth + 1));
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if any of the object's property changes have change sources
        /// (indicating they were updated from another object, e.g., conversion, link, calc rule, copy).
        /// </summary>
        private ChangeStatus GetInheritedStatusForObject(int rowId)
        {
            ObjectDataChange objChange = _dataCacheChanges?.GetChange(rowId);
            if (objChange == null)
                return ChangeStatus.None;

            ChangeStatus result = ChangeStatus.None;
            foreach (string propName in objChange.GetChangedProperties())
            {
                PropertyDataChange propChange = objChange.GetChange(propName);
                if (propChange?.ChangeSourceObjects != null)
                {
                    result = MergeStatuses(result, GetStatusFromChangeSources(propChange, 0));
                }
            }
            return result;
        }

        /// <summary>
        /// Attaches ChangeSourceObjects from ObjectPropertyChangeData to the 
        /// PropertyDataChange in the data cache that was just added.
        /// </summary>
        private void AttachChangeSources(int rowId, string propertyName, ObjectPropertyChangeData changeData)
        {
            if (_dataCacheChanges == null || changeData == null ||
                changeData.ChangeSource == ChangeSource.User ||
                changeData.ChangeSourceObjects == null ||
                changeData.ChangeSourceObjects.Count == 0)
                return;

            PropertyDataChange propChange = _dataCacheChanges.GetChange(rowId,
                StringUtils.GetUndecoratedColumnName(propertyName));
            if (propChange != null)
            {
                propChange.ChangeSourceObjects = changeData.ChangeSourceObjects;
            }
        }

        /// <summary>
        /// Set new data of a specific object. The object may be placed or not.
        /// </summary>
        /// <param name="plantObjId">PnP rowId of the object</param>
        /// <param name="propName">Name of the property that has to be changed</param>
        /// <param name="newValue">New value for the property</param>
        public void SetNewData(PlantObjectId plantObjId, string propName, object newValue, ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps)
        {
            // Normalize IP property name
            propName = StringUtils.GetUndecoratedColumnName(propName);

            var newDataInfos = new List<ObjectPropertyChangeData>
            {
                new ObjectPropertyChangeData(plantObjId, propName, newValue, changeSource, changeSourceObjProps)
            };

            // A null tag-edited object, group and timestamp make this a standalone top-level
            // change.
            SetNewDataInternal(newDataInfos, PlantObjectId.Null, null, null);
        }

        /// <summary>
        /// Set new data of a specific object. The object may be placed or not.
        /// </summary>
        /// <param name="plantObjId">PnP rowId of the object</param>
        /// <param name="propName">Name of the property that has to be changed</param>
        /// <param name="newValue">New value for the property</param>
        public void SetNewData(PlantObjectId plantObjId, string propName, object newValue, PlantObjectId currentlyTagEditedObject,
            ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps)
        {
            // Normalize IP property name
            propName = StringUtils.GetUndecoratedColumnName(propName);

            var newDataInfos = new List<ObjectPropertyChangeData>
            {
                new ObjectPropertyChangeData(plantObjId, propName, newValue, changeSource, changeSourceObjProps)
            };

            SetNewDataInternal(newDataInfos, currentlyTagEditedObject, null, null);
        }

        /// <summary>
        /// Values of properites that are in PO tag related strings (like 'Tag', 'TagMap', 'TagTemplate').
        /// </summary>
        /// <returns></returns>
        public Dictionary<PlantObjectId, string> GetPOTagDataCacheChanges()
        {
            Dictionary<PlantObjectId, string> changedTagObjIds = new Dictionary<PlantObjectId, string>();
            if (_dataCacheChanges != null)
            {
                var objIds = _dataCacheChanges.GetChangedObjectIds();
                foreach (int objId in objIds)
                {
                    ObjectDataChange dataChange = _dataCacheChanges.GetChange(objId);
                    // Only the Tag property is reported. When an object has several changes, the
                    // last Tag value seen wins, though each row id appears once anyway.
                    if (dataChange.GetChangedProperties().Contains("Tag"))
                    {
                        object propValue = dataChange.GetChange("Tag").PDMNewValue;
                        string taxString = null;
                        if (propValue != null)
                        { taxString = propValue.ToString(); }

                        // Every cached change is reported as a PO id. This manager has no NPO tag
                        // changes (see GetNPOTagDataCacheChanges).
                        var plantObjId = new PlantObjectId(objId, PlantObjectType.Placed);
                        if (changedTagObjIds.ContainsKey(plantObjId))
                        {
                            changedTagObjIds[plantObjId] = taxString;
                        }
                        else
                        {
                            changedTagObjIds.Add(plantObjId, taxString);
                        }
                    }
                }
            }

            return changedTagObjIds;
        }

        /// <summary>
        /// Values of properites that are in NPO tag related strings (like 'Tag', 'TagMap', 'TagTemplate').
        /// For NPOs, this method doesn't need to be implemented, since the Tags can't be changed via PDM.
        /// </summary>
        /// <returns></returns>
        public Dictionary<PlantObjectId, string> GetNPOTagDataCacheChanges()
        {
            return new Dictionary<PlantObjectId, string>();
        }

        /// <summary>
        /// Update the data of a specific <see cref="PelberaDataTable"/>. This method is being used to get
        /// the latest changes from data cache and update the data table that changes of a specific object
        /// can be reflected in the output.
        /// </summary>
        /// <param name="dataTable"></param>
        public void UpdateTableValues(PelberaDataTable dataTable)
        {
            if (_dataCacheChanges == null)
            {
                return;
            }

            bool dataCacheModified = false;
            foreach (PelberaDataRow pelberaRow in dataTable.Rows)
            {
                bool rowModified;
                UpdateDataRow(dataTable, pelberaRow, out rowModified);
                // Rows are OR-ed together, so the cache is saved at most once after the loop and
                // only if some row changed.
                dataCacheModified |= rowModified;
            }

            if (dataCacheModified)
            {
                _changesMng.SaveDataCache();
            }
        }

        /// <summary>
        /// Gets all the pnpids that have changes in the data cache
        /// </summary>
        /// <returns></returns>
        public List<PlantObjectId> GetChangedObjectIds()
        {
            // A missing cache returns null here, not an empty list. Callers must check for null.
            if (_dataCacheChanges == null)
                return null;

            List<PlantObjectId> keyList = new List<PlantObjectId>();
            foreach (int pnpId in _dataCacheChanges.GetChangedObjectIds())
                keyList.Add(new PlantObjectId(pnpId, PlantObjectType.Placed));

            return keyList;
        }

        /// <summary>
        /// Is not used
        /// </summary>
        public bool NullConvert { get; set; }

        /// <summary>
        /// Get the value of an arbitrary property of an object
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public object GetObjectProperty(PlantObjectId objId, string propName)
        {
            // check whether the property already has pending changes
            if (_pendingChanges.ContainsKey(objId) && _pendingChanges[objId].ContainsKey(propName))
                return _pendingChanges[objId][propName].Value;

            if (objId.IsPlaced)
            {
                // first check whether the properties has been changed in the data cache
                if (_dataCacheChanges != null)
                {
                    if (_dataCacheChanges.IsChanged((int)objId.RowId))
                    {
                        ObjectDataChange objChgData = _dataCacheChanges.GetChange((int)objId.RowId);
                        if (objChgData != null)
                        {
                            PropertyDataChange propDataChange = objChgData.GetChange(propName);
                            if (propDataChange != null)
                                return propDataChange.PDMNewValue;
                        }
                    }
                }

                // not found and return the value from database
                return _prjPartMng.GetDbProperty((int)objId.RowId, propName);
            }
            
            // not found in data cache, so return the application value
            return _prjPartMng.Database.GetObjectProperty(objId, propName);
        }

        /// <summary>
        /// Get the value of an arbitrary property of an object as string value
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public string GetObjectPropertyAsString(PlantObjectId objId, string propName)
        {
            object val = GetObjectProperty(objId, propName);
            if (val != null)
            {
                return val.ToString();
            }

            return null;
        }

        // IObjectDataAccessor writes: values become pending changes of the user, as SetNewData
        // records them; the _Xml forms go to the ACP database, as the not placed objects' do.
        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value) =>
            SetNewData(plantObjectId, propertyName, value, ChangeSource.User, null);

        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values)
        {
            for (int i = 0; i < propNames.Count; i++)
                SetObjectProperty(plantObjectId, propNames[i], values[i]);
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange)
        {
            foreach (KeyValuePair<string, object> kvp in propertiesToChange)
                SetObjectProperty(plantObjectId, kvp.Key, kvp.Value);
        }

        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value) =>
            _database.ACPDatabase.SetObjectProperty_Xml(plantObjectId, propertyName, value);

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values) =>
            _database.ACPDatabase.SetObjectProperties_Xml(plantObjectId, propNames, values);

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) =>
            _database.ACPDatabase.SetObjectProperties_Xml(plantObjectId, propertiesToChange);

        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName) =>
            _database.ACPDatabase.GetAcquisitionMode_Xml(plantObjId, propertyName);

        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode) =>
            _database.ACPDatabase.SetAcquisitionMode_Xml(plantObjId, propertyName, newAcquisitionMode);

        /// <summary>
        /// Get the acquisition mode of an arbitrary property of an object
        /// </summary>
        /// <param name="objId"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId objId, string propertyName)
        {
            string className = _prjPartMng.Database.GetObjectClassName(objId);
            if (_prjPartMng.Database.IsAcquisitionProperty(className, propertyName))
            {
                if (objId.IsPlaced)
                {
                    // This lookup has no null check on _dataCacheChanges, unlike the value getter.
                    // The property must not be reached before a cache is set.
                    AcquisitionMode newValue = _dataCacheChanges.GetAcquisitionModeNewValue((int) objId.RowId, propertyName);
                    if (newValue != AcquisitionMode.Unknown)
                    {
                        return newValue;
                    }

                    // not found and return the value from database
                    return _prjPartMng.Database.GetAcquisitionMode(objId, propertyName);
                }
                // not found in data cache, so return the application value
                return _prjPartMng.Database.GetAcquisitionMode(objId, propertyName);
            }

            return AcquisitionMode.Unknown;
        }

        /// <summary>
        /// Set the acquisition mode of an arbitrary property of an object
        /// </summary>
        /// <param name="plantObjId"></param>
        /// <param name="propertyName"></param>
        /// <param name="acquisitionMode"></param>
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acquisitionMode)
        {
            SetNewAcquisitionModeInternal(plantObjId, propertyName, acquisitionMode, null, null);
        }

        private void SetNewAcquisitionModeInternal(PlantObjectId plantObjId, string propertyName, 
            AcquisitionMode acqMode, ChangesGroup group, DateTime? timestamp, LockingInfo user = null)
        {
            // Normalize IP property name
            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);

            // The database mode is read before anything changes. It becomes the old value of the
            // recorded mode change.
            AcquisitionMode previousDbAcquisitionMode = _database.GetAcquisitionMode(plantObjId, propertyName);

            object currentDataCacheValue = null;
            object currentDbValue = null;
            // Switching to Acquire also changes the value. The acquisition value is written as a
            // normal data change, and both the previous cache value and the new value are kept
            // with the mode change for the tooltip.
            if (acqMode == AcquisitionMode.Acquire)
            {
                // update the property with its acquisition value
                List<ObjectPropertyPair> acqObjPropPairs;
                object acqValue = _prjPartMng.AcquisitionManager.GetAcquisitionValue(plantObjId, propertyName, out acqObjPropPairs);
                currentDataCacheValue = GetObjectProperty(plantObjId, propertyName);
                currentDbValue = acqValue;

                var newDataInfos = new List<ObjectPropertyChangeData>();
                var ndid = new ObjectPropertyChangeData(plantObjId, propertyName, acqValue, ChangeSource.AcquisitionRule, acqObjPropPairs);
                newDataInfos.Add(ndid);

                SetNewDataInternal(newDataInfos, PlantObjectId.Null, group, timestamp, user);
            }

            // retrieve the drawing guids where an object is placed
            StringCollection dwgGuids = _database.GetObjectDrawingGuids(plantObjId);

            // add an acquisition mode change to data cache
            _dataCacheChanges.SetAcquisitionMode((int)plantObjId.RowId, dwgGuids, propertyName, previousDbAcquisitionMode, acqMode, timestamp, user, currentDataCacheValue, currentDbValue);

            // The mode change joins the group as a user change, so accepting or rejecting it also
            // brings in the value change made above.
            group?.Add(plantObjId, propertyName, ChangeSource.User);

            // Any recorded change makes cached statuses stale.
            _objectStatusDict.Clear();

            // fire property value changed event
            if (DataChangesEvent != null)
            {
                IClassDefinition poClassDef = _database.GetObjectClass(plantObjId);
                var editAcceptedInfo = new PlantObjectEditAcceptedInfo(plantObjId, poClassDef, propertyName);
                DataChangesEvent(this, new PlantObjectChangesEventArgs(editAcceptedInfo));
            }
        }

        #endregion //Public Methods and Properties

        #region Properties

        internal bool AcceptingChanges
        {
            get { return _acceptingChanges; }
        }

        internal bool HasChanges
        {
            get { return _dataCacheChanges != null && _dataCacheChanges.HasChanges; }
        }

        public INPOUtils NPOxUtils
        {
            get { return _prjPartMng.NPOxUtils; }
        }
        #endregion //Properties

        #region Internal Methods and Properties
        internal void Initialize()
        {
            AnalyzeChanges();
        }


        #region Global changes methods

        /// <summary>
        /// Accept changes of a specific drawing.
        /// </summary>
        /// <param name="dwgGuid"></param>
        internal void AcceptDrawingChanges(string dwgGuid)
        {
            // AnalyzeChanges runs first, so current database values and propagated changes are
            // fresh before the predicate picks out this drawing's changes.
            AnalyzeChanges();

            AcceptChanges(item => IsChangeForDrawing(item.Key, dwgGuid));
        }

        /// <summary>
        /// Accepts all the changes regardless of unsaved changes.
        /// </summary>
        internal void AcceptAllChanges()
        {
            // Cached statuses are dropped before re-analysis, so the accept works on a current
            // picture.
            Clear();

            AnalyzeChanges();

            // The non-null key check lets every change through.
            AcceptChanges(item => (item.Key != null));
        }

        /// <summary>
        /// Reject changes of a specific drawing.
        /// </summary>
        /// <param name="dwgGuid"></param>
        internal void RejectDrawingChanges(string dwgGuid)
        {
            // Reject does not re-analyze. It removes exactly what is in the cache now.
            RejectChanges(item => IsChangeForDrawing(item.Key, dwgGuid));
        }

        private static bool IsChangeForDrawing(ObjectDataChange change, string dwgGuid)
        {
            if (change?.Drawings == null) return false;

            foreach (string drg in change.Drawings)
            {
                if (StringUtils.AreGuidsEqual(drg, dwgGuid))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reject all changes of all drawings.
        /// </summary>
        internal void RejectAllChanges()
        {
            RejectChanges(item => (item.Key != null));
        }

        /// <summary>
        /// Removes every matching change from both the in-memory cache and the append-only files.
        /// It then logs the rejects, drops all groups and clears the data cache. Listeners receive
        /// every changed id, not only the rejected ones.
        /// </summary>
        internal void RejectChanges(Predicate<KeyValuePair<ObjectDataChange, PropertyDataChange>> objectsPredicate)
        {
            if (_dataCacheChanges == null)
            {
                return;
            }

            // The ids are taken before removal, so the event can still report them.
            int[] objIds = _dataCacheChanges.GetChangedObjectIds();

            // sort all changes by timestamp - because for conflicts we need to restore properties in right order
            SerializableDictionary<int,ObjectDataChange> changes = _dataCacheChanges.Changes;
            // Changes are handled oldest first, so when several users edited one property, the
            // restore runs in the order the edits happened.
            var sortedChanges = _dataCacheChanges.SortChangesByTimestamp(changes);

            // only process changes for the selected pnpids
            if (objectsPredicate != null)
                sortedChanges = sortedChanges.FindAll(objectsPredicate);

            List<ChangeLogObject> changeLogsData = new List<ChangeLogObject>();
            foreach (KeyValuePair<ObjectDataChange, PropertyDataChange> objPropPair in sortedChanges)
            {
                // remove the entry
                _dataCacheChanges.RemoveChange(objPropPair.Key.ObjectId, objPropPair.Value.PropertyName, "");

                // since data cache files are append only, we need to remove the property change from data cache
                _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, objPropPair.Key.ObjectId, objPropPair.Value);
                
                // The change's own user is passed, so the entry is logged as that user's reject.
                changeLogsData.AddRange(PrepareLogsForObject(objPropPair.Key.ObjectId, objPropPair.Key.Drawings, objPropPair.Value, objPropPair.Value.User.User, DataAcceptedRejectedEventArg.OperationType.Reject));
            }

            // commit deletions
            _changesMng.CommitDataCacheDeletions();

            // log whole object info
            _changeLog.Log(changeLogsData);

            // clear all existing changes
            _groups.Clear();

            // clear also data cache
            _changesMng.ClearDataCache();
            _prjPartMng.ProjectModel.RefreshDataCacheFiles();

            Refresh();

            // call event, that a changes have been rejected
            if (DataAcceptedRejectedEvent != null)
            {
                DataAcceptedRejectedEvent(this, new DataAcceptedRejectedEventArg(DataAcceptedRejectedEventArg.OperationType.Reject, objIds));
            }
        }

        /// <summary>
        /// Returns the total number of property changes in the data cache (all drawings,
        /// not just the ones currently loaded in the PDM UI).
        /// </summary>
        internal int GetTotalChangeCount()
        {
            if (_dataCacheChanges == null)
                return 0;

            int count = 0;
            foreach (ObjectDataChange change in _dataCacheChanges.Changes.Values)
            {
                // Counts properties, not objects. An object with 3 changed properties adds 3.
                count += change.Changes.Count;
            }
            return count;
        }

        /// <summary>
        /// Returns a list of unique drawing GUIDs that have data cache changes.
        /// </summary>
        internal List<string> GetDrawingsWithChanges()
        {
            var result = new List<string>();
            if (_dataCacheChanges == null)
                return result;

            foreach (ObjectDataChange change in _dataCacheChanges.Changes.Values)
            {
                foreach (string dwgGuid in change.Drawings)
                {
                    // List.Contains is case-sensitive, so the same GUID in a different case is
                    // listed twice.
                    if (!result.Contains(dwgGuid))
                        result.Add(dwgGuid);
                }
            }
            return result;
        }

        #endregion Global changes methods

        private List<ChangesGroup> CollectGroups(List<KeyValuePair<PelberaDataRow, string>> objPropPairs)
        {
            var groups = new List<ChangesGroup>();
            foreach (KeyValuePair<PelberaDataRow, string> objPropPair in objPropPairs)
            {
                if (FindChangeInGroups(groups, objPropPair.Key.PlantObjectId, objPropPair.Value))
                    continue;

                // get all related groups
                FindGroups(objPropPair.Key.PlantObjectId, objPropPair.Value, groups);
            }

            // accept all related changes
            if (Manager.Instance.Settings.ImportSettings.ConsiderLinksAndCalculationsRelatedChanges)
            {
                int i = 0;
                List<ChangesGroup> newGroups = groups;
                do
                {
                    i++;
                    var addGroups = new List<ChangesGroup>();
                    foreach (ChangesGroup changesGroup in newGroups)
                    {
                        foreach (ChangeInfo change in changesGroup.Changes)
                        {
                            // Get all the usages from the link configs and the calc rules
                            List<string> usages = _prjPartMng.ProjectModel.GetLinkConfigUsedProperties(_partType, change.ObjectId, change.PropertyName);
                            List<string> calcsUsages = _prjPartMng.ProjectModel.GetCalculationsUsedProperties(_partType, change.ObjectId, change.PropertyName);
                            // Link usages and calculation usages are merged, so one pass covers
                            // both kinds of dependency.
                            usages.AddRange(calcsUsages);
                            foreach (string usage in usages)
                            {
                                if (FindChangeInGroups(groups, change.ObjectId, usage))
                                    continue;

                                // A usage already found in this pass is skipped, so the same group
                                // is not added twice.
                                if (FindChangeInGroups(addGroups, change.ObjectId, usage))
                                    continue;

                                // get all related groups
                                FindGroups(change.ObjectId, usage, addGroups);
                            }
                        }
                    }

                    if (addGroups.Count == 0)
                        break;

                    // the new groups now have to be checked for other related groups, so we track these new groups
                    foreach (ChangesGroup changesGroup in addGroups)
                        groups.Add(changesGroup);

                    // now only check for
                    newGroups = addGroups;

                } while (i < 20);
            }

            return groups;
        }

        /// <summary>
        /// Accepts the property changes specified by the objPropPairs list. It is also checked
        /// for any other related changes.
        /// </summary>
        /// <param name="objPropPairs"></param>
        internal void AcceptChanges(List<KeyValuePair<PelberaDataRow,string>> objPropPairs)
        {
            #region Validation

            if (_dataCacheChanges == null)
            {
                return;
            }

            Clear();
            #endregion //Validation

            //actually recalculate and accept all changes                    
            var acceptedIds = new List<int>();

            // key   -- CommitChange
            // value -- PropertyDataChange (a copy)
            var dict = new Dictionary<CommitChange, PropertyDataChange>();

            List<ChangesGroup> groups = new List<ChangesGroup>();
            try
            {
                _acceptingChanges = true;

                groups = CollectGroups(objPropPairs);

                // done with all related groups. accept all groups
                var usedProps = new Dictionary<string, string>();
                if (groups.Count > 0)
                {
                    foreach (ChangesGroup group in groups)
                    {
                        foreach (ChangeInfo change in group.Changes)
                        {
                            // check whether the property has not been already accepted
                            int objId = (int)change.ObjectId.RowId;
                            string propName = change.PropertyName;
                            // Concatenated key, so each object and property is committed only once
                            // even when it appears in several groups. For example, object 12 with
                            // "Size" gives "12Size".
                            string key = objId + propName;
                            if (usedProps.ContainsKey(key))
                                continue;

                            usedProps.Add(key, null);

                            ObjectDataChange objChange = _dataCacheChanges.GetChange((int)change.ObjectId.RowId);
                            PropertyDataChange propDataChange = objChange?.GetChange(change.PropertyName);
                            if (propDataChange != null)
                            {
                                // clone the property change to be committed to the database
                                string user = propDataChange.User.User;
                                // The clone keeps the record as it was, including all previous
                                // users. Cleanup later removes every user's entry from the files,
                                // even when another user's value is chosen in the dialog.
                                PropertyDataChange copyPropDataChange = propDataChange.Clone();

                                // Select the User whose value should be imported
                                if (Manager.Instance.Settings.ImportSettings.AskOnSeveralUsersEditConflict && 
                                    propDataChange.PrevData != null && propDataChange.PrevData.Count > 0)
                                { 
                                    // With several authors, nothing is committed unless the user
                                    // picks one. Cancelling the dialog leaves user null and skips
                                    // the change.
                                    user = null;
                                    SelectChangeUserForm suf = new SelectChangeUserForm(objId, propDataChange);
                                    if (suf.ShowDialog() == DialogResult.OK)
                                    {
                                        propDataChange = suf.SelectedItem;
                                        user = propDataChange.User.User;
                                    }
                                }

                                if (!String.IsNullOrEmpty(user))
                                {
                                    if (!acceptedIds.Contains((int)change.ObjectId.RowId))
                                        acceptedIds.Add((int)change.ObjectId.RowId);

                                    var commitChange = new CommitChange
                                                 {
                                                     objectId = objId,
                                                     change = propDataChange,
                                                     userName = user,
                                                     drawings = objChange.Drawings
                                                };
                                    // CommitChange.GetHashCode is the reference hash, so each new
                                    // instance is a separate key and Add never meets a duplicate.
                                    dict.Add(commitChange, copyPropDataChange);
                                }
                            }
                        }
                    }
                }

                // commit them to the database
                if (dict.Count > 0)
                    CommitChanges(dict);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1049, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Reset in finally, so a failed accept does not leave the manager stuck in
                // accepting mode.
                _acceptingChanges = false;
            }

            // remove entries of all already accepted groups so that they can not be used anymore
            foreach (ChangesGroup group in groups)
                _groups.Remove(group);

            Refresh();

            // call event, that a changes have been accepted
            if (DataAcceptedRejectedEvent != null)
            {
                DataAcceptedRejectedEvent(this, new DataAcceptedRejectedEventArg(DataAcceptedRejectedEventArg.OperationType.Accept, acceptedIds));
            }
        }

        /// <summary>
        /// Rejects the property changes specified by the objPropPairs list. It is also checked
        /// for any other related changes.
        /// </summary>
        /// <param name="objPropPairs"></param>
        internal void RejectChanges(List<KeyValuePair<PelberaDataRow, string>> objPropPairs)
        {
            #region Validation

            if (_dataCacheChanges == null)
            {
                return;
            }

            #endregion //Validation

            //actually recalculate and reject all objects                
            var rejectedIds = new List<int>();

            List<ChangesGroup> groups = CollectGroups(objPropPairs);
            if (groups.Count > 0)
            {
                var changeLogsData = new List<ChangeLogObject>();
                foreach (ChangesGroup group in groups)
                {
                    foreach (ChangeInfo change in group.Changes)
                    {
                        int objId = (int)change.ObjectId.RowId;
                        string propName = change.PropertyName;
                        ObjectDataChange objChange = _dataCacheChanges.GetChange(objId);
                        if (objChange == null) continue;

                        PropertyDataChange propDataChange = objChange.GetChange(propName);
                        if (propDataChange == null) continue;

                        if (!rejectedIds.Contains((int)change.ObjectId.RowId))
                            rejectedIds.Add((int)change.ObjectId.RowId);

                        // We need also the original change logs
                        changeLogsData.AddRange(PrepareLogsForObject(objId, objChange.Drawings, propDataChange, propDataChange.User.User, DataAcceptedRejectedEventArg.OperationType.Reject));

                        // remove the entry
                        _dataCacheChanges.RemoveChange(objId, propName, "");

                        // since data cache files are append only, we need to remove the property change from data cache
                        _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, objId, propName, propDataChange.User.User);

                        // Each previous author has a separate entry in the append-only files, and
                        // each must be removed too, or the change comes back on reload.
                        foreach (PropertyDataChange prev in propDataChange.PrevData)
                        {
                            // since data cache files are append only, we need to remove the property change from data cache
                            _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, objId, propName, prev.User.User);
                        }
                    }

                    // remove the entry so that it can not be used anymore
                    _groups.Remove(group);
                }

                // commit deletions
                _changesMng.CommitDataCacheDeletions();

                _changeLog.Log(changeLogsData);
            }
            // The cache is cleared even when nothing was rejected, so the next analysis reloads
            // from the files.
            _changesMng.ClearDataCache();
            _prjPartMng.ProjectModel.RefreshDataCacheFiles();

            Refresh();

            // call event, that a changes have been rejected
            if (DataAcceptedRejectedEvent != null)
            {
                DataAcceptedRejectedEvent(this, new DataAcceptedRejectedEventArg(DataAcceptedRejectedEventArg.OperationType.Reject, rejectedIds));
            }
        }

        /// <summary>
        /// Performs an update of a specific <see cref="PelberaDataTable"/>. It is also checked
        /// for any other related changes.
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="objIds"></param>
        internal void UpdateTableValues(PelberaDataTable dataTable, List<int> objIds)
        {
            if (_dataCacheChanges == null)
            {
                return;
            }

            bool dataCacheModified = false;
            foreach (int id in objIds)
            {
                List<PelberaDataRow> rows = dataTable.GetRows(new PlantObjectId(id, PlantObjectType.Placed));
                if (rows != null)
                {
                    foreach (PelberaDataRow pelberaRow in rows)
                    {
                        bool rowModified;
                        UpdateDataRow(dataTable, pelberaRow, out rowModified);
                        dataCacheModified |= rowModified;
                    }
                }
            }

            if (dataCacheModified)
            {
                _changesMng.SaveDataCache();
            }
        }

        internal ChangeStatus GetPropChangeStatus(PelberaDataRow row, string columnName)
        {
            // ChangeStatus.None means no change. Every early return below reports no change.
            ChangeStatus chgStatus = ChangeStatus.None;

            if (_dataCacheChanges == null)
            {
                return chgStatus;
            }

            if (!(row).Table.Columns.Contains(columnName))
            {
                return chgStatus;
            }

            //do not get the change for the related columns.
            if (((PelberaDataColumn) row.Table.Columns[columnName]).IsRelatedColumn)
            {
                return chgStatus;
            }


            // We need to remove the decoration if any from the column.
            if (row.PlantObjectId.IsPlaced)
            {
                string undecoratedColumnName = StringUtils.GetUndecoratedColumnName(columnName);
                // save the value
                chgStatus = _dataCacheChanges.GetPropertyChangeStatus(row.RowId, undecoratedColumnName);

                // Also check change sources — if any source object has a change,
                // this property's status should be upgraded (e.g., "From Another Drawing" from a link).
                PropertyDataChange propDataChange = _dataCacheChanges.GetChange(row.RowId, undecoratedColumnName);
                ChangeStatus sourceStatus = GetStatusFromChangeSources(propDataChange, 0);
                chgStatus = MergeStatuses(chgStatus, sourceStatus);
            }

            return chgStatus;
        }

        internal ChangeStatus GetDrawingChangeStatus(string drawingGuid)
        {
            if (_dataCacheChanges == null)
            {
                return ChangeStatus.None;
            }


            // High tide object dictionary.
            if (_objectStatusDict.ContainsKey(drawingGuid))
            {
                return _objectStatusDict[drawingGuid];
            }

            ChangeStatus status = _dataCacheChanges.GetDrawingChangeStatus(drawingGuid);

            // also check property change source statuses for objects in this drawing
            foreach (int objId in _dataCacheChanges.GetChangedObjectIds())
            {
                ObjectDataChange objChange = _dataCacheChanges.GetChange(objId);
                if (objChange != null && objChange.GetDrawingChangeStatus(drawingGuid) != ChangeStatus.None)
                {
                    ChangeStatus inherited = GetInheritedStatusForObject(objId);
                    status = MergeStatuses(status, inherited);
                }
            }

            // Store the status in out high tided dictionary
            _objectStatusDict.Add(drawingGuid, status);

            return status;
        }

        /// <summary>
        /// Gets the Change Status of the Object which has not been loaded into the Drawing.
        /// </summary>
        /// <param name="objectId">ID of the Object in PnPDatabase.</param>
        /// <returns>Change Status</returns>
        internal ChangeStatus GetObjectChangeStatus(int objectId)
        {
            if (_dataCacheChanges == null)
            {
                return ChangeStatus.None;
            }

            ChangeStatus ownStatus = _dataCacheChanges.GetObjectChangeStatus(objectId);
            ChangeStatus inherited = GetInheritedStatusForObject(objectId);

            return MergeStatuses(ownStatus, inherited);
        }

        /// <summary>
        /// Record a change to a project-wide drawing property (CATEGORY 6 of the Export
        /// Mapper, e.g. "Dwg Name"). The value is not written to the project database until
        /// the change is accepted — this is the deferred-write rule.
        /// </summary>
        /// <param name="drawingGuid">Guid of the drawing whose PnPDrawings row is changed</param>
        /// <param name="propertyName">Name of the drawing property</param>
        /// <param name="newValue">New value for the property</param>
        public void SetDrawingPropertyData(string drawingGuid, string propertyName, object newValue)
        {
            if (_dataCacheChanges == null || string.IsNullOrWhiteSpace(drawingGuid) || string.IsNullOrWhiteSpace(propertyName))
                return;

            propertyName = StringUtils.GetUndecoratedColumnName(propertyName);

            // drawing property changes are keyed by the PnPDrawings row id of the drawing, so the
            // change can be attributed to the drawing that owns the property and serialized with
            // the drawing's data cache
            int drawingRowId = _database.GetDrawingRowId(drawingGuid);
            // A row id of 0 or less means the drawing has no PnPDrawings row. The change is
            // refused and logged.
            if (drawingRowId <= 0)
            {
                // No PnPDrawings row for this drawing -> recording the change would
                // only fail later when the value is written back, so refuse it here
                Log.Error(string.Format("Cannot record a property change for drawing <{0}> — it has no PnPDrawings row in this project part.", drawingGuid));
                return;
            }

            // The database value at the time of the edit becomes the old value of the change.
            object oldProjectValue = GetDrawingPropertyProjectValue(drawingGuid, propertyName);

            _dataCacheChanges.AddDrawingChange(drawingRowId, drawingGuid, propertyName, oldProjectValue, newValue, ChangeSource.User, null);
            InvalidateDrawingPropertyStatus();
        }

        /// <summary>
        /// Revert a pending project-wide drawing property change back to the project value.
        /// </summary>
        /// <param name="drawingGuid">Guid of the drawing whose PnPDrawings row is changed</param>
        /// <param name="propertyName">Name of the drawing property</param>
        public void RevertDrawingPropertyData(string drawingGuid, string propertyName)
        {
            if (_dataCacheChanges == null || string.IsNullOrWhiteSpace(drawingGuid) || string.IsNullOrWhiteSpace(propertyName))
                return;

            // Look the change up on the same drawing-attributed key that
            // SetDrawingPropertyData recorded it under — never on a bare GUID key
            ObjectDataChange objChange = _dataCacheChanges.GetDrawingChange(drawingGuid);
            if (objChange == null)
                return;

            // The current user is passed, unlike the empty user used in the other removals. The
            // meaning of that argument is decided by RemoveChange.
            _dataCacheChanges.RemoveChange(objChange.ObjectId, StringUtils.GetUndecoratedColumnName(propertyName), LockingInfo.Current.User);
            InvalidateDrawingPropertyStatus();
        }

        /// <summary>
        /// Get the change status of a project-wide drawing property.
        /// </summary>
        /// <param name="drawingGuid">Guid of the drawing whose PnPDrawings row is changed</param>
        /// <param name="propertyName">Name of the drawing property</param>
        /// <returns>Change status of the property</returns>
        public ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid, string propertyName)
        {
            if (_dataCacheChanges == null)
                return ChangeStatus.None;

            return _dataCacheChanges.GetDrawingPropertyChangeStatus(drawingGuid, StringUtils.GetUndecoratedColumnName(propertyName));
        }

        /// <summary>
        /// Get the change status of a project-wide drawing, reflecting the status of all of its
        /// changed properties.
        /// </summary>
        /// <param name="drawingGuid">Guid of the drawing</param>
        /// <returns>Change status of the drawing</returns>
        public ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid)
        {
            if (_dataCacheChanges == null)
                return ChangeStatus.None;

            // The key has its own type, so a drawing property status is never mixed up with the
            // general drawing status that GetDrawingChangeStatus caches under the plain GUID
            // string in the same dictionary.
            DrawingPropertyStatusKey key = new DrawingPropertyStatusKey(drawingGuid);
            if (_objectStatusDict.ContainsKey(key))
                return _objectStatusDict[key];

            ChangeStatus status = _dataCacheChanges.GetDrawingPropertyChangeStatus(drawingGuid);
            _objectStatusDict[key] = status;
            return status;
        }

        /// <summary>
        /// True when the drawing has a deferred project-database property change.
        /// </summary>
        public bool HasDrawingPropertyChanges(string drawingGuid)
        {
            return _dataCacheChanges?.GetDrawingChange(drawingGuid) != null;
        }

        /// <summary>
        /// Get the pending (not yet written back) value of a drawing project property.
        /// </summary>
        /// <param name="drawingGuid">Guid of the drawing</param>
        /// <param name="propertyName">Name of the drawing property</param>
        /// <param name="pendingValue">Pending value, null when no change is pending</param>
        /// <returns>True when the drawing has a pending change for this property</returns>
        public bool TryGetDrawingPropertyPendingValue(string drawingGuid, string propertyName, out object pendingValue)
        {
            pendingValue = null;
            PropertyDataChange change = _dataCacheChanges?.GetDrawingChange(drawingGuid)?.GetChange(StringUtils.GetUndecoratedColumnName(propertyName));
            if (change == null)
                return false;

            pendingValue = change.PDMNewValue;
            return true;
        }

        /// <summary>
        /// Read the current database value of a drawing project property, used as the
        /// OldValue anchor when a drawing property change is recorded.
        /// </summary>
        private object GetDrawingPropertyProjectValue(string drawingGuid, string propertyName)
        {
            try
            {
                CategorizedProperties drawingProps = _prjPartMng.GetDrawingProperties(drawingGuid);
                return drawingProps?.GetPropertyValue(propertyName);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return null;
            }
        }

        private void InvalidateDrawingPropertyStatus()
        {
            _objectStatusDict.Clear();
        }

        internal string GetTooltipText(PelberaDataRow row, string columnName)
        {
            if (_dataCacheChanges == null)
            {
                return string.Empty;
            }

            if (!((row).Table.Columns.Contains(columnName)))
            {
                return string.Empty;
            }
            if (((PelberaDataColumn)row.Table.Columns[columnName]).IsRelatedColumn)
            {
                return String.Empty;
            }

            // The column name is used as it stands here, unlike GetPropChangeStatus, which removes
            // decoration first.
            PropertyDataChange dataChange = _dataCacheChanges.GetChange(row.RowId, columnName);

            return BuildTooltipText(dataChange);
        }

        /// <summary>
        /// Tooltip text for the pending change of a project-wide drawing property.
        /// </summary>
        public string GetDrawingPropertyTooltipText(string drawingGuid, string propertyName)
        {
            ObjectDataChange dataChange = _dataCacheChanges?.GetDrawingChange(drawingGuid);
            PropertyDataChange propDataChange = dataChange?.GetChange(StringUtils.GetUndecoratedColumnName(propertyName));
            return BuildTooltipText(propDataChange);
        }

        /// <summary>
        /// Build the user facing tooltip of a pending property change (old value / new value,
        /// acquisition mode, converting users). Shared by object placement and drawing placement.
        /// </summary>
        private static string BuildTooltipText(PropertyDataChange propDataChange)
        {
            if (propDataChange == null)
            {
                return string.Empty;
            }

            string result = string.Empty;

            try
            {
                var sb = new StringBuilder();

                #region Value Tooltip
                if (propDataChange.IsValueChanged)
                {
                    string oldValue = (propDataChange.PDMOldValue != null) ? propDataChange.PDMOldValue.ToString() : PlantToolsResources.UnassignedValue;
                    if (String.IsNullOrEmpty(oldValue)) oldValue = PlantToolsResources.UnassignedValue;

                    string currentDbValue = (propDataChange.CurrentDbValue != null) ? propDataChange.CurrentDbValue.ToString() : PlantToolsResources.UnassignedValue;
                    if (String.IsNullOrEmpty(currentDbValue)) currentDbValue = PlantToolsResources.UnassignedValue;

                    string newValue = (propDataChange.PDMNewValue != null) ? propDataChange.PDMNewValue.ToString() : PlantToolsResources.UnassignedValue;
                    if (String.IsNullOrEmpty(newValue)) newValue = PlantToolsResources.UnassignedValue;

                    // When other users edited the property too, their values are listed after the
                    // current one. An overwritten change instead uses the "by user" layout of the
                    // next branch.
                    if (propDataChange.PrevData.Count > 0 && propDataChange.ChangeStatus != ChangeStatus.Other)
                    {
                        sb.Append(string.Format(PlantToolsResources.Tooltip_OldValue, oldValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_CurrentDbValue, currentDbValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_NewValue, newValue));

                        // show also all additional new values
                        foreach (PropertyDataChange prev in propDataChange.PrevData)
                        {
                            sb.Append("\n");
                            sb.Append(string.Format(PlantToolsResources.ToolTip_NewValueBy, prev.User.User, prev.PDMNewValue));
                        }
                    }
                    else if (!LockingInfo.Current.Equals(propDataChange.User) || propDataChange.ChangeStatus == ChangeStatus.Other)
                    {
                        sb.Append(string.Format(PlantToolsResources.ToolTip_OldValueBy, propDataChange.User.User, propDataChange.PDMOldValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_CurrentDbValue, currentDbValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.ToolTip_NewValueBy, propDataChange.User.User, propDataChange.PDMNewValue));

                        // show also all additional new values
                        foreach (PropertyDataChange prev in propDataChange.PrevData)
                        {
                            sb.Append("\n");
                            sb.Append(string.Format(PlantToolsResources.ToolTip_NewValueBy, prev.User.User, prev.PDMNewValue));
                        }
                    }
                    else
                    {
                        sb.Append(string.Format(PlantToolsResources.Tooltip_OldValue, oldValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_CurrentDbValue, currentDbValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_NewValue, newValue));
                    }
                }
                #endregion //Value Tooltip

                #region Acquisition Mode Tooltip
                if (propDataChange.IsAcquisitionModeChanged)
                {
                    string oldValue = GetLocalizedAcquisitionMode(propDataChange.AcquisitionModeOldValue);
                    string currentDbValue = GetLocalizedAcquisitionMode(propDataChange.AcquisitionModeCurrentDbValue);
                    string newValue = GetLocalizedAcquisitionMode(propDataChange.AcquisitionModeNewValue);

                    if (sb.Length > 0)
                    {
                        sb.Append("\n\n");
                    }

                    if (propDataChange.PrevData.Count > 0 && propDataChange.ChangeStatus != ChangeStatus.Other)
                    {
                        sb.Append(string.Format(PlantToolsResources.Tooltip_OldAcqMode, oldValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_CurrentDbAcqMode, currentDbValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_NewAcqMode, newValue));

                        // show also all additional new values
                        foreach (PropertyDataChange prev in propDataChange.PrevData)
                        {
                            if (prev.IsAcquisitionModeChanged)
                            {
                                sb.Append("\n");
                                sb.Append(string.Format(PlantToolsResources.Tooltip_NewAcqModeByUser, prev.User.User, GetLocalizedAcquisitionMode(prev.AcquisitionModeNewValue)));
                            }
                        }
                    }
                    else if (!LockingInfo.Current.Equals(propDataChange.User) || propDataChange.ChangeStatus == ChangeStatus.Other)
                    {
                        sb.Append(string.Format(PlantToolsResources.Tooltip_OldAcqModeByUser, propDataChange.User.User, oldValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_CurrentDbAcqMode, currentDbValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_NewAcqModeByUser, propDataChange.User.User, newValue));
                    }
                    else
                    {
                        sb.Append(string.Format(PlantToolsResources.Tooltip_OldAcqMode, oldValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_CurrentDbAcqMode, currentDbValue));
                        sb.Append("\n");
                        sb.Append(string.Format(PlantToolsResources.Tooltip_NewAcqMode, newValue));
                    }
                }
                #endregion //Acquisition Mode Tooltip

                result = sb.ToString();

            }
            catch (Exception)
            {
                
            }

            return result;
        }

        /// <summary>
        /// Initializes the object for a new list of with the new data cache changes specified 
        /// by the <paramref name="changes"/> argument.
        /// </summary>
        /// <param name="changes"></param>
        internal void SetCurrentDataCacheChanges(ProjectPartChanges changes)
        {
            Clear();
            _dataCacheChanges = changes;
            AnalyzeChanges();
        }

        /// <summary>
        /// forget all changes made so far without accepting or rejecting them
        /// </summary>
        internal void ClearChanges()
        {
            _groups.Clear();
            Refresh();
        }
        /// <summary>
        /// Statuses are ranked by their enum value, and the higher one wins. Reordering the
        /// ChangeStatus members changes which color wins.
        /// </summary>
        private static ChangeStatus MergeStatuses(ChangeStatus status1, ChangeStatus status2)
        {
            if (status1 > status2)
                return status1;
            return status2;
        }

        /// <summary>
        /// Accepts all the property changes that satisfy the objectsPredicate filter based on
        /// <see cref="ObjectDataChange"/>.
        /// </summary>
        /// <param name="objectsPredicate"></param>
        private void AcceptChanges(Predicate<KeyValuePair<ObjectDataChange, PropertyDataChange>> objectsPredicate)
        {
            #region Validation

            if (_dataCacheChanges == null)
            {
                return;
            }
            #endregion //Validation
            int[] objIds = null;
            try
            {
                _acceptingChanges = true;
                objIds = _dataCacheChanges.GetChangedObjectIds();

                // key   -- CommitChange
                // value -- PropertyDataChange (a copy)
                Dictionary<CommitChange, PropertyDataChange> placed = new Dictionary<CommitChange, PropertyDataChange>();

                // sort all changes by timestamp - because for conflicts we need to restore properties in right order
                SerializableDictionary<int, ObjectDataChange> changes = _dataCacheChanges.Changes;
                var sortedChanges = _dataCacheChanges.SortChangesByTimestamp(changes);

                // only process changes for the selected objects
                if (objectsPredicate != null)
                    sortedChanges = sortedChanges.FindAll(objectsPredicate);

                Dictionary<CommitChange, PropertyDataChange> drawingPropertyChanges = new Dictionary<CommitChange, PropertyDataChange>();
                foreach (KeyValuePair<ObjectDataChange, PropertyDataChange> objPropPair in sortedChanges)
                {
                    PropertyDataChange propDataChange = objPropPair.Value;

                    string user = propDataChange.User.User;
                    PropertyDataChange copyPropDataChange = propDataChange.Clone();

                    // Select the User whose value should be imported
                    if (Manager.Instance.Settings.ImportSettings.AskOnSeveralUsersEditConflict &&
                        propDataChange.PrevData != null && propDataChange.PrevData.Count > 0)
                    {
                        user = null;
                        SelectChangeUserForm suf = new SelectChangeUserForm(objPropPair.Key.ObjectId, propDataChange);
                        if (suf.ShowDialog() == DialogResult.OK)
                        {
                            PropertyDataChange sc = suf.SelectedItem;
                            // If the dialog returns no user, user stays null and the change is
                            // skipped.
                            if (sc?.User != null)
                            {
                                propDataChange = sc;
                                user = propDataChange.User.User;
                            }
                        }
                    }

                    if (!String.IsNullOrEmpty(user))
                    {
                        var commitChange = new CommitChange
                                 {
                                     objectId = objPropPair.Key.ObjectId,
                                     change = propDataChange,
                                     userName = user,
                                     drawings = objPropPair.Key.Drawings
                                 };

                        // Drawing changes are collected apart from object changes and committed
                        // after them.
                        if (objPropPair.Key.IsDrawingChange)
                        {
                            // Drawing properties live in the single project database, so they are
                            // committed to the Project part in an extra step after the normal object commit
                            drawingPropertyChanges.Add(commitChange, copyPropDataChange);
                        }
                        else
                        {
                            placed.Add(commitChange, copyPropDataChange);
                        }
                    }
                }

                if (placed.Count > 0)
                    CommitChanges(placed);

                // Accepting drawing property changes writes the one shared project database
                if (drawingPropertyChanges.Count > 0)
                    CommitDrawingPropertyChanges(drawingPropertyChanges);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1050, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                _acceptingChanges = false;
            }

            //remove all entries
            _groups.Clear();

            //clear also data cache
            _changesMng.ClearDataCache();
            _prjPartMng.ProjectModel.RefreshDataCacheFiles();
            Refresh();

            // call event, that a changes have been accepted
            if (DataAcceptedRejectedEvent != null)
            {
                // objIds stays null when the id lookup throws, and listeners then receive null.
                DataAcceptedRejectedEvent(this, new DataAcceptedRejectedEventArg(DataAcceptedRejectedEventArg.OperationType.Accept, objIds));
            }
        }

        private static string GetLocalizedAcquisitionMode(AcquisitionMode mode)
        {
            switch (mode)
            {
                case AcquisitionMode.Acquire:
                    return PlantToolsResources.AcqMode_Acquire;
                case AcquisitionMode.Override:
                    return PlantToolsResources.AcqMode_Override;
                default:
                    return mode.ToString();
            }
        }

        private void Refresh()
        {
            _objectStatusDict.Clear();
        }

        #endregion //Internal Methods and Properties

        #region Private Methods and Properties

        /// <summary>
        /// Checks every cached change against the database and drops the ones that no longer apply.
        /// It fills in current database values, then rebuilds the propagated changes. Used on open,
        /// on switching tabs and before accepting a drawing.
        /// </summary>
        private void AnalyzeChanges()
        {
            if (_prjPartMng == null || _dataCacheChanges == null)
            {
                return;
            }

            // Measure AnalyzeChanges breakdown so the slow open/tab-switch path
            // can be diagnosed from PDM logs (changed-object scan + change propagation).
            var analyzeSw = Stopwatch.StartNew();

            bool dataCacheModified = false;

            int[] objIds = _dataCacheChanges.GetChangedObjectIds();
            // Objects are loaded in one batch before the loop, so the per-object lookups below do
            // not each go to the database.
            _prjPartMng.EnsureObjectsAreLoaded(objIds);

            // If we are working with project parts, we need to check to see the object ids are still pipe linegroups.
            // If a pipe line group is deleted in the SPR linking drawing, the rests of this corpse will remain
            // in the 
            List<int> projPnPGroups = null;
            bool showedMsg = false;
            foreach (int objId in objIds)
            {
                ObjectDataChange dataChange = _dataCacheChanges.GetChange(objId);

                bool objInProject = true;
                if (_prjPartMng.PartType == ProjectPartType.PnId)
                {
                    if (_prjPartMng.IsObjectOfClassType(objId, "PipeLineGroup"))
                    {
                        // Line groups of the project are fetched once, on the first line-group
                        // object found, and reused for the rest.
                        if (projPnPGroups == null)
                        {
                            projPnPGroups = _prjPartMng.GetPipeLineGroupsInProject();
                        }

                        objInProject = projPnPGroups.Contains(objId);
                    }
                }
                else if (_prjPartMng.PartType == ProjectPartType.Piping)
                {
                    if (_prjPartMng.IsObjectOfClassType(objId, "P3dLineGroup"))
                    {
                        if (projPnPGroups == null)
                        {
                            projPnPGroups = _prjPartMng.GetPipeLineGroupsInProject();
                        }

                        objInProject = projPnPGroups.Contains(objId);
                    }
                }

                if (!objInProject)
                {
                    // The warning is shown once per analysis, however many stale objects are
                    // found.
                    if (!showedMsg)
                    {
                        GenericDialog.ShowError(1068, PlantToolsResources.WarningText, PlantToolsResources.Msg_InvalidPipeLineGroups);
                        Log.Error(PlantToolsResources.Msg_InvalidPipeLineGroups);
                        showedMsg = true;
                    }

                    // The change is removed from memory and from the files, so it does not come
                    // back on the next load.
                    _dataCacheChanges.RemoveChange(dataChange.ObjectId);
                    _changesMng.RemoveObjectFromDataCache(_prjPartMng.PartType, dataChange.ObjectId);
                    dataCacheModified = true;
                    continue;
                }

                StringCollection propNames = dataChange.GetChangedProperties();
                StringCollection currDbValues = _prjPartMng.GetProperties(dataChange.ObjectId, propNames);

                // all properties of all objects must be placed in a drawing and ought to be retrieved ...
                if (currDbValues == null) 
                {
                    // ... BUT we can't be 100% sure that this is the case since all objects might not have been represented in the model, so
                    // to not loose data avoid removing them from the 2nd stage, but remove the object from the 1st stage, so that the pdm 
                    // will not crash due to missing properties.
                    _dataCacheChanges.RemoveChange(dataChange.ObjectId);
                    _changesMng.RemoveObjectFromDataCache(_prjPartMng.PartType, dataChange.ObjectId);
                    dataCacheModified = true;
                    continue;
                }

                // currDbValues is read by index in step with propNames, so GetProperties must
                // return values in the same order.
                for (int i = 0; i < propNames.Count; i++)
                {
                    string currPropName = propNames[i];
                    object currDbValue = currDbValues[i];

                    // database value must be available
                    if (currDbValue == null)
                    {
                        _dataCacheChanges.RemoveChange(dataChange.ObjectId, currPropName, "");

                        // since data cache files are append only, we need to remove the property change from data cache
                        _changesMng.RemoveObjectProperyFromDataCache(_prjPartMng.PartType, dataChange.ObjectId, currPropName);
                        dataCacheModified = true;
                    }
                    else
                    {
                        AcquisitionMode currDbAcqMode = _prjPartMng.GetCurrentDbAcquisitionMode(new PlantObjectId(objId, PlantObjectType.Placed), currPropName);

                        // set the current db value
                        dataChange.SetPropertyCurrentDbValue(currPropName, currDbValue, currDbAcqMode);
                    }
                }
            }

            // Drawing-keyed changes are checked against their own store and walked separately.
            dataCacheModified = AnalyzeDrawingPropertyChanges() || dataCacheModified;

            if (dataCacheModified)
            {
                _changesMng.SaveDataCache();
            }

            // Enable the relationship cache of the database while the changes are
            // propagated. Both flags are reset in finally{} so no state leaks outside this call.
            var propagateSw = Stopwatch.StartNew();
            // The relationship cache is used only while propagating and is always switched off
            // again, even when an error is thrown.
            try
            {
                _prjPartMng.Database.UseCacheForRelationships = true;
                if (_prjPartMng.Database.ACPDatabase != null)
                {
                    _prjPartMng.Database.ACPDatabase.UseCacheForRelationships = true;
                }

                PropagateDataCacheChanges();
            }
            finally
            {
                _prjPartMng.Database.UseCacheForRelationships = false;
                if (_prjPartMng.Database.ACPDatabase != null)
                {
                    _prjPartMng.Database.ACPDatabase.UseCacheForRelationships = false;
                }
            }

            propagateSw.Stop();
            analyzeSw.Stop();

            if (Log.IsDebugEnabled)
            {
                Log.Debug($"[ImportPerf] AnalyzeChanges part={_prjPartMng.PartType} total={analyzeSw.ElapsedMilliseconds}ms (propagate={propagateSw.ElapsedMilliseconds}ms, changedObjects={objIds.Length})");
            }
        }

        /// <summary>
        /// Validates drawing-keyed project property changes against their own store
        /// (DrawingChanges). Unlike object-keyed changes these are looked up by drawing guid,
        /// so the object-id based validation above must not be applied to them. Changes of
        /// drawings that no longer exist are removed; for the others the current database
        /// values are taken from the saved PnPDrawings row.
        /// </summary>
        private bool AnalyzeDrawingPropertyChanges()
        {
            bool dataCacheModified = false;
            try
            {
                var drawingChangeIds = _dataCacheChanges.GetChangedDrawingRowIds();

                foreach (int drawingChangeId in drawingChangeIds)
                {
                    ObjectDataChange dataChange = _dataCacheChanges.GetChange(drawingChangeId);
                    if (dataChange == null || dataChange.Drawings == null || dataChange.Drawings.Count == 0)
                        continue;

                    // all properties of the change belong to the same drawing
                    string drawingGuid = dataChange.Drawings[0];

                    // Validate against the drawing-keyed row id, not a bare GUID
                    if (_database.GetDrawingRowId(drawingGuid) <= 0)
                    {
                        // drawing no longer exists in the project part — remove the stale change
                        _dataCacheChanges.RemoveChange(drawingChangeId);
                        _changesMng.RemoveObjectFromDataCache(_prjPartMng.PartType, drawingChangeId);
                        dataCacheModified = true;
                        continue;
                    }

                    // set the current db value of each drawing change from the saved value of the
                    // bound PnPDrawings row
                    CategorizedProperties drawingProps = _prjPartMng.GetDrawingProperties(drawingGuid);
                    if (drawingProps != null)
                    {
                        foreach (string propName in dataChange.GetChangedProperties())
                        {
                            string currDbValue = drawingProps.GetPropertyValue(propName);
                            if (currDbValue != null)
                            {
                                dataChange.SetPropertyCurrentDbValue(propName, currDbValue, AcquisitionMode.Unknown);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }

            return dataCacheModified;
        }

        /// <summary>
        /// Writes the changes through the project part model. Every commit that is not in the
        /// returned list is then removed from the cache and logged as accepted. Commits that are in
        /// the returned list keep their cache entries.
        /// </summary>
        private void CommitChanges(Dictionary<CommitChange, PropertyDataChange> changes)
        {
            if (_prjPartMng == null || _dataCacheChanges == null)
            {
                return;
            }

            var changesList = new List<KeyValuePair<int, PropertyDataChange>>();
            foreach (KeyValuePair<CommitChange, PropertyDataChange> kv in changes)
            {
                CommitChange commit = kv.Key;
                // The implicit conversion turns each commit into a pair of object id and change.
                changesList.Add(commit);
            }

            // change all objects in the database
            List<KeyValuePair<int, PropertyDataChange>> acceptedChanges = _prjPartMng.SetObjectsProperties(changesList);

            var changeLogsData = new List<ChangeLogObject>();
            foreach (KeyValuePair<CommitChange, PropertyDataChange> kv in changes)
            {
                CommitChange commit = kv.Key;
                int objectId = commit.objectId;
                string propName = commit.change.PropertyName;

                // remove the entry
                if (!acceptedChanges.Contains(commit))
                {
                    changeLogsData.AddRange(PrepareLogsForObject(commit.objectId, commit.drawings, commit.change, commit.userName, DataAcceptedRejectedEventArg.OperationType.Accept));

                    _dataCacheChanges.RemoveChange(objectId, propName, "");

                    // since data cache files are append only, we need to remove the property change from data cache
                    _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, objectId, propName, kv.Value.User.User);

                    // Entries for previous users come from the clone taken before the user was
                    // chosen, so every author's entry is removed.
                    foreach (PropertyDataChange prevChange in kv.Value.PrevData)
                    {
                        // since data cache files are append only, we need to remove the property change from data cache
                        _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, objectId, propName, prevChange.User.User);
                    }
                }
            }

            // commit deletions
            _changesMng.CommitDataCacheDeletions();

            _changeLog.Log(changeLogsData);
        }

        /// <summary>
        /// Accepts project-wide drawing (PnPDrawings) property changes and commits them to the
        /// single project database, grouped per drawing. Drawing rows belong to the
        /// project database, not to the project part databases, so they must not go through the
        /// project part <see cref="CommitChanges"/> path.
        /// </summary>
        private void CommitDrawingPropertyChanges(Dictionary<CommitChange, PropertyDataChange> changes)
        {
            if (_prjPartMng == null || _dataCacheChanges == null)
            {
                return;
            }

            // group the accepted changes per drawing
            var changesByDrawing = new Dictionary<int, List<KeyValuePair<CommitChange, PropertyDataChange>>>();
            foreach (KeyValuePair<CommitChange, PropertyDataChange> kv in changes)
            {
                CommitChange commit = kv.Key;
                if (!changesByDrawing.ContainsKey(commit.objectId))
                {
                    changesByDrawing.Add(commit.objectId, new List<KeyValuePair<CommitChange, PropertyDataChange>>());
                }

                changesByDrawing[commit.objectId].Add(kv);
            }

            var changeLogsData = new List<ChangeLogObject>();
            var failedDrawings = new List<string>();
            bool anyCommit = false;
            bool projectRefresh = _prjPartMng.IsCollaborationProject;
            foreach (KeyValuePair<int, List<KeyValuePair<CommitChange, PropertyDataChange>>> drawingGroup in changesByDrawing)
            {
                int drawingRowId = drawingGroup.Key;

                var propNames = new StringCollection();
                var propValues = new StringCollection();
                foreach (KeyValuePair<CommitChange, PropertyDataChange> kv in drawingGroup.Value)
                {
                    propNames.Add(kv.Key.change.PropertyName);
                    // A null value is written as an empty string.
                    propValues.Add(kv.Key.change.PDMNewValue?.ToString() ?? string.Empty);
                }

                // Drawing properties live in the single project database, so
                // all accepted changes of this drawing are applied at once. The drawing file is
                // deliberately not opened by the PDM.
                try
                {
                    if (!_prjPartMng.ApplyDrawingProperties(drawingRowId, propNames, propValues))
                    {
                        failedDrawings.Add(GetDrawingLabel(drawingRowId) + ": the drawing row could not be accepted.");
                        // When a drawing fails, its changes are neither removed nor logged and
                        // stay pending.
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // An accept failure must be a reportable per-drawing outcome, not an
                    // unhandled exception that aborts the whole accept (leaving the pending changes in
                    // place for a retry). Record it and move on to the next drawing.
                    Log.Error(string.Format("Failed to apply drawing properties of drawing row <{0}> — the changes stay pending.", drawingRowId), ex);
                    failedDrawings.Add(GetDrawingLabel(drawingRowId) + ": " + ex.Message);
                    continue;
                }

                anyCommit = true;
                // The drawing file is refreshed only in collaboration projects. A failure there is
                // logged and does not undo the database write.
                if (projectRefresh)
                {
                    try
                    {
                        _prjPartMng.RefreshDrawingAfterPropertyWrite(drawingRowId);
                    }
                    catch (Exception ex)
                    {
                        // the project database record is already written; syncing the drawing
                        // file itself is best effort
                        Log.Error(string.Format("Failed to carry the property change of drawing row <{0}> into the drawing file; the project database is written.", drawingRowId), ex);
                    }
                }

                foreach (KeyValuePair<CommitChange, PropertyDataChange> kv in drawingGroup.Value)
                {
                    CommitChange commit = kv.Key;
                    string propName = commit.change.PropertyName;

                    changeLogsData.AddRange(PrepareLogsForObject(drawingRowId, commit.drawings, commit.change, commit.userName, DataAcceptedRejectedEventArg.OperationType.Accept, true));

                    _dataCacheChanges.RemoveChange(drawingRowId, propName, "");

                    // since data cache files are append only, we need to remove the property change from data cache
                    _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, drawingRowId, propName, kv.Value.User.User);

                    foreach (PropertyDataChange prevChange in kv.Value.PrevData)
                    {
                        _changesMng.RemovePropertyChangeFromDataCache(_prjPartMng.PartType, drawingRowId, propName, prevChange.User.User);
                    }
                }
            }

            // The project is marked as written only when at least one drawing was written.
            if (anyCommit)
            {
                _prjPartMng.MarkProjectWritten();
            }

            _changesMng.CommitDataCacheDeletions();

            _changeLog.Log(changeLogsData);

            if (failedDrawings.Count > 0)
            {
                // All failures are shown together in one dialog, after the successful changes are
                // logged.
                GenericDialog.ShowError(1432, PlantToolResources.Resources.PlantToolsResources.ErrorText, string.Join(Environment.NewLine, failedDrawings));
            }
        }

        /// <summary>
        /// Human readable identification of a drawing row for error messages.
        /// </summary>
        private string GetDrawingLabel(int drawingRowId)
        {
            // Falls back to "#" and the row id when the drawing has no name, for example "#42".
            string drawingName = _prjPartMng.GetDbProperty(drawingRowId, "Dwg Name");
            if (!string.IsNullOrWhiteSpace(drawingName))
            {
                return drawingName;
            }

            return string.Format("#{0}", drawingRowId);
        }

        private void Clear()
        {
            _objectStatusDict.Clear();
        }


        /// <summary>
        /// Updates one data table row according to the actual changes in changes data cache object
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="pelberaRow"></param>
        /// <param name="dataCachedModified"></param>
        private void UpdateDataRow(PelberaDataTable dataTable, PelberaDataRow pelberaRow, out bool dataCachedModified)
        {
            dataCachedModified = false;

            if (pelberaRow.PlantObjectId.IsNotPlaced) //not applicable to objects that are not placed
                return;

            // save the undo values so that changes in them are not considered as data changes
            pelberaRow.RestoreBackupValues();

            // check whether the property has a change
            if (_dataCacheChanges.IsChanged(pelberaRow.RowId))
            {
                ObjectDataChange objChange = _dataCacheChanges.GetChange(pelberaRow.RowId);

                foreach (DataColumn col in dataTable.Columns)
                {
                    if (((PelberaDataColumn)col).IsRelatedColumn)
                    {
                        // we want table to show the converted data but we don't want to ask the user
                        continue;
                    }

                    if (objChange != null)
                    {
                        PropertyDataChange propChange = objChange.GetChange(col.ColumnName);
                        if (propChange != null && propChange.IsValueChanged)
                        {
                            try
                            {
                                var columnState = col.ReadOnly;
                                // Read-only is lifted for the write and then put back as it was.
                                col.ReadOnly = false;
                                
                                //Updating dataTable row will trigger change in datacache since data values will dropped between old and new values.
                                if (propChange.PDMNewValue == null || !string.IsNullOrEmpty(propChange.PDMNewValue.ToString()))
                                    pelberaRow[col] = propChange.PDMNewValue;
                                else
                                {
                                    if (col.DataType == typeof(string))
                                        pelberaRow[col] = propChange.PDMNewValue;
                                    else
                                        pelberaRow[col] = DBNull.Value;
                                }

                                col.ReadOnly = columnState;
                            }
                            catch (ArgumentException)
                            {
                                // A value the column rejects is dropped from the cache, so it
                                // cannot fail again on every refresh.
                                _dataCacheChanges.RemoveChange(objChange.ObjectId, col.ColumnName, "");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole change set from the user changes alone. Every user change is
        /// re-applied in timestamp order, so derived changes (links, calculations, acquisitions)
        /// are recomputed against the current database. Each re-applied change becomes one
        /// ChangesGroup in _groups. Accept and reject later use those groups to pull in related
        /// changes.
        /// </summary>
        private void PropagateDataCacheChanges()
        {
            // Groups describe only the current propagation run, so they are always rebuilt, even
            // when the cache is missing.
            _groups.Clear();

            if (_dataCacheChanges == null)
            {
                return;
            }

            // UserChanges is read before RemoveAllChanges. The replay loop below needs this set to
            // rebuild from.
            SerializableDictionary<int, ObjectDataChange> userChanges = _dataCacheChanges.UserChanges;

            //nothing changed, so we don't have to propagate changes - this fast-skips the
            //no-op open/tab-switch propagation without changing outcomes.
            if (userChanges.Count == 0)
            {
                return;
            }

            // remove all changes, so that we can reapply the user changes again
            _dataCacheChanges.RemoveAllChanges();

            // restore deferred DrawingChanges first — their own propagation is not part of this run
            ReinsertDrawingChanges(userChanges);

            // sort all changes by timestamp - because for conflicts we need to restore properties in right order
            List<KeyValuePair<ObjectDataChange, PropertyDataChange>> sortedChanges = _dataCacheChanges.SortChangesByTimestamp(userChanges);
            foreach (KeyValuePair<ObjectDataChange, PropertyDataChange> pair in sortedChanges)
            {
                ObjectDataChange objChangeData = pair.Key;

                // Drawing changes were already put back by ReinsertDrawingChanges and are not run
                // through object propagation.
                if (objChangeData.IsDrawingChange) continue;

                var pnpId = new PlantObjectId(objChangeData.ObjectId, PlantObjectType.Placed);
                PropertyDataChange userPropChange = pair.Value;
                // An acquisition mode change is replayed first, because Acquire overwrites the
                // value with the acquisition value. A value change by the same user is then
                // applied on top, into the same group.
                if (userPropChange.IsAcquisitionModeChanged)
                {
                    // if a setting for acquisitionMode has changed, the db/drawing value is anyway overwritten with acquisitionvalue
                    // therefore use the acqmode to set the propvalue and no longer check propDataChange.IsValueChanged
                    var modifiedGroup = new ChangesGroup();
                    SetNewAcquisitionModeInternal(pnpId, userPropChange.PropertyName, userPropChange.AcquisitionModeNewValue, modifiedGroup, userPropChange.Timestamp, userPropChange.User);

                    if (userPropChange.IsValueChanged)
                    {
                        // The original user change is passed along, so its old values and previous
                        // users survive the replay.
                        var propData = new ObjectPropertyChangeData(pnpId, userPropChange.PropertyName, userPropChange.PDMNewValue, ChangeSource.User, null, pair.Value);
                        var pdatas = new List<ObjectPropertyChangeData>{propData};
                        SetNewDataInternal(pdatas, PlantObjectId.Null, modifiedGroup, userPropChange.Timestamp, userPropChange.User);
                    }

                    _groups.Add(modifiedGroup);
                }
                else if (userPropChange.IsValueChanged)
                {
                    //should be placed in groups since it will appear in next 
                    var modifiedGroup = new ChangesGroup();
                    var propData = new ObjectPropertyChangeData(pnpId, userPropChange.PropertyName, userPropChange.PDMNewValue, ChangeSource.User, null, pair.Value);
                    var pdatas = new List<ObjectPropertyChangeData>{propData};
                    SetNewDataInternal(pdatas, PlantObjectId.Null, modifiedGroup, userPropChange.Timestamp, userPropChange.User);

                    _groups.Add(modifiedGroup);
                }

                // The replayed change gets back its original old values. Re-adding it recorded the
                // current database value as the old value, which would show the wrong value before
                // the edit.
                PropertyDataChange propDataChange = _dataCacheChanges.GetChange(objChangeData.ObjectId, userPropChange.PropertyName);

                // propDataChange may be NULL, due to automatic conversion of values
                if (propDataChange != null)
                {
                    // Restore properties so that old and new values are changed as desired
                    // set the new old value
                    if (userPropChange.PDMOldValue != null)
                    {
                        // A null old value from the user change is not copied over, so a database
                        // value found during replay is kept.
                        propDataChange.PDMOldValue = userPropChange.PDMOldValue;
                    }

                    propDataChange.AcquisitionModeOldValue = userPropChange.AcquisitionModeOldValue;

                }
                else
                {
                    // clone the property change to be able to restore properties
                    PropertyDataChange copyPropDataChange = userPropChange.Clone();
                    ObjectDataChange changeObjectInDatacache = _dataCacheChanges.GetChange(objChangeData.ObjectId);

                    // if there is also no change record for the object we need to add one.
                    if (changeObjectInDatacache == null)
                    {
                        changeObjectInDatacache = new ObjectDataChange(objChangeData.ObjectId) { Drawings = objChangeData.Drawings };
                        // An ObjectDataChange is created only when none exists. Adding to a key
                        // that is already present would throw.
                        _dataCacheChanges.Changes.Add(objChangeData.ObjectId, changeObjectInDatacache);
                    }

                    changeObjectInDatacache.Changes.Add(copyPropDataChange.PropertyName, copyPropDataChange);

                    //should be placed in groups since it will appear in next time
                    var modifiedGroup = new ChangesGroup();
                    modifiedGroup.Add(pnpId, userPropChange.PropertyName, ChangeSource.User);
                    _groups.Add(modifiedGroup);
                }
            }

            //PLOS-4T3A79L - Tag field update after Changes propagation

            var pnpids = _dataCacheChanges.GetChangedObjectIds();
            // Tags are rebuilt last, after all replayed values are in place, because the tag of an
            // object can depend on other changed properties. A failure on one object is logged and
            // does not stop the others.
            foreach (int item in pnpids)
            {
                try
                {
                    if (_dataCacheChanges.IsChanged(item, "Tag"))
                    {
                        // To update Tag field for changes happened on TagValueExports.
                        _prjPartMng.TagManager.UpdateObjectTag(new PlantObjectId(item, PlantObjectType.Placed), ChangeSource.Tag);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error while updating PO tags after changes propagation", ex);
                }
            }
        }

        /// <summary>
        /// Drawing changes are cloned back in unchanged, and only when their key is free. An object
        /// change already stored under the same row id is not overwritten, and Add never meets a
        /// duplicate key.
        /// </summary>
        private void ReinsertDrawingChanges(SerializableDictionary<int, ObjectDataChange> userChanges)
        {
            // DrawingChanges have their own key namespace (drawing row id), so re-inserting them
            // into the object change store must not collide with a placed object's change.
            foreach (var item in userChanges)
            {
                if (item.Value.IsDrawingChange && !_dataCacheChanges.Changes.ContainsKey(item.Key))
                {
                    _dataCacheChanges.Changes.Add(item.Key, item.Value.Clone());
                }
            }
        }

        /// <summary>
        /// Every proposed value is first collected in _pendingChanges, then written and announced
        /// in one pass only by the outermost call. A nested call comes from a DataChangesEvent
        /// handler that proposes further edits while the outer call runs. It only adds to
        /// _pendingChanges and returns early, so every edit of one propagation ends in the same
        /// batch.
        /// </summary>
        private void SetNewDataInternal(IEnumerable<ObjectPropertyChangeData> newDataInfos, 
            PlantObjectId currentlyTagEditedObject, ChangesGroup changesGroup, DateTime? timestamp, LockingInfo user = null)
        {
            // Captures whether this call is nested. The flag must be read before it is set, or the
            // outermost call would treat itself as nested and never commit.
            bool currentlyInside = _insideChangePropagation;

            // This method is being called in recursive mode sometimes. This must be avoided.
            if (!_insideChangePropagation)
            {
                _insideChangePropagation = true;
            }

            try
            {
                foreach (var newDataInfo in newDataInfos)
                {
                    // Don't treat NULL and Empty string as different
                    // the name must be differ in order to simulate a change
                    if (!ValueComparer.AreValuesEqual(newDataInfo.Value, GetObjectProperty(newDataInfo.ObjectId, newDataInfo.PropertyName)))
                    {
                        // this is stored in _changes with the current value using updatependingchanges
                        if(!_pendingChanges.ContainsKey(newDataInfo.ObjectId))
                        {
                            _pendingChanges.Add(newDataInfo.ObjectId, new Dictionary<string, ObjectPropertyChangeData>());
                        }
                        if (_pendingChanges[newDataInfo.ObjectId].ContainsKey(newDataInfo.PropertyName))
                        {
                            // When the same property is proposed twice in one batch, the last
                            // value wins.
                            _pendingChanges[newDataInfo.ObjectId][newDataInfo.PropertyName] = newDataInfo;
                        }
                        else
                        {
                            _pendingChanges[newDataInfo.ObjectId].Add(newDataInfo.PropertyName, newDataInfo);
                        }

                        // fire property value changed event
                        if (DataChangesEvent != null)
                        {
                            IClassDefinition poClassDef = _database.GetObjectClass(newDataInfo.ObjectId);
                            var editProposalInfo = new PlantObjectEditProposalInfo(newDataInfo.ObjectId, poClassDef, newDataInfo.PropertyName, newDataInfo.Value);
                            DataChangesEvent(this, new PlantObjectChangesEventArgs(editProposalInfo));
                        }
                    }
                }

                // If this method was called internally we just continue, because it already was in change propagation phase
                if (currentlyInside)
                {
                    // A nested call stops here. The outer call's loop below picks up whatever this
                    // call added to _pendingChanges.
                    return;
                }

                var editAcceptedInfos = new List<PlantObjectChangeInfo>();

                // we add the directly related objects and assign the changed values
                foreach (KeyValuePair<PlantObjectId, Dictionary<string, ObjectPropertyChangeData>> kvPair in _pendingChanges)
                {
                    PlantObjectId curObjId = kvPair.Key;
                    foreach (KeyValuePair<string, ObjectPropertyChangeData> keyValuePair in kvPair.Value)
                    {
                        ObjectPropertyChangeData dataInfo = keyValuePair.Value;

                        // Placed objects are recorded in the data cache only, to wait for accept
                        // or reject. Objects that are not placed are written straight into the ACP
                        // database.
                        if (curObjId.IsPlaced)
                        {
                            //the data change needs to be stored in
                            //1. if userdefined, it should be related to each drawing in datacache
                            //in this case, the value is passed as string
                            //2. if it was an already "accepted" related object, than it should :
                            //    a. be related to the source drawing.
                            //    b. the value is passed as object

                            //Store orig current
                            object currentDbValue = _database.GetObjectProperty(curObjId, keyValuePair.Key);

                            StringCollection drawingGuids = _database.GetObjectDrawingGuids(curObjId);
                            LockingInfo userInfo = keyValuePair.Value.User;
                            // A caller-supplied user wins over the user on the change data.
                            // Propagation replays a change under its original author, so a
                            // replayed import is not shown as an edit of the current user.
                            if (user != null) // an import from PDM must not result in "own user changes"
                            {
                                userInfo = user;
                            }
                            // need to use datainfo.ChangeData set in    SetNewDataInternal(modValueAsString);
                            if (dataInfo.ChangeData != null)
                            {
                                // When the ObjectPropertyChangeData carries a full
                                // PropertyDataChange, that record is re-added whole, keeping its
                                // old values, users and previous data. Otherwise a new change is
                                // built from the current database value.
                                _dataCacheChanges.AddChange((int) curObjId.RowId, drawingGuids, dataInfo.ChangeData, true);
                            }
                            else
                            {
                                _dataCacheChanges.AddChange((int) curObjId.RowId, drawingGuids, keyValuePair.Key, currentDbValue, keyValuePair.Value.Value, keyValuePair.Value.ChangeSource, timestamp, userInfo);
                            }

                            // Attach change source objects from ObjectPropertyChangeData
                            // to the newly created PropertyDataChange in the data cache
                            AttachChangeSources((int)curObjId.RowId, keyValuePair.Key, dataInfo);
                        }
                        else
                        {
                            _database.ACPDatabase.SetObjectProperty(curObjId, keyValuePair.Key, keyValuePair.Value.Value);
                        }

                        // fire property value changed event
                        IClassDefinition poClassDef = _database.GetObjectClass(curObjId);
                        var editAcceptedInfo = new PlantObjectEditAcceptedInfo(curObjId, poClassDef, keyValuePair.Key);
                        editAcceptedInfos.Add(editAcceptedInfo);

                        // track the change if in a group
                        if (changesGroup != null)
                        {
                            changesGroup.Add(curObjId, keyValuePair.Key, keyValuePair.Value.ChangeSource);
                        }
                    }
                }

                // Cached statuses are stale once changes are added. Clearing the cache forces the
                // next status query to recompute.
                _objectStatusDict.Clear();

                // clear the calculated pendingchanges list
                _pendingChanges.Clear();

                // The flag is reset before the batch event fires. Handlers that propose more edits
                // then start a fresh top-level batch instead of adding to a dictionary that has
                // just been cleared.
                _insideChangePropagation = false;

                if (editAcceptedInfos.Count > 0 && DataChangesEvent != null)
                {
                    DataChangesEvent(this, new PlantObjectChangesEventArgs(editAcceptedInfos));
                }
            }
            catch (Exception)
            {
                // Only clear the buffer when propagation is not active (at top level)
                // When _insideChangePropagation == true, this is a nested recursive call that 
                // must not clear the entire buffer — it would corrupt the outer propagation loop's 
                // iteration over _pendingChanges.
                if (!currentlyInside)
                {
                    // Only the outermost call owns _pendingChanges. A nested call must leave it
                    // alone, because the outer call may still be iterating over it.
                    _pendingChanges.Clear();
                }

                throw;
            }
            finally
            {
                // The flag is reset only by the call that set it. A nested call leaves it set, so
                // its caller stays in propagation mode.
                if (!currentlyInside)
                {
                    _insideChangePropagation = false;
                }
            }
        }

        /// <summary>
        /// Adds every group that contains the pair, then repeats for the other pairs in those
        /// groups until nothing new turns up. Groups already in the list are skipped, which stops
        /// the recursion on cycles.
        /// </summary>
        private void FindGroups(PlantObjectId plantObjectId, string propName, List<ChangesGroup> groups)
        {
            var retVals = new List<KeyValuePair<PlantObjectId, string>>();

            foreach (ChangesGroup group in _groups)
            {
                if (!groups.Contains(group) && group.Contains(plantObjectId, propName))
                {
                    groups.Add(group);

                    // add all other related changes to result
                    foreach (ChangeInfo change in group.Changes)
                    {
                        if (change.ObjectId == plantObjectId && change.PropertyName == propName)
                            continue;

                        // checking duplicates
                        bool alreadyAdded = false;
                        foreach (KeyValuePair<PlantObjectId, string> kv in retVals)
                        {
                            if (kv.Key == change.ObjectId && kv.Value == change.PropertyName)
                            {
                                alreadyAdded = true;
                                break;
                            }
                        }

                        if (!alreadyAdded)
                            retVals.Add(new KeyValuePair<PlantObjectId, string>(change.ObjectId, change.PropertyName));
                    }
                }
            }

            // now check if related objects are in other groups
            if (retVals.Count > 0)
            {
                foreach (KeyValuePair<PlantObjectId, string> kv in retVals)
                {
                    FindGroups(kv.Key, kv.Value, groups);
                }
            }
        }

        private static bool FindChangeInGroups(List<ChangesGroup> groups, PlantObjectId plantObjectId, string propName)
        {
            foreach (ChangesGroup group in groups)
            {
                if (group.Contains(plantObjectId, propName))
                    return true;
            }

            return false;
        }
        
        #endregion //Private Methods and Properties

        #region NPO specific Methods
        public object[] GetObjectProperties(PlantObjectId objId, System.Collections.Specialized.StringCollection propertyNames)
        {
            return null;
        } 
        #endregion NPO specific Methods

        private class ChangeInfo
        {
            public PlantObjectId ObjectId;
            public string PropertyName;
            public ChangeSource ChangeSource;
        }

        private class ChangesGroup
        {
            public void Add(PlantObjectId objId, string propertyName, ChangeSource changeSource)
            {
                var changeInfo = new ChangeInfo {ObjectId = objId, PropertyName = propertyName, ChangeSource = changeSource};
                m_changes.Add(changeInfo);
            }

            private readonly List<ChangeInfo> m_changes = new List<ChangeInfo>();
            internal IEnumerable<ChangeInfo> Changes {
                get { return m_changes; }
            }

            internal bool Contains(PlantObjectId plantObjectId, string propName)
            {
                foreach (ChangeInfo change in m_changes)
                {
                    if (change.ObjectId == plantObjectId && change.PropertyName == propName)
                        return true;
                }

                return false;
            }

        }

        // Identifies a drawing project property change by the drawing guid (vs
        // ObjectDataChange.IsDrawingChange for object changes), in its own status dictionary slot
        private sealed class DrawingPropertyStatusKey
        {
            private readonly string _drawingGuid;

            public DrawingPropertyStatusKey(string drawingGuid)
            {
                _drawingGuid = drawingGuid ?? string.Empty;
            }

            public override bool Equals(object obj)
            {
                var key = obj as DrawingPropertyStatusKey;
                return key != null && string.Equals(_drawingGuid, key._drawingGuid, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(_drawingGuid);
            }
        }
       

        #region Data Mappings
        internal class CommitChange
        {
            public int objectId;
            public PropertyDataChange change;
            public string userName;
            public StringCollection drawings;

            public static implicit operator KeyValuePair<int, PropertyDataChange>(CommitChange change)
            {
                return new KeyValuePair<int, PropertyDataChange>(change.objectId, change.change);
            }

            /// <summary>
            /// Equality compares object id and change, but the hash is the reference hash. Two
            /// equal commits therefore still occupy separate dictionary keys, while List.Contains
            /// still finds them.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is CommitChange)
                {
                    var other = obj as CommitChange;
                    return objectId == other.objectId && change.Equals(other.change);
                }
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Builds log entries for the change and each previous author. An entry by any user other
        /// than the given one is logged as a reject. Entries are only kept for an accept, or for a
        /// reject by the given user.
        /// </summary>
        private List<ChangeLogObject> PrepareLogsForObject(int objectId, StringCollection drawings, PropertyDataChange change, string user, DataAcceptedRejectedEventArg.OperationType status, bool isDrawingRow = false)
        {
            DataAcceptedRejectedEventArg.OperationType changeStatus = status;
            if (!change.User.User.Equals(user)) changeStatus = DataAcceptedRejectedEventArg.OperationType.Reject;

            var changes = new List<ChangeLogObject>();

            ChangeLogObject dataObj = DataCacheToChangeLog(objectId, change, changeStatus, isDrawingRow);
            if (status == DataAcceptedRejectedEventArg.OperationType.Accept || (change.User.User.Equals(user) && status == DataAcceptedRejectedEventArg.OperationType.Reject))
                changes.AddRange(SetDrawingsForObjectLog(drawings, dataObj));

            foreach (PropertyDataChange prev in change.PrevData)
            {
                changeStatus = status;
                if (!prev.User.User.Equals(user)) changeStatus = DataAcceptedRejectedEventArg.OperationType.Reject;

                dataObj = DataCacheToChangeLog(objectId, prev, changeStatus, isDrawingRow);
                if (status == DataAcceptedRejectedEventArg.OperationType.Accept || (prev.User.User.Equals(user) && status == DataAcceptedRejectedEventArg.OperationType.Reject))
                    changes.AddRange(SetDrawingsForObjectLog(drawings, dataObj));
            }

            return changes;
        }

        private static List<ChangeLogObject> SetDrawingsForObjectLog(StringCollection drawings, ChangeLogObject data)
        {
            // When logging of accepted changes is off, neither accepted nor rejected entries are
            // written.
            if (!Manager.Instance.Settings.LoggingSettings.LogAcceptedChanges && data.Status == $"{DataAcceptedRejectedEventArg.OperationType.Accept}")
                return new List<ChangeLogObject>();
            if (!Manager.Instance.Settings.LoggingSettings.LogAcceptedChanges && data.Status == $"{DataAcceptedRejectedEventArg.OperationType.Reject}")
                return new List<ChangeLogObject>();

            var changes = new List<ChangeLogObject>();
            foreach (string drawingGuid in drawings)
            {
                ChangeLogObject change = data.Clone();
                // Each drawing gets its own copy of the entry. A drawing value that is not a GUID
                // throws here.
                change.Drawing = new Guid(drawingGuid).ToString();
                changes.Add(change);
            }

            return changes;
        }

        private ChangeLogObject DataCacheToChangeLog(int objectId, PropertyDataChange change, DataAcceptedRejectedEventArg.OperationType status, bool isDrawingRow = false)
        {
            var ret = new ChangeLogObject()
            {
                PlantToolsName = "PDM Plugin",
                Function = "PDM Import",
                ObjectType = isDrawingRow ? "DWG" : "PO",
                PnPID = objectId,
                ProjectPart = _partType.ToString()
            };
            if (change.PDMNewValue != null)
                ret.NewValue = change.PDMNewValue.ToString();
            if (change.PDMOldValue != null)
                ret.OldValue = change.PDMOldValue.ToString();
            ret.AcquisitionModeNewValue = change.AcquisitionModeNewValue.ToString();
            ret.AcquisitionModeOldValue = change.AcquisitionModeOldValue.ToString();
            ret.Status = status.ToString();
            ret.ChangeUser = change.User.User;

            ret.User = LockingInfo.Current.User;
            // Timestamps are in UTC, in round-trip "o" format.
            ret.TimeStamp = DateTime.Now.ToUniversalTime().ToString("o");
            ret.PropertyName = change.PropertyName;

            ret.ClassName = isDrawingRow ? "PnPDrawings" : _prjPartMng.Database.GetObjectClassName(objectId);

            string guid = _prjPartMng.GetDbProperty(objectId, "PnPGuid");
            if (!string.IsNullOrEmpty(guid))
            {
                ret.GUID = guid;
            }

            ret.PCName = Environment.MachineName;
            // A missing Tag leaves the field empty and does not fail the log entry.
            try
            {
                ret.Tag = _prjPartMng.GetDbProperty(objectId, "Tag");
            }
            catch (Exception)
            {

            }

            return ret;
        }

        #endregion //Data Mappings
    }
}
