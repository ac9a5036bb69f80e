using System;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using log4net;
using System.Resources;
using System.Data;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig
{
    /// <summary>
    /// This class defines a mapped property.
    /// This class has a string-property -> string-class-property mapping and a reference to the parent AssemblyItem.
    /// It defines the mapping of an assemblie property to a class aproperty of current drawing
    /// </summary>
    public class AssemblyMappedProperty
    {
        #region

        static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion

        /// <summary>
        /// Every new instance gets a fresh Guid. Guid is XmlIgnore, so a deserialized item also
        /// gets a new one rather than keeping its old identity.
        /// </summary>
        public AssemblyMappedProperty()
        {
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Parent is needed by the duplicate and used-property lookups, which read
        /// Parent.MappedProperties.DataTable and throw when Parent is null.
        /// </summary>
        public AssemblyMappedProperty(AssemblyItem parent)
            : this()
        {
            _parent = parent;
        }

        #region Properties

        /// <summary>
        /// Name of the assembly property
        ///</summary>
        private string _name;
        [XmlAttribute()]
        public string Property
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _mapToClass;
        [XmlAttribute()]
        public string MapToClass
        {
            get
            {
                return _mapToClass;
            }
            set
            {
                _mapToClass = value;
            }
        }

        private string _classProperty;
        [XmlAttribute()]
        public string ClassProperty
        {
            get
            {
                return _classProperty;
            }
            set
            {
                _classProperty = value;
            }
        }

        private Guid _guid = Guid.Empty;
        [XmlIgnore]
        public Guid Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        /// <summary>
        /// Parent-Class this mapped property belongs to
        /// </summary>
        private AssemblyItem _parent;
        [XmlIgnore]
        public AssemblyItem Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        private AssemblyMappedProperty _saveCopy;

        public AssemblyMappedProperty SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        private bool _hasErrors;
        [XmlIgnore()]
        public bool HasErrors
        {
            // Reading HasErrors runs the full validation, including the duplicate scan over the
            // parent's table, every time it is read.
            get { return _hasErrors || IsValid() == false; }
            // The setter only latches: assigning false never clears a set flag. Use
            // CleanErrorState to reset it.
            set { _hasErrors = value || _hasErrors; }
        }

        #endregion
        #region Methods

        public void CleanErrorState()
        {
            _hasErrors = false;
        }

        /// <summary>
        /// Verifies that the property, mapToClass and classProperty does not have illegal values and that it does not already exist in the collection
        /// </summary>
        /// <param name="columnName">The name of the DataColumn owning the cell</param>
        /// <param name="cellValue">The new value in the cell</param>
        /// <param name="property">The value of the Property field</param>
        /// <param name="mapToClass">The value of the MapToClass field</param>
        /// <param name="classProperty">The value of the ClassProperty field</param>
        /// <param name="errorDescription">Out. If'not empty, the description of the error</param>
        /// <returns>True, if the operation succeeds, False if it fails</returns>
        public bool ValidatePropertiesValue(string columnName, object cellValue, string property, string mapToClass, string classProperty, out string errorDescription)
        {
            errorDescription = null;

            bool isMapExpression = false;
            bool isClassPropertyExpression = false;
            string newValue = String.Empty;
            if (cellValue != null)
            {
                newValue = cellValue.ToString();
            }
            //If all the properties are empty: return true (this is the situation when a new line is added in the UI)
            if (string.IsNullOrEmpty(property) && string.IsNullOrEmpty(mapToClass) && string.IsNullOrEmpty(classProperty))
            {
                return true;
            }

            // The column names must match the DataTable column names exactly, with case. An
            // unknown name skips every check and returns true.
            if (columnName.Equals("Property"))
            {
                //Check if empty
                if (string.IsNullOrEmpty(newValue))
                {
                    errorDescription = FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_EmptyPropertyName;
                    return false;
                }
                //Check if too long
                if (newValue.Length > 255)
                {
                    errorDescription = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_PropertyNameTooLong, newValue);
                    return false;
                }
            }
            else if (columnName.Equals("MapToClass"))
            {
                isMapExpression = true;
                //Check if empty
                if (string.IsNullOrEmpty(newValue))
                {
                    errorDescription = FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_EmptyMapToClassName;
                    return false;
                }
                //Check if too long
                if (newValue.Length > 255)
                {
                    errorDescription = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_MapToClassNameTooLong, newValue);
                    return false;
                }
            }
            else if (columnName.Equals("ClassProperty"))
            {
                isClassPropertyExpression = true;
                //Check if empty
                if (string.IsNullOrEmpty(newValue))
                {
                    errorDescription = FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_EmptyClassPropertyName;
                    return false;
                }
                //Check if too long
                if (newValue.Length > 255)
                {
                    errorDescription = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_ClassPropertyNameTooLong, newValue);
                    return false;
                }
            }
            //Verify if the (mapToClass,classProperty) value exists
            if (isMapExpression || isClassPropertyExpression)
            {
                //Check if already exists
                if (HasDuplicateProperties(mapToClass, classProperty, out errorDescription))
                {
                    return false;
                }
            }
            //no errors found
            return true;
        }

        /// <summary>
        /// Verifies that no other mappedProperties has the properties mapToClass and classProperty
        /// </summary>
        /// <param name="mapToClass">The value of the MapToClass field to check</param>
        /// <param name="classProperty">The value of the ClassProperty field to check</param>
        /// <param name="errorDescription">Out. If'not empty, the description of the error</param>
        /// <returns>True, if the operation succeeds, False if it fails</returns>
        public bool HasDuplicateProperties(string mapToClass, string classProperty, out string errorDescription)
        {
            errorDescription = null;
            try
            {
                // A pair with a blank half is never a duplicate, so partly filled rows are not
                // flagged.
                if (string.IsNullOrWhiteSpace(mapToClass) || string.IsNullOrWhiteSpace(classProperty))
                {
                    return false;
                }

                var table = this.Parent.MappedProperties.DataTable;
                // Count > 1 because the table is expected to already hold this row's own values.
                // One match is the row itself. Matching ignores case in the current culture, so
                // "Pipe"/"OD" and "pipe"/"od" collide.
                if (null != table && table.AsEnumerable().Where(c =>
                   mapToClass.Equals(c.Field<string>("MapToClass"), StringComparison.CurrentCultureIgnoreCase) &&
                   classProperty.Equals(c.Field<string>("ClassProperty"), StringComparison.CurrentCultureIgnoreCase)).Count() > 1)
                {
                    errorDescription = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Assemblies_Error_DuplicateMapping, mapToClass, classProperty);
                    return true;
                }

            }
            catch (Exception e)
            {
                Log.Error(string.Format("<{0}>, <{1}>: {2}", mapToClass, classProperty, e.Message), e);
            }
            return false;
        }

        /// <summary>
        /// Returns all ClassProperties owned by the AssemblyMappedProperty objects of the Parent's MappedProperties collection with mapToClass equal to the given one.
        /// </summary>
        /// <param name="mapToClass">The MapToClassName to search </param>
        /// <returns>Collection of used ClassProperties</returns>
        public List<string> GetUsedMapToClassProperties(string mapToClass)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrWhiteSpace(mapToClass))
            {
                return result;
            }

            // Unlike HasDuplicateProperties, this has no try/catch, so a null Parent throws here.
            // The result includes this row's own ClassProperty if it is already in the table.
            var table = this.Parent.MappedProperties.DataTable;
            if (null != table)
            {
                result = table.AsEnumerable().Where(c =>
                  mapToClass.Equals(c.Field<string>("MapToClass"), StringComparison.CurrentCultureIgnoreCase)).Select(o => o.Field<string>("ClassProperty")).ToList();
            }
            return result;
        }

        public bool HasChanges()
        {
            // This uses the overloaded !=, which compares values and Guid, not references. With no
            // save copy yet, the operator sees null and returns true.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            // The save copy keeps the same Guid and Parent, so it compares equal until a field is
            // edited.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// The first failing column ends the check. The local isValid is never set to false, so
        /// reaching the end always means true.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = true;
            List<string> columnNames = new List<string>();
            columnNames.Add("Property");
            columnNames.Add("MapToClass");
            columnNames.Add("ClassProperty");

            foreach (string columnName in columnNames)
            {
                object checkValue = null;
                switch (columnName)
                {
                    case "Property":
                        {
                            checkValue = Property;
                        }
                        break;
                    case "MapToClass":
                        {
                            checkValue = MapToClass;
                        }
                        break;
                    case "ClassProperty":
                        {
                            checkValue = ClassProperty;
                        }
                        break;
                }
                string errorDescription;
                if (!ValidatePropertiesValue(columnName, checkValue, Property, MapToClass, ClassProperty, out errorDescription))
                {
                    return false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Create a clone of this Object
        /// </summary>
        /// <returns>The cloned object</returns>
        public AssemblyMappedProperty Clone(bool makeSaveCopy = false)
        {
            AssemblyMappedProperty retVal = new AssemblyMappedProperty(this.Parent);
            retVal.AssignFrom(this, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// Assigns the values of the given object to this object
        /// </summary>
        /// <param name="src">The AssemblyMappedProperty to clone from</param>
        public void AssignFrom(AssemblyMappedProperty src, bool makeSaveCopy = false)
        {
            Property = src.Property;
            MapToClass = src.MapToClass;
            ClassProperty = src.ClassProperty;
            Guid = src.Guid;
        }

        /// <summary>
        /// Compare this AssemblyMappedProperty with the second one
        /// </summary>
        /// <param name="second">The second AssemblyMappedProperty</param>
        /// <returns>True, if the objects are equal</returns>
        public bool Compare(AssemblyMappedProperty second)
        {
            if (second == null)
            {
                return false;
            }
            return (this.Property == second.Property)
                && (this.MapToClass == second.MapToClass)
                && (this.ClassProperty == second.ClassProperty)
                && (this.Guid == second.Guid)
                ;
        }

        #endregion
        #region Overloaded Operators

        /// <summary>
        /// Compare both object, handles null cases, too.
        /// </summary>
        /// <param name="first">First object</param>
        /// <param name="second">Second object</param>
        /// <returns>true if both objects are equal, else false</returns>
        public static bool Equals(object first, object second)
        {
            // Both checks must use reference or object comparison. Using the overloaded == on the
            // typed arguments here would recurse forever.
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

            return ((AssemblyMappedProperty)first).Compare((AssemblyMappedProperty)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            if (second is AssemblyMappedProperty)
            {
                return (this.Compare((AssemblyMappedProperty)second));
            }
            return false;
        }

        public static bool operator ==(AssemblyMappedProperty first, AssemblyMappedProperty second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(AssemblyMappedProperty first, AssemblyMappedProperty second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// This hashes the same fields that Compare checks, so equal objects hash alike. For
        /// example, with every string null it reduces to ((7*3)^0)*3... ^ Guid hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;

            hash = hash * 3 ^ (Property != null ? Property.GetHashCode() : 0);
            hash = hash * 3 ^ (MapToClass != null ? MapToClass.GetHashCode() : 0);
            hash = hash * 3 ^ (ClassProperty != null ? ClassProperty.GetHashCode() : 0);
            hash = hash * 3 ^ (Guid.GetHashCode());

            return hash;
        }

        #endregion
        #region Overridden Methods

        public override string ToString()
        {
            return string.Format("{0}: <{1}>, <{2}>, <{3}>, <{4}>", base.ToString(), Property, MapToClass, ClassProperty, Guid);
        }

        #endregion
    }
}
