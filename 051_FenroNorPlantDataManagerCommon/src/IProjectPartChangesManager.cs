/*
 * Contract for the component that holds property changes for plant objects and drawing properties
 * and reports them through DataChangesEvent. TagManager and ToFromUpdater subscribe to that event
 * and, in response, read values through the inherited GetObjectProperty and write derived values
 * back through SetNewData.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using System;
using System.Collections.Generic;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManagerCommon
{ 
   
    public interface IProjectPartChangesManager : IObjectDataAccessor   
    {
        /// <summary>
        /// The ChangeSource and source object/property list say where the new value came from;
        /// ToFromUpdater passes the related object's Tag here, and callers may pass null for the
        /// list.
        /// </summary>
        void SetNewData(PlantObjectId plantObjId, string propName, object newValue, ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps);
        /// <summary>
        /// TagManager passes the object itself as currentlyTagEditedObject when it writes an
        /// object's own Tag, and PlantObjectId.Null when it writes a related object's Tag.
        /// </summary>
        void SetNewData(PlantObjectId plantObjId, string propName, object newValue, PlantObjectId currentlyTagEditedObject, ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps);
        /// <summary>
        /// Handlers in TagManager and ToFromUpdater call SetNewData while handling a notification.
        /// </summary>
        event EventHandler<PlantObjectChangesEventArgs> DataChangesEvent;
        ChangeStatus GetPropChangeStatus(PlantObjectId objId, string propertyName);
        ChangeStatus GetObjectChangeStatus(PlantObjectId objId);
        Dictionary<PlantObjectId, string> GetPOTagDataCacheChanges();
        Dictionary<PlantObjectId, string> GetNPOTagDataCacheChanges();
        void UpdateTableValues(PelberaDataTable dataTable);
        List<PlantObjectId> GetChangedObjectIds();
        ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid, string propertyName);
        ChangeStatus GetDrawingPropertyChangeStatus(string drawingGuid);
        public bool HasDrawingPropertyChanges(string drawingGuid);
        public bool TryGetDrawingPropertyPendingValue(string drawingGuid, string propertyName, out object pendingValue);
        public string GetDrawingPropertyTooltipText(string drawingGuid, string propertyName);
        void SetDrawingPropertyData(string drawingGuid, string propertyName, object newValue);
        void RevertDrawingPropertyData(string drawingGuid, string propertyName);
        INPOUtils NPOxUtils { get; }
    }
}
