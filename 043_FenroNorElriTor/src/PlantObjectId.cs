using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.ElriTor {
    /// <summary>
    /// Identity of a plant object: a row id, plus an optional row GUID, object type, class name and
    /// task GUID.
    /// </summary>
    public struct PlantObjectId {
        public PlantObjectId(int rowId, PlantObjectType objectType) : this(rowId, null, objectType, null, Guid.Empty) {
        }

        public PlantObjectId(long rowId, PlantObjectType objectType) : this(rowId, null, objectType, null, Guid.Empty) {
        }

        public PlantObjectId(int rowId, PlantObjectType objectType, string className) : this(rowId, null, objectType, className, Guid.Empty) {
        }

        public PlantObjectId(long rowId, PlantObjectType objectType, string className) : this(rowId, null, objectType, className, Guid.Empty) {
        }

        /// <summary>
        /// Constructor, for "In-Cache" cases only
        /// </summary>
        public PlantObjectId(int rowId, PlantObjectType objectType, string className, Guid taskGuid) : this(rowId, null, objectType, className, taskGuid) {
        }

        public PlantObjectId(long rowId, PlantObjectType objectType, string className, Guid taskGuid) : this(rowId, null, objectType, className, taskGuid) {
        }

        public PlantObjectId(int rowId, string guid, PlantObjectType objectType) : this(rowId, guid, objectType, null, Guid.Empty) {
        }

        public PlantObjectId(long rowId, string guid, PlantObjectType objectType) : this(rowId, guid, objectType, null, Guid.Empty) {
        }

        public PlantObjectId(int rowId, string guid, PlantObjectType objectType, string className) : this(rowId, guid, objectType, className, Guid.Empty) {
        }

        public PlantObjectId(long rowId, string guid, PlantObjectType objectType, string className) : this(rowId, guid, objectType, className, Guid.Empty) {
        }

        /// <summary>
        /// Constructor, for "In-Cache" cases only
        /// </summary>
        public PlantObjectId(int rowId, string guid, PlantObjectType objectType, string className, Guid taskGuid) : this((long)rowId, guid, objectType, className, taskGuid) {
        }

        public PlantObjectId(long rowId, string guid, PlantObjectType objectType, string className, Guid taskGuid) {
            // The int constructors all widen their row id to long, so a row id of 5 gives the same
            // identity whichever overload builds it.
            RowId = rowId;
            ObjectType = objectType;
            ClassName = className;
            TaskGuid = taskGuid;
            // The "D" format gives the hyphenated lower-case form, so the cache test below can
            // compare it with RowGuid as text.
            TaskGuidStr = (!taskGuid.Equals(Guid.Empty)) ? taskGuid.ToString("D") : null;
            // An object without its own GUID takes the task GUID as its row GUID, and this is what
            // marks it as in-cache.
            RowGuid = (!string.IsNullOrWhiteSpace(guid)) ? guid : TaskGuidStr;
        }


        public long RowId { get; set; }

        public string RowGuid { get; set; }

        public PlantObjectType ObjectType { get; set; }

        public string ClassName { get; set; }

        /// <summary>
        /// Row id 0 means null no matter what the other fields hold.
        /// </summary>
        public bool IsNull => RowId == 0;

        public bool IsValid => !IsNull;

        public bool IsNotPlaced => IsGraphicalNotPlaced || IsNonGraphicalNotPlaced;

        public bool IsNonGraphicalNotPlaced => ObjectType == PlantObjectType.NonGraphicalNotPlaced;

        public bool IsGraphicalNotPlaced => ObjectType == PlantObjectType.GraphicalNotPlaced;

        /// <summary>
        /// The type None also counts as placed.
        /// </summary>
        public bool IsPlaced => ObjectType == PlantObjectType.Placed || ObjectType == PlantObjectType.None;

        public Guid TaskGuid { get; set; }

        private string TaskGuidStr { get; set; }

        /// <summary>
        /// This is true only when a task GUID exists and the row GUID equals it, which is the case
        /// when no row GUID was given.
        /// </summary>
        public bool IsInXmlDataCache => !Guid.Empty.Equals(TaskGuid) && (!string.IsNullOrWhiteSpace(RowGuid) && RowGuid.Equals(TaskGuidStr));

        /// <summary>
        /// The null id has row 0 and is of the Placed type.
        /// </summary>
        public static PlantObjectId Null { get; } = new PlantObjectId(0, null, PlantObjectType.Placed);

        public override string ToString() {
            if (IsNull) return string.Empty;

            if (IsInXmlDataCache)
                return $"{base.ToString()}, {RowId}, {RowGuid}, {ObjectType}, {ClassName}, <{TaskGuid}>";

            return $"{base.ToString()}, {RowId}, {RowGuid}, {ObjectType}, {ClassName}";
        }

        /// <summary>
        /// copys the current object to a new instance and returns it.
        /// </summary>
        public PlantObjectId Clone() {
            // A copy made through AssignFrom so that private fields such as TaskGuidStr are copied
            // too.
            var dest = new PlantObjectId();
            dest.AssignFrom(this);
            return dest;
        }

        /// <summary>
        /// Assigns all data from source object to the current object.
        /// </summary>
        public void AssignFrom(PlantObjectId src) {
            try
            {
                RowId = src.RowId;
                RowGuid = src.RowGuid.StringCopy();
                ObjectType = src.ObjectType;
                ClassName = src.ClassName.StringCopy();
                TaskGuid = src.TaskGuid;
                TaskGuidStr = src.TaskGuidStr.StringCopy();
            }
            catch (Exception ex)
            {
                // A failure in the copy is logged and not thrown, and the fields assigned before
                // it stay assigned.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// needed for match testing for No-Undo checking (in RefreshRedlining) and for working with GenericEqualityComparer on PlantObjectId
        /// </summary>
        public bool Compare(PlantObjectId second) {
            // Ids of a different object type never match, even when the rows are the same.
            if (ObjectType != second.ObjectType)
                return false;

            // The row GUID wins over the row id when both sides have one, so two ids with
            // different row ids still match if their GUIDs are the same.
            if (string.IsNullOrWhiteSpace(RowGuid) || string.IsNullOrWhiteSpace(second.RowGuid))
            {
                //we have to use RowId if at least of one of them is not valid (e.g. in accmdb)
                if (RowId != second.RowId)
                    return false;
            }
            else if (!string.Equals(RowGuid, second.RowGuid, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // A blank class name on either side matches any class name.
            if (!string.IsNullOrWhiteSpace(ClassName) && !string.IsNullOrWhiteSpace(second.ClassName) && ClassName != second.ClassName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares two boxed PlantObjectId objects by their identifying data.
        /// </summary>
        public static new bool Equals(object first, object second) {
            // Each argument is unboxed as PlantObjectId, so a non-null argument of another type
            // throws InvalidCastException.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((PlantObjectId) first).Compare((PlantObjectId) second);
        }

        /// <summary>
        /// needed for match testing for No-Undo checking (in RefreshRedlining) and for working with GenericEqualityComparer on PlantObjectId
        /// </summary>
        public override bool Equals(object second) {
            if (second == null) return false;

            // Matching follows Compare, which lets a blank GUID or a blank class name match on
            // either side.
            return second is PlantObjectId && Compare((PlantObjectId) second);
        }

        public static bool operator ==(PlantObjectId first, PlantObjectId second) {
            // Structs are never null, so this always reaches Compare.
            return Equals(first, second);
        }

        public static bool operator !=(PlantObjectId first, PlantObjectId second) {
            return !Equals(first, second);
        }

        /// <summary>
        /// The hash mixes in only the object type and RowId, as Compare can ignore the GUID and the
        /// class name when one side has none. Two ids that Compare matches by their GUIDs under
        /// different row ids still hash differently.
        /// </summary>
        public override int GetHashCode() {
            int hash = 17;

            hash = hash * 23 + ObjectType.GetHashCode();
            hash = hash * 23 + RowId.GetHashCode();

            return hash;
        }

        #region Private members
        private static ILog Log => LogHelper.Log();

        #endregion

    }
}
