/*
 * In-memory property sources for the evaluator tests. RowAccessor answers a single row from a
 * dictionary. ObjectData keeps rows by id and hands out ObjectPropertyAccessor instances that read
 * back through GetObjectProperty. Every batch read, write and acquisition mode member throws
 * NotSupportedException, so any test that reaches one fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

namespace FenroNor.Tests.Part002
{
    /// <summary>One row of property values, as the expression and filter evaluators read it.</summary>
    internal sealed class RowAccessor : IPropertyAccessor
    {
        private readonly Dictionary<string, object> _values;
        /// <summary>
        /// Keeps the caller's dictionary itself, so later changes to it show through.
        /// </summary>
        public RowAccessor(Dictionary<string, object> values) { _values = values; }
        public bool NullConvert { get; set; }
        /// <summary>
        /// A missing key gives null, the same as a property that is present with no value.
        /// </summary>
        public object this[string propertyName] => _values.TryGetValue(propertyName, out var v) ? v : null;
    }

    /// <summary>Object data of several plant objects by id; only reading is used by the filters.</summary>
    internal sealed class ObjectData : IObjectDataAccessor
    {
        private readonly Dictionary<long, Dictionary<string, object>> _rows = new Dictionary<long, Dictionary<string, object>>();
        public bool NullConvert { get; set; }

        /// <summary>
        /// Adding the same id again replaces its row. The accessor refers to a placed Pipe object
        /// with that id, and its reads come back through GetObjectProperty.
        /// </summary>
        public ObjectPropertyAccessor Add(int rowId, Dictionary<string, object> values)
        {
            _rows[rowId] = values;
            return new ObjectPropertyAccessor(this, new PlantObjectId(rowId, PlantObjectType.Placed, "Pipe"));
        }

        /// <summary>
        /// An id that was never added throws KeyNotFoundException from the dictionary; a missing
        /// property on a known row gives null.
        /// </summary>
        public object GetObjectProperty(PlantObjectId objId, string propName) => _rows[objId.RowId].TryGetValue(propName, out var v) ? v : null;
        public object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames) => throw new NotSupportedException();
        /// <summary>
        /// A null value becomes an empty string through Convert.ToString.
        /// </summary>
        public string GetObjectPropertyAsString(PlantObjectId objId, string propName) => Convert.ToString(GetObjectProperty(objId, propName));
        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value) => throw new NotSupportedException();
        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values) => throw new NotSupportedException();
        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) => throw new NotSupportedException();
        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value) => throw new NotSupportedException();
        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values) => throw new NotSupportedException();
        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) => throw new NotSupportedException();
        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName) => throw new NotSupportedException();
        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName) => throw new NotSupportedException();
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acqMode) => throw new NotSupportedException();
        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode) => throw new NotSupportedException();
    }
}
