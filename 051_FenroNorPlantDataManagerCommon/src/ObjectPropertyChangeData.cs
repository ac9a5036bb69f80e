/*
 * Immutable description of one property value written to a plant object, with the kind of source
 * that produced it and the object-property pairs it was derived from.
 */
using System.Collections.Generic;

using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManagerCommon
{
    public class ObjectPropertyChangeData
    {
        /// <summary>
        /// ChangeSource defaults to User; a null source list is replaced by an empty one, so
        /// ChangeSourceObjects is never null. User and ChangeData stay null here.
        /// </summary>
        public ObjectPropertyChangeData(PlantObjectId objId, string propName, object value,
                                        ChangeSource changeSource = ChangeSource.User, List<ObjectPropertyPair> changeSourceObjProps = null)
        {
            ObjectId = objId;
            PropertyName = propName;
            Value = value;
            ChangeSource = changeSource;
            ChangeSourceObjects = changeSourceObjProps;
            if( ChangeSourceObjects == null )
                ChangeSourceObjects = new List<ObjectPropertyPair>();

            ChangeData = null;
        }


        /// <summary>
        /// Also attaches the recorded PropertyDataChange and copies its User, so change must not be
        /// null.
        /// </summary>
        public ObjectPropertyChangeData(PlantObjectId objId, string propName, object value,
                                        ChangeSource changeSource, List<ObjectPropertyPair> changeSourceObjProps, 
                                        PropertyDataChange change ) : 
            this(objId, propName, value, changeSource, changeSourceObjProps)
        {
            User = change.User;
            ChangeData = change;
        }


        public PlantObjectId ObjectId { get; }

        public string PropertyName { get; }

        public object Value { get; }

        public ChangeSource ChangeSource { get; }

        public List<ObjectPropertyPair> ChangeSourceObjects { get; }

        public LockingInfo User { get; }

        public PropertyDataChange ChangeData { get; }
    }
}
