/*
 * Declares reading and writing of object properties by PlantObjectId and property name, singly or
 * in bulk, plus getting and setting acquisition modes. Every write and both acquisition-mode
 * members have an _Xml twin with the same parameters; the property reads have none.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor
{
   /// <summary>
	/// Interface que encapsula las propiedades y los métodos de acceso a los datos de los Nuevos Objetos de Planta.
	/// </summary>
	public interface IObjectDataAccessor 
	{
        /// <summary>
        /// Settable flag; IPropertyAccessor declares a property with the same name.
        /// </summary>
        bool NullConvert { get; set; }

        object GetObjectProperty(PlantObjectId objId, string propName);
		object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames);
		string GetObjectPropertyAsString(PlantObjectId objId, string propName);
		void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value);
		/// <summary>
		/// Bulk writes accept either two lists, one of names and one of values, or a dictionary
		/// from name to value.
		/// </summary>
		void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values);
		void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange);
		void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value);
		void SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values);
		void SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange);
		AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName);
		AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName);
		/// <summary>
		/// The _Xml setter names its mode parameter newAcquisitionMode, but its types match this
		/// one.
		/// </summary>
		void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName,
			AcquisitionMode acqMode);
		void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName,
			AcquisitionMode newAcquisitionMode);
	}
}
