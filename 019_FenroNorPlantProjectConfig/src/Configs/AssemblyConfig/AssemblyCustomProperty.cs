using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig
{
    /// <summary>
    /// Class for an Assembly CustomProperty definition
    /// </summary>
    public class AssemblyCustomProperty
    {
        /// <summary>
        /// Plant logger
        /// </summary>
        static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Guid of this object.
        /// </summary>
        private Guid _guid = Guid.Empty;

        /// <summary>
        /// The customproperty name.
        /// </summary>
        private string _property;

        /// <summary>
        /// The customproperty display name
        /// </summary>
        private string _displayName;

        /// <summary>
        /// The customproperty type
        /// </summary>
        private AssemblyCustomPropertyType _type;

        /// <summary>
        /// The customproperty default value
        /// </summary>
        private string _defaultValue;

        /// <summary>
        /// The collection that holds this property.
        /// </summary>
        private AssemblyCustomPropertyCollection _parent;

        /// <summary>
        /// True if the customproperty has been defined inside Plant 3d
        /// </summary>
        private bool _isDefinedInsidePlant3D;

        /// <summary>
        /// To keep track on changes. A copy of this object is kept here.
        /// </summary>
        private AssemblyCustomProperty _saveCopy;

        /// <summary>
        /// Whether this customproerty has errors or not.
        /// </summary>
        private bool _hasErrors;

        /// <summary>
        /// Create a new customProperty
        /// </summary>
        public AssemblyCustomProperty()
        {
            // The Guid takes part in equality, so a clone only matches its source because
            // AssignFrom copies the Guid as well.
            Guid = System.Guid.NewGuid();
        }

        /// <summary>
        /// Create a new customProperty
        /// </summary>
        public AssemblyCustomProperty(AssemblyCustomPropertyCollection parent)
            : this()
        {
            _parent = parent;
        }

        /// <summary>
        /// The customproperty name.
        /// </summary>
        [XmlAttribute]
        public string Property
        {
            get { return _property; }
            set { _property = value; }
        }

        /// <summary>
        /// The customproperty display name
        /// </summary>
        [XmlAttribute]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// The customproperty type
        /// </summary>
        [XmlAttribute]
        public AssemblyCustomPropertyType Type
        {
            get
            {
                //This is here because the old spelling of Numberic caused the Numberic to be written to the xml.
                //Therefore we need to make sure that Numberic is changed to Numeric when read from XML.
                if (_type == AssemblyCustomPropertyType.Numberic)
                {
                    // Reading the type rewrites the old misspelled value in the field itself, so
                    // items loaded from older XML are saved back with the corrected spelling.
                    _type = AssemblyCustomPropertyType.Numeric;
                }
                return _type;
            }
            set { _type = value; }
        }

        /// <summary>
        /// The customproperty default value
        /// </summary>
        [XmlAttribute]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Unique Guid for the customproperty
        /// </summary>
        [XmlIgnore]
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// The collection that holds this property.
        /// </summary>
        [XmlIgnore]
        public AssemblyCustomPropertyCollection Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// True if the customproperty has been defined inside Plant 3d
        /// </summary>
        [XmlIgnore]
        public bool IsDefinedInsidePlant3D
        {
            get { return _isDefinedInsidePlant3D; }
            set { _isDefinedInsidePlant3D = value; }
        }

        /// <summary>
        /// Used to speed up Validation JSON. No need to gather these over and over again with every assembly.
        /// Must be changed and destroyed when Assembly Engineering Items table columns are changed.
        /// </summary>
        [XmlIgnore]
        public List<string> EngineeringItemsTableColumnNames
        {
            // Throws when Parent is null; the parent is restored by the collection's UpDateList
            // for properties loaded from XML.
            get { return Parent.EngineeringItemsTableColumnNames; }
            set { Parent.EngineeringItemsTableColumnNames = value; }
        }

        /// <summary>
        /// To keep track on changes. A copy of this object is kept here.
        /// </summary>
        public AssemblyCustomProperty SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Whether this customproerty has errors or not.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                if (!_hasErrors)
                {
                    // With no flag set, validity is recomputed on every read, so the result
                    // follows the current grid data.
                    return !IsValid();
                }
                return _hasErrors; //_hasErrors could be set from outsise class. Not checking the validity. But valid state will serve as a reminder. For example this will indicate invalid job specific assemblies after file read.
            }

            set
            {
                // The setter can only raise the flag; assigning false leaves it unchanged, and
                // CleanErrorState is the only way to clear it.
                _hasErrors = value || _hasErrors;
            }
        }

        /// <summary>
        /// Clean the HasErrors state back to false. Use this method if you know you did something that explains the cleaning of the error state.
        /// </summary>
        public void CleanErrorState()
        {
            _hasErrors = false;
        }

        /// <summary>
        /// Validate incoming properties values
        /// </summary>
        /// <param name="errorDescription">out param for error description</param>
        public bool ValidatePropertiesValue(string columnName, object cellValue, string name, string displayName, AssemblyCustomPropertyType type, object defaultValue, DataTable dataTable, out string errorDescription)
        {
            errorDescription = null;

            // A row with neither name nor display name counts as blank and is always valid.
            if (String.IsNullOrEmpty(name) && string.IsNullOrEmpty(displayName))
            {
                return true;
            }

            string cellValueString = string.Empty;
            if (cellValue != null)
            {
                cellValueString = cellValue.ToString();
            }

            if (String.IsNullOrEmpty(name) && string.IsNullOrEmpty(displayName))
            {
                return true;
            }


            if (columnName.Equals("Name"))
            {
                if (String.IsNullOrEmpty(cellValueString))
                {
                    errorDescription = PlantToolsResources.Assemblies_Error_EmptyCustomPropertyName;
                    return false;
                }

                if (cellValueString.Length > 255)
                {
                    errorDescription = string.Format(PlantToolsResources.Assemblies_Error_CustomPropertyNameTooLong, cellValueString);
                    return false;
                }

                if (!AssembliesSettings.CheckValidCharactersForClassName(cellValueString))
                {
                    errorDescription = string.Format(PlantToolsResources.Assemblies_Error_CustomPropertyNameInvalidChars, cellValueString);
                    return false;
                }

                // Only the first character is checked for a digit, so "2Flow" fails while "Flow2"
                // passes.
                if (Char.IsNumber(cellValueString[0]))
                {
                    errorDescription = string.Format(PlantToolsResources.Assemblies_Error_CustomPropertyNameStartsWithNumber, cellValueString);
                    return false;
                }

                //Check duplication for assembly custom properties
                if (dataTable != null)
                {
                    // The grid table includes the row being edited, so one match is the row itself
                    // and more than one is a duplicate.
                    bool isNameDuplicated = dataTable.AsEnumerable().Where((c) => { return string.Equals(c.Field<string>("Name"), cellValueString, StringComparison.CurrentCultureIgnoreCase); }).Count() > 1;
                    // Also check that the name does not exists as engineering item property
                    // This leaves a field for case where properties are only checked against Engineering Items table after user has saved the Settings (upgrade flow...):
                    if (!isNameDuplicated && EngineeringItemsTableColumnNames != null)
                    {
                        // A name that matches an engineering item column is also rejected,
                        // ignoring case.
                        isNameDuplicated = EngineeringItemsTableColumnNames.Contains(cellValueString, StringComparer.CurrentCultureIgnoreCase);
                    }

                    if (isNameDuplicated)
                    {
                        errorDescription = string.Format(PlantToolsResources.Assemblies_Error_CustomPropertyAlreadyDefined, cellValueString);
                        return false;
                    }
                }
            }
            else if (columnName.Equals("DisplayName"))
            {
                if (String.IsNullOrEmpty(cellValueString))
                {
                    errorDescription = PlantToolsResources.Assemblies_Error_EmptyCustomPropertyDisplayName;
                    return false;
                }

                if (cellValueString.Length > 255)
                {
                    errorDescription = string.Format(PlantToolsResources.Assemblies_Error_CustomPropertyDisplayNameTooLong, cellValueString);
                    return false;
                }
            }
            else if (columnName.Equals("Type"))
            {
                if (String.IsNullOrEmpty(cellValueString))
                {
                    errorDescription = PlantToolsResources.Assemblies_Error_EmptyAssemblyCustomPropertyType;
                    return false;
                }

                if (cellValueString.Length > 255)
                {
                    errorDescription = string.Format(PlantToolsResources.Assemblies_Error_AssemblyCustomPropertyTypeNameTooLong, cellValueString);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Function for checking if this propertydefinition has been changed from the state in which the savecopy was made.
        /// </summary>
        public bool HasChanges()
        {
            // Equality covers name, display name, type, default value and Guid only; parent and
            // flags are ignored. With no save copy this always reports a change.
            return this != SaveCopy;
        }

        /// <summary>
        /// Makes a clone of this object and assigns is as this objects savecopy for tracking changes.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Checks if the content of this object is valid.
        /// </summary>
        /// <returns>true if valid</returns>
        public bool IsValid()
        {
            var valid = true;

            var columnNames = new List<string>();
            columnNames.Add("Name");
            columnNames.Add("DisplayName");
            columnNames.Add("Type");
            columnNames.Add("DefaultValue");

            foreach (var columnName in columnNames)
            {
                object cellValue = null;
                switch (columnName)
                {
                    case "Name":
                        cellValue = this.Property;
                        break;
                    case "DisplayName":
                        cellValue = this.DisplayName;
                        break;
                    case "Type":
                        cellValue = this.Type;
                        break;
                    case "DefaultValue":
                        cellValue = this.DefaultValue;
                        break;
                }

                string errorDescription; // to callers (multiple) for error description
                // Throws when Parent is null, since the duplicate check needs the parent
                // collection's table.
                if (!ValidatePropertiesValue(columnName, cellValue, this.Property, this.DisplayName, this.Type, this.DefaultValue, Parent.DataTable, out errorDescription))
                {
                    return false;
                }
            }

            return valid;
        }

        #region Standard handling
        /// <summary>
        /// Clone assemblyCustomProperty
        /// </summary>
        /// <param name="makeSaveCopy">If true - set this object as the savecopy of the cloned object</param>
        public AssemblyCustomProperty Clone(bool makeSaveCopy = false)
        {
            // The clone shares the parent collection but is not added to it.
            AssemblyCustomProperty clone = new AssemblyCustomProperty(Parent);
            clone.AssignFrom(this, makeSaveCopy);
            // When cloning , also clone properties, key and unique fields
            return clone;
        }

        /// <summary>
        /// Assign all values from source to this
        /// </summary>
        public void AssignFrom(AssemblyCustomProperty src, bool makeSaveCopy = false)
        {
            Property = src.Property;
            DisplayName = src.DisplayName;
            Type = src.Type;
            DefaultValue = src.DefaultValue;
            // The Guid is copied so that a clone, including the save copy, compares equal to its
            // source.
            Guid = src.Guid;
        }

        /// <summary>
        /// Compare two AssemblyCustomPropertys
        /// </summary>
        /// <returns>true if objects are teh same</returns>
        public bool Compare(AssemblyCustomProperty second)
        {
            if (second == null)
                return false;
            if (this.Property == second.Property &&
                this.DisplayName == second.DisplayName && this.Type == second.Type &&
                this.DefaultValue == second.DefaultValue && this.Guid == second.Guid)
                return true;
            return false;
        }

        /// <summary>
        /// Compare two rules
        /// </summary>
        /// <returns>true if objects are teh same</returns>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null && second != null)
            {
                return false;
            }
            else if (first != null && second == null)
            {
                return false;
            }

            // The casts throw when either argument is not an AssemblyCustomProperty.
            return ((AssemblyCustomProperty)first).Compare((AssemblyCustomProperty)second);
        }

        //// Override the Object.Equals(object o) method: 
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is AssemblyCustomProperty && Compare((AssemblyCustomProperty)second);
        }

        //// Override the == and != operator 
        public static bool operator ==(AssemblyCustomProperty first, AssemblyCustomProperty second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(AssemblyCustomProperty first, AssemblyCustomProperty second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // From 
            // http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
            var hash = 7;

            hash = hash * 3 ^ (Property != null ? this.Property.GetHashCode() : 0);
            hash = hash * 3 ^ (DisplayName != null ? this.DisplayName.GetHashCode() : 0);
            hash = hash * 3 ^ this.Type.GetHashCode();
            hash = hash * 3 ^ (DefaultValue != null ? this.DefaultValue.GetHashCode() : 0);
            hash = hash * 3 ^ this.Guid.GetHashCode();

            return hash;
        }
        #endregion
    }
}
