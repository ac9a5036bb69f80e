using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor.ACP
{
    /// <summary>
    /// Store and execute CRUD operation that happen inside PT UI
    /// </summary>
    public interface INPOUtils : IDisposable
    {
        /// <summary>
        /// Load P&ID/Piping xml file into NPO storage
        /// </summary>
        /// <param name="drawingId">Drawing Id</param>
        /// <param name="projectPart">P&ID/Piping Part</param>
        /// <returns>True if xml is successfully loaded into NPO storage</returns>
        bool LoadNPODrawing(string drawingId, ProjectPart projectPart);

        /// <summary>
        /// Returns a string, which callers may need for the name actually stored for the drawing.
        /// </summary>
        string SetDrawingName(string drawingId, ProjectPart projectPart, string name, string drawingNumber);

        /// <summary>
        /// Adds a pending creation of a class instance. The returned task id is the handle for
        /// setting its properties before the object has a database row.
        /// </summary>
        Guid AddTask(string className, string drawingId, ProjectPart projectPart);

        Guid RemoveTask(PlantObjectId plantObjId, string drawingId, ProjectPart projectPart);

        /// <summary>
        /// The previous value is kept with the change so it can be compared against or restored
        /// later.
        /// </summary>
        Guid ChangeTask(PlantObjectId plantObjId, string drawingId, ProjectPart projectPart, string propertyName, object newValue, object previousValue);

        /// <summary>
        /// Overload that carries the property type explicitly, for values whose type cannot be
        /// taken from the value itself, such as null.
        /// </summary>
        Guid ChangeTask(PlantObjectId plantObjId, string drawingId, ProjectPart projectPart, string propertyName, object newValue, Type propertyType, object previousValue);

        /// <summary>
        /// isRelate chooses between a relate and an unrelate task for the same pair of objects.
        /// </summary>
        Guid RelateTask(string relationshipType, PlantObjectId ownedPlantObjId, PlantObjectId ownerPlantObjId, bool isRelate, string ownedDrawingId, ProjectPart projectPart);

        void SetObjectProperty(PlantObjectId plantObjId, string propertyName, object propertyValue, object previousValue = null, string drawingId = null, ProjectPart projectPart = ProjectPart.Unknown);

        void SetObjectProperty(PlantObjectId plantObjId, string propertyName, object propertyValue, Type propertyType, object previousValue = null, string drawingId = null, ProjectPart projectPart = ProjectPart.Unknown);

        /// <summary>
        /// Task id overloads address objects that exist only as pending additions and have no
        /// PlantObjectId yet.
        /// </summary>
        void SetObjectProperty(Guid taskId, string propertyName, object propertyValue, object previousValue = null);

        void SetObjectProperty(Guid taskId, string propertyName, object propertyValue, Type propertyType, object previousValue = null);

        /// <summary>
        /// propertyHasChanges tells a pending value apart from one that comes unchanged from the
        /// stored data.
        /// </summary>
        object GetObjectProperty(PlantObjectId plantObjId, string propName, out bool propertyHasChanges);

        object GetObjectProperty(Guid taskId, string propName, out bool propertyHasChanges);

        /// <summary>
        /// Add or Change acquistion mode
        /// </summary>
        Guid ChangeAcquisitionMode(PlantObjectId plantObjId, string drawingId, ProjectPart projectPart, string propertyName, AcquisitionMode newValue, AcquisitionMode previousValue);

        /// <summary>
        /// Returns the pending mode and gives back the mode it replaced through the out parameter.
        /// </summary>
        AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName, out AcquisitionMode previousAcquisitionMode);
        AcquisitionMode GetAcquisitionMode(Guid taskId, string propName, out AcquisitionMode previousAcquisitionMode);
        void RemoveAcquisitionMode(PlantObjectId plantObjId, string propertyName);
        void RemoveAcquisitionMode(Guid taskId, string propName);
        string GetObjectGuid(PlantObjectId plantObjId);

        /// <summary>
        /// Separate long and int overloads keep calls with either row id type from being ambiguous.
        /// </summary>
        string GetObjectGuid(long rowId);

        string GetObjectGuid(int rowId);

        long GetObjectId(PlantObjectId plantObjId);

        long GetObjectId(string rowGuid);

        bool IsObjectValid(PlantObjectId plantObjId);

        bool IsObjectValid(string rowGuid);

        /// <summary>
        /// dwgGuid returns the drawing that owns the row. objTypeString, when given, narrows which
        /// object type is built.
        /// </summary>
        PlantObjectId GetPlantObjectId(long rowId, out string dwgGuid, string objTypeString = null);

        PlantObjectId GetPlantObjectId(int rowId, out string dwgGuid, string objTypeString = null);

        PlantObjectId GetPlantObjectId(string rowGuid, out string dwgGuid, string objTypeString = null);

        void RemoveChangeObjectProperty(PlantObjectId plantObjId, string propertyName);

        void RemoveChangeObjectProperty(Guid taskId, string propName);

        /// <summary>
        /// The default is returned when no type has been recorded for the object.
        /// </summary>
        PlantObjectType GetPlantObjectType(PlantObjectId plantObjId, PlantObjectType defaultPlantObjectType = PlantObjectType.None);

        /// <summary>
        /// Keeps the database type apart from the new type so the two can be compared when saving.
        /// </summary>
        void SetPlantObjectType(PlantObjectId plantObjId, PlantObjectType plantObjectType, string drawingId, ProjectPart projectPart, PlantObjectType databasePlantObjectType = PlantObjectType.None);

        bool HasXmlProperty(PlantObjectId plantObjId, string propName);

        bool HasXmlProperty(Guid taskId, string propName);

        /// <summary>
        /// Read tag values from the database (from the NPO cache objects).
        /// The same tag value is not guaranteed for each drawing.
        /// </summary>
        Dictionary<PlantObjectId, string> GetTagValues(IACPDatabase acpDatabase);


        /// <summary>
        /// Get the plant object tags. The same tag value is not guaranteed for each drawing.
        /// </summary>
        /// <param name="primaryClassName">Primary class of the tag</param>
        Dictionary<PlantObjectId, string> GetTagValues(IACPDatabase acpDatabase, string primaryClassName);

        /// <summary>
        /// Get the tag definitions for this project.
        /// </summary>
        Dictionary<Guid, ObjectTagInfo> GetTagDefinitions(IACPDatabase acpDatabase);

        /// <summary>
        /// Get the tag definitions for this primary class.
        /// </summary>
        /// <param name="primaryClassName">Primary class of the tag</param>
        Dictionary<Guid, ObjectTagInfo> GetTagDefinitions(IACPDatabase acpDatabase, string primaryClassName);

        bool HasObjectsOfType(IACPDatabase acpDatabase, string className);

        void Relate(string relationshipType, PlantObjectId ownedPlantObjectId, PlantObjectId ownerPlantObjectId, string ownedDrawingId, ProjectPart projectPart);

        void Unrelate(string relationshipType, PlantObjectId ownedPlantObjectId, PlantObjectId ownerPlantObjectId, string ownedDrawingId, ProjectPart projectPart);

        /// <summary>
        /// The DataViewObjectType parameter is a flags value, so one call can ask for placed and
        /// not placed objects together.
        /// </summary>
        List<NPOTransferClass> GetRelatedTaskObjectIds(NPOTaskAction action, IACPDatabase acpDatabase, string primaryClassName, StringCollection dwgGuids, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectType);
        List<NPOTransferClass> GetRelatedTaskObjectIds(NPOTaskAction action);

        List<Guid> GetAddOrChangeTask(PlantObjectId plantObjId);

        List<Guid> GetAddOrChangeTask(string rowGuid);

        bool HasAddOrChangeTask(PlantObjectId plantObjId);

        bool HasAddOrChangeTask(string rowGuid);

        List<Guid> GetChangeTask(PlantObjectId plantObjId);

        List<Guid> GetChangeTask(string rowGuid);

        bool HasChangeTask(PlantObjectId plantObjId);

        bool HasChangeTask(string rowGuid);

        bool HasRemoveTask(PlantObjectId plantObjId);

        bool HasRemoveTask(string rowGuid);

        Dictionary<PlantObjectId, string> GetRelationships(string referenceId, RelationshipGetRole objIdRole);

        bool HasRelationshipsRemoveTask(PlantObjectId mainObjId, PlantObjectId relatedObjId);

        bool HasRelationshipsRemoveTask(string mainRowGuid, string relatedRowGuid);

        int GetDummyRowId(Guid taskId);

        string GetDrawingGuid(Guid taskId);

        List<string> GetNpoDrawingIds();

        ProjectPart GetDrawingProjectPart(string drawingId);

        ProjectPart GetDrawingProjectPart(Guid taskId);

        string GetDrawingNumber(string drawingId);

        string GetDrawingNumber(Guid taskId);

        /// <summary>
        /// fullPath false gives the name without its folder.
        /// </summary>
        string GetDrawingName(string drawingId, bool fullPath = true);

        string GetDrawingName(Guid taskId, bool fullPath = true);

        string GetDrawingNpoXmlFileName(string drawingId);

        /// <summary>
        /// A null drawingId covers every loaded drawing.
        /// </summary>
        List<Guid> GetTaskIds(string drawingId = null);

        /// <summary>
        /// A null drawingId checks all drawings.
        /// </summary>
        bool HasChanges(string drawingId = null);

        /// <summary>
        /// Returns true if Task collection is not empty
        /// </summary>
        bool HasTasks();

        /// <summary>
        /// Call after a save so that saved tasks are no longer reported as pending changes.
        /// </summary>
        void RefreshStorageAfterLastSave();
        /// <summary>
        /// fromRemoveAll marks a refresh that comes from clearing everything, not from a save.
        /// </summary>
        void RefreshStorageAfterLastSave(string drawingId, bool fromRemoveAll = false);

        /// <summary>
        /// Updates references from the previous id to the new one. The dictionary is passed by ref
        /// so the implementation can add entries or replace it.
        /// </summary>
        void UpdatedOwnedIds(PlantObjectId previousPlantObjectId, PlantObjectId newPlantObjectId, ref Dictionary<string, PlantObjectId> changedPlantObjectIds);

        /// <summary>
        /// Delete file from sourceDrawingId folder
        /// </summary>
        /// <param name="drawingIdOrFilePath">SourceDrawingId or full path of the file</param>
        void DeleteFile(string drawingIdOrFilePath);

        /// <summary>
        /// Save all together as opposed to just current commands
        /// </summary>
        /// <param name="emptyNpoXmls">NPO XML files that have no operations</param>
        /// <param name="forceSave">Save even if no changes.</param>
        /// <returns>The list of NPO XML files that were changed / created.</returns>
        List<string> SaveAll(ref List<string> emptyNpoXmls, bool forceSave = false);

        /// <summary>
        /// Save xml data to disk
        /// </summary>
        /// <param name="drawingId">Drawing Id</param>
        /// <param name="projectPart">P&ID/Piping Part</param>
        /// <param name="forceSave">Save even if no changes.</param>
        void Save(string drawingId, ProjectPart projectPart, bool forceSave = false);

        /// <summary>
        /// Overload that also stores the drawing name and number with the saved data.
        /// </summary>
        void Save(string drawingId, ProjectPart projectPart, string drawingName, string drawingNumber, bool forceSave = false);

        /// <summary>
        /// Releases storage state. It is separate from Dispose so it can be called without ending
        /// the object's life.
        /// </summary>
        void CleanUp();
    }

    /// <summary>
    /// Kinds of pending task. Relationship covers both relate and unrelate, which
    /// NPOTaskActionRelationMode tells apart.
    /// </summary>
    public enum NPOTaskAction
    {
        Remove,
        Add,
        Change,
        Relationship
    }

    public enum NPOTaskActionRelationMode
    {
        None,
        Add,
        Remove
    }

    /// <summary>
    /// Which side of a relationship the given reference must be on for it to be returned. Any
    /// matches either side.
    /// </summary>
    public enum RelationshipGetRole
    {
        Any,
        Owner,
        Child
    }
}

namespace FenroNor.ElriTor.ExternalData
{
    public enum DataSourceType
    {
        Udl,
        SQLite,
        Excel,
        /// <summary>The P&amp;ID / Plant 3D project itself as the data source.</summary>
        P3dPnid
    }

    public interface IDataFilter
    {
        /// <summary>
        /// Find the rows from the data table that satisfy the provided filter
        /// </summary>
        System.Data.DataRow[] SelectRows(System.Data.DataTable dataTable, IPropertyAccessor parameterValueProvider, bool includeEmptyValuesInFilter = true);
        /// <summary>
        /// When true, every linked value may be needed before the filter can be applied.
        /// </summary>
        bool RequiresAllLinkedValues { get; }
    }

    public interface IParameterValueProvider
    {
        /// <summary>
        /// Returns the parameter with the name provided
        /// </summary>
        object GetParameterValue(string parameterName);
    }
}
