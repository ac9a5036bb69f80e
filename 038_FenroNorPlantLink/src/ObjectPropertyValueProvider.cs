/*
 * Serves read-only property lookups for plant objects by reading single columns from a PnPDatabase
 * row, with an optional override for one property of one row. GetObjectProperty first rejects
 * invalid or unplaced ids. When both the row id and the property name match the override, it
 * returns the supplied value. Otherwise it fetches the row restricted to that one column and, if
 * asked, turns a null into a property value through DatabaseUtils. GetObjectPropertyAsString
 * builds on GetObjectProperty, while the write and acquisition-mode members of the interface throw
 * NotImplementedException.
 */
using System;
using System.Collections.Specialized;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantLink
{
    internal class ObjectPropertyValueProvider : IObjectDataAccessor
    {
        /// <summary>
        /// Database queried for every property the override does not cover; both constructors set
        /// it and nothing replaces it afterwards.
        /// </summary>
        readonly Autodesk.ProcessPower.DataObjects.PnPDatabase _pnpDb = null;
        /// <summary>
        /// Row id of the overridden object; GetObjectProperty compares it against objId.RowId.
        /// </summary>
        readonly int _rowId = 0;

        /* of the one property that was checked we use the value */
        readonly string _propertyName = null;
        readonly object _value = null;

        public ObjectPropertyValueProvider(Autodesk.ProcessPower.DataObjects.PnPDatabase db, int rowId, string propertyName, object value)
        {
            _pnpDb = db;
            _rowId = rowId;
            _propertyName = propertyName;
            _value = value;
        }

        /// <summary>
        /// Without an override the name and value stay null, so a lookup on this row only
        /// short-circuits when propName is itself null, and then it returns null.
        /// </summary>
        public ObjectPropertyValueProvider(Autodesk.ProcessPower.DataObjects.PnPDatabase db, int rowId)
        {
            _pnpDb = db;
            _rowId = rowId;
        }

        /// <summary>
        /// Defaults to false. When set, null column values read from the database pass through
        /// DatabaseUtils.ConvertNullToObjectPropertyValue, while the override value is returned as
        /// given either way.
        /// </summary>
        public bool NullConvert { get; set; }

        #region Implementation of IObjectDataAccessor

        public object GetObjectProperty(PlantObjectId objId, string propName)
        {
            // This check runs before the override, so even a matching row id yields null for an
            // invalid or unplaced id.
            if (!objId.IsValid || !objId.IsPlaced)
            {
                return null;
            }

            if (_rowId == objId.RowId)
            {
                if (_propertyName == propName)
                {
                    return _value;
                }
            }

            try
            {
                // Only the requested column is fetched, with one GetRow call per lookup.
                var c = new StringCollection() {propName};
                var row = _pnpDb.GetRow((int) objId.RowId, c);
                if (row != null)
                {
                    var resultObj = row[propName];

                    if (NullConvert)
                    {
                        bool propertyChanged;
                        // The changed flag is discarded and only the converted value is returned.
                        resultObj = DatabaseUtils.ConvertNullToObjectPropertyValue(resultObj, row, propName, out propertyChanged);
                    }

                    return resultObj;
                }
            }
            catch (Exception)
            {
            }

            // Reached when GetRow returns null or when any step above throws; both cases give the
            // same null as an empty column.
            return null;
        }

        public string GetObjectPropertyAsString(PlantObjectId objId, string propName)
        {
            var val = GetObjectProperty(objId, propName);
            // A null property value stays null rather than becoming an empty string.
            return val == null ? null : val.ToString();
        }

        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName)
        {
            throw new NotImplementedException();
        }

        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName)
        {
            throw new NotImplementedException();
        }

        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acquisitionMode)
        {
            throw new NotImplementedException();
        }

        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode)
        {
            throw new NotImplementedException();
        }

        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value)
        {
            throw new NotImplementedException();
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, System.Collections.Generic.List<string> propNames, System.Collections.Generic.List<object> values)
        {
            throw new NotImplementedException();
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, System.Collections.Generic.Dictionary<string, object> propertiesToChange)
        {
            throw new NotImplementedException();
        }

        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value)
        {
            throw new NotImplementedException();
        }

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, System.Collections.Generic.List<string> propNames, System.Collections.Generic.List<object> values)
        {
            throw new NotImplementedException();
        }

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, System.Collections.Generic.Dictionary<string, object> propertiesToChange)
        {
            throw new NotImplementedException();
        }
        #endregion


        public object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames)
        {
            throw new NotImplementedException();
        }
    }
}
