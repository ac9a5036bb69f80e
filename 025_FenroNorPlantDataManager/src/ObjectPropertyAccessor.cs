/*
 * Reads property values of one plant object through an IObjectDataAccessor. It can preload a set
 * of names in one batched call, so later reads of those names come from a dictionary. Names not
 * preloaded, and every name when the first constructor is used, are read from the accessor each
 * time.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager
{
	class ObjectPropertyAccessor: IPropertyAccessor
	{
		private readonly PlantObjectId _objId;
		private readonly IObjectDataAccessor _objectDataAccessor;
		private Dictionary<string, object> _propertyValueMap;

		public ObjectPropertyAccessor(PlantObjectId objId, IObjectDataAccessor objectDataAccessor)
		{
			_objId = objId;
			_objectDataAccessor = objectDataAccessor;
		}

		public ObjectPropertyAccessor(PlantObjectId objId, StringCollection preloadProperties,
			IObjectDataAccessor objectDataAccessor)
		{
			_objId = objId;
			_objectDataAccessor = objectDataAccessor;

			_propertyValueMap = new Dictionary<string, object>();

			// A list holding only PnPID needs no database read: its value is the object's RowId
			// cast to int.
			if (preloadProperties.Count == 1 && preloadProperties[0] == "PnPID")
			{
				_propertyValueMap.Add(preloadProperties[0], (int)objId.RowId);
				return;
			}

			// The returned array is used in parallel with preloadProperties, so element i is the
			// value of name i. A duplicate name makes Dictionary.Add throw.
			object[] preloadedObjProperties = _objectDataAccessor.GetObjectProperties(objId, preloadProperties);

			for (int i = 0; i < preloadProperties.Count; i++)
			{
				_propertyValueMap.Add(preloadProperties[i], preloadedObjProperties[i]);
			}
		}

		/// <summary>
		/// Applies to preloaded and freshly read values alike.
		/// </summary>
		public bool NullConvert { get; set; }

		/// <summary>
		/// The value of the property: the preloaded one when there is one, else read from the data
		/// accessor. With <see cref="NullConvert"/>, a database null is returned as null.
		/// </summary>
		public object this[string propertyName]
		{
			get
			{
				object value;
				if (_propertyValueMap == null || !_propertyValueMap.TryGetValue(propertyName, out value))
				{
					value = _objectDataAccessor.GetObjectProperty(_objId, propertyName);
				}
				return NullConvert && value is System.DBNull ? null : value;
			}
		}
	}
}
