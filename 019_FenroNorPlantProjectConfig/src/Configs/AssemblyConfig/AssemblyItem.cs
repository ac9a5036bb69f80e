using FenroNor.AcPlant.Project;
using System;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.AssemblyConfig.V1;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig
{
    /// <summary>
    /// Class holding assembly definition data as well as customproperties and mappedpropertires defined for the assembly.
    /// </summary>
    public class AssemblyItem
    {
        /// <summary>
        /// Plant logger
        /// </summary>
        static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// The name of the assembly
        /// </summary>
        private string _name;

        /// <summary>
        /// The display name of the assembly
        /// </summary>
        private string _displayName;

        /// <summary>
        /// The method of selecting the parts that will be included in the assembly
        /// </summary>
        private AssemblySelectionMode _selectionMode;

        /// <summary>
        /// Random assembly guid, generated and stored when saving to database.
        /// </summary>
        private Guid _guid;

        /// <summary>
        /// True if the assignment of assembly settings to plant 3D is ongoing. To prevent getting customproperties and mappedproperties collections being updated too early.
        /// </summary>
        private bool _assignInProgress;

        /// <summary>
        /// The definition of custom properties defined for the assembly.
        /// </summary>
        private AssemblyCustomPropertyCollection _customProperties;

        /// <summary>
        /// The definition of mapped properties for the assembly
        /// </summary>
        private AssemblyMappedPropertyCollection _mappedProperties;

        /// <summary>
        /// In unsaved editmode this holds the saved state of an opened assembly
        /// </summary>
        private AssemblyItem _saveCopy;

        /// <summary>
        /// Class name is fixed because the table exists in plant3d project database. It cannot be changed until the table has been removed from database.
        /// </summary>
        private bool _assemblyNameIsFixed;

        /// <summary>
        /// Avoid checking _assemblyNameIsFixed status all the time.
        /// </summary>
        private bool _assemblyNameIsFixed_Checked;

        /// <summary>
        /// Used to speed up Validation JSON. No need to gather these over and over again with every assembly.
        /// Must be changed and destroyed when Assembly Engineering Items table columns are changed.
        /// </summary>
        private List<string> _engineeringItemsTableColumnNames;

        /// <summary>
        /// Whether this assembly item has errors or not.
        /// Cannot be based on Errors count, because it is possible to have invalid job specific assembly,
        /// for example due to disabling ItemTags column. It will fixed once the job specific assembly is saved to master database
        /// </summary>
        private bool _hasErrors;

        /// <summary>
        /// Create new AssemblyItem
        /// </summary>
        public AssemblyItem()
        {
            // Each new item gets its own Guid, so two freshly created items never compare equal
            // even with the same name and display name.
            Guid = System.Guid.NewGuid();
            _selectionMode = AssemblySelectionMode.PolyWindow;
        }

        /// <summary>
        /// Unique Guid for the assemblyItem
        /// </summary>
        [XmlIgnore]
        public System.Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// The name of the assembly.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The display name of the assembly.
        /// </summary>
        [XmlAttribute]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// The selectionmode for the assembly
        /// </summary>
        [XmlAttribute]
        public AssemblySelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set { _selectionMode = value; }
        }

        /// <summary>
        /// Class name is fixed because the table exists in plant3d project database. It cannot be changed until the table has been removed from database.
        /// </summary>
        [XmlIgnore]
        public bool AssemblyNameIsFixed
        {
            get
            {
                if (_assemblyNameIsFixed && !_assemblyNameIsFixed_Checked)
                {
                    // The fixed flag is only ever cleared here, never set, and the database lookup
                    // runs at most once per instance because the checked flag is set even when no
                    // project or database is available.
                    var currentProjectPnIdPart = ProjectUtils.GetCurrentProjectPnIdPart();
                    if (currentProjectPnIdPart != null)
                    {
                        var pnpDataBase = currentProjectPnIdPart.DataLinksManager.GetPnPDatabase();
                        // A blank Name leaves the flag as it is, since there is no table name to
                        // look up.
                        if (pnpDataBase != null && !string.IsNullOrWhiteSpace(Name) && !pnpDataBase.Tables.Contains(Name))
                        {
                            _assemblyNameIsFixed = false;
                        }
                    }
                    _assemblyNameIsFixed_Checked = true;
                }

                return _assemblyNameIsFixed;
            }
            set
            {
                _assemblyNameIsFixed = value;
            }
        }

        /// <summary>
        /// True if the assignment of assembly settings to plant 3D is ongoing. To prevent getting customproperties and mappedproperties collections being updated too early.
        /// </summary>
        [XmlIgnore]
        public bool AssignInProgress
        {
            // The global loading state counts as assignment in progress, so the property
            // collections are not filled from the project database while settings are still being
            // read.
            get { return AssembliesSettings.IsLoading || _assignInProgress; }
            set { _assignInProgress = value; }
        }

        /// <summary>
        /// Used to speed up Validation JSON. No need to gather these over and over again with every assembly.
        /// Must be changed and destroyed when Assembly Engineering Items table columns are changed.
        /// </summary>
        [XmlIgnore]
        public List<string> EngineeringItemsTableColumnNames
        {
            get
            {
                if (_engineeringItemsTableColumnNames == null)
                {
                    // The list is built once and reused by every custom property that reaches it
                    // through its parent; assigning null forces the next read to rebuild it.
                    var propertyCollection = new AssemblyPropertyCollection("EngineeringItems", true);
                    _engineeringItemsTableColumnNames = propertyCollection.PropertyNames;
                }
                return _engineeringItemsTableColumnNames;
            }
            set { _engineeringItemsTableColumnNames = value; }
        }

        /// <summary>
        /// The definition of custom properties defined for the assembly.
        /// </summary>
        [XmlArray("CustomPropertyCollection"), XmlArrayItem("CustomProperty")]
        public AssemblyCustomPropertyCollection CustomProperties
        {
            get
            {
                if (_customProperties == null)
                {
                    _customProperties = new AssemblyCustomPropertyCollection(this);
                }
                // Each read refreshes the list from the project database once per collection, and
                // only when no assignment or loading is running.
                if (!AssignInProgress) //The assignment process will call UpDateList when assign process is done.
                {
                    _customProperties.UpDateList();
                }
                return _customProperties;
            }
            set
            {
                // The parent link is restored on assignment because XML deserialization creates
                // the collection without one.
                _customProperties = value;
                if (_customProperties != null)
                {
                    _customProperties.Parent = this;
                }
            }
        }

        /// <summary>
        /// The definition of mapped properties for the assembly
        /// </summary>
        [XmlArray("MappedPropertyCollection"), XmlArrayItem("MappedProperty")]
        public AssemblyMappedPropertyCollection MappedProperties
        {
            get
            {
                if (_mappedProperties == null)
                {
                    _mappedProperties = new AssemblyMappedPropertyCollection(this);
                }
                if (!AssignInProgress) //The assignment process will call UpDateList when assign process is done.
                {
                    _mappedProperties.UpDateList();
                }
                return _mappedProperties;
            }
            set
            {
                _mappedProperties = value;
                if (_mappedProperties != null)
                {
                    _mappedProperties.Parent = this;
                }
            }
        }

        /// <summary>
        /// In unsaved editmode this holds the saved state of an opened assembly
        /// </summary>
        public AssemblyItem SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Validate incoming Definition values
        /// </summary>
        /// <param name="errorDescription">out param as error descriptor</param>
        public static bool ValidateDefinitionValue(string columnName, object cellValue, string name, string displayName, AssemblySelectionMode selectionMode, DataTable dataTable, out string errorDescription)
        {
            return ValidateDefinitionValue(columnName, cellValue, name, displayName, selectionMode.ToString(), dataTable, out errorDescription);
        }

        /// <summary>
        /// Validate incoming Definition values
        /// </summary>
        /// <param name="errorDescription">out param as error description</param>
        public static bool ValidateDefinitionValue(string columnName, object cellValue, string name, string displayName, string selectionMode, DataTable dataTable, out string errorDescription)
        {
            errorDescription = null;

            // Columns other than Name and DisplayName, such as SelectionMode, always pass.
            if (columnName.Equals("Name") || columnName.Equals("DisplayName"))
            {
                string cellValueString = string.Empty;
                if (cellValue != null)
                {
                    cellValueString = cellValue.ToString();
                }

                if (columnName.Equals("Name"))
                {
                    // An empty name is allowed only when display name and selection mode are also
                    // empty, which treats the row as blank.
                    if (string.IsNullOrEmpty(cellValueString))
                    {
                        //When all epty then ignore
                        if (!string.IsNullOrEmpty(displayName) || !string.IsNullOrEmpty(selectionMode))
                        {
                            errorDescription = PlantToolsResources.Assemblies_Error_EmptyClassName;
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(cellValueString))
                    {
                        if (!AssembliesSettings.CheckValidCharactersForClassName(cellValueString))
                        {
                            errorDescription = string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, cellValueString);
                            return false;
                        }

                        if (cellValueString.Length > 255)
                        {
                            errorDescription = string.Format(PlantToolsResources.Assemblies_Error_ClassNameTooLong, cellValueString);
                            return false;
                        }

                        // Only the first character is checked for a digit, so "1Pump" fails while
                        // "Pump1" passes.
                        if (char.IsNumber(cellValueString[0]))
                        {
                            errorDescription = string.Format(PlantToolsResources.Assemblies_Error_ClassNameStartsWithNumber, cellValueString);
                            return false;
                        }

                        // Names of one or two characters skip the reserved prefix check, so "Pn"
                        // passes; "PNP", "pnp" and "PnPValve" are all rejected.
                        if (cellValueString.Length > 2)
                        {
                            if (cellValueString.StartsWith("PnP", StringComparison.CurrentCultureIgnoreCase))
                            {
                                errorDescription = string.Format(PlantToolsResources.Assemblies_Error_ClassNameStartsReservedChars, cellValueString);
                                return false;
                            }
                        }

                        if (dataTable != null)
                        {
                            // The table still holds the row being edited, so one match is the row
                            // itself and only a count above one means a duplicate. The comparison
                            // ignores case, so "Pump" and "pump" clash.
                            var nameCount = dataTable.AsEnumerable().Where((c) => { return string.Equals(c.Field<string>("Name"), cellValueString, StringComparison.CurrentCultureIgnoreCase); }).Count();
                            if (nameCount > 1)
                            {
                                errorDescription = string.Format(PlantToolsResources.Assemblies_Error_ClassNameAlreadyDefined, cellValueString);
                                return false;
                            }
                        }

                    }
                }
                else if (columnName.Equals("DisplayName"))
                {
                    if (cellValueString.Length > 255)
                    {
                        errorDescription = string.Format(PlantToolsResources.Assemblies_Error_ClassDisplayNameTooLong, cellValueString);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Whether this assembly item has errors or not.
        /// Cannot be based on Errors count, because it is possible to have invalid job specific assembly,
        /// for example due to disabling ItemTags column. It will fixed once the job specific assembly is saved to master database
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                // An error flag set from outside keeps the item in error even when the fields
                // validate.
                if (_hasErrors || !IsValid())
                {
                    return true; //_hasErrors could be set from outsise class. Not checking the validity. But valid state will serve as a reminder. For example this will indicate invalid job specific assemblies after file read.
                }

                if (CustomProperties != null && CustomProperties.HasErrors)
                {
                    return true;
                }

                if (MappedProperties != null && MappedProperties.HasErrors)
                {
                    return true;
                }

                return false;
            }
            set { _hasErrors = value; }
        }

        /// <summary>
        /// Clean the HasErrors state back to false. Use this method if you know you did something that explains the cleaning of the error state.
        /// </summary>
        public void CleanErrorState()
        {
            _hasErrors = false;
        }

        /// <summary>
        /// Function for checking if this definition has been changed from the state in which the savecopy was made.
        /// </summary>
        public bool HasChanges()
        {
            // The overloaded != compares contents, so this reports a change after any edit of
            // name, display name, selection mode, Guid or either property collection. With no save
            // copy it always reports a change.
            return this != SaveCopy;
        }

        /// <summary>
        /// Makes a clone of this object and assigns is as this objects savecopy for tracking changes.
        /// </summary>
        public void MakeSaveCopy()
        {
            // The copy keeps the same Guid, so it compares equal to this item until something is
            // edited.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Checks if the content of this object is valid. The validity depends on the Error attributes in columns
        /// </summary>
        /// <returns>true if valid</returns>
        public bool IsValid()
        {
            var valid = true;

            var columnNames = new List<string>();
            columnNames.Add("Name");
            columnNames.Add("DisplayName");
            columnNames.Add("SelectionMode");

            foreach (var columnName in columnNames)
            {
                object cellValue = null;
                switch (columnName)
                {
                    case "Name":
                        cellValue = Name;
                        break;
                    case "DisplayName":
                        cellValue = DisplayName;
                        break;
                    case "SelectionMode":
                        cellValue = SelectionMode;
                        break;
                }

                string errorDescription; // to callers (multiple) for error description
                // Validation runs against the shared grid table, so the duplicate name check sees
                // every assembly currently in the grid.
                if (!ValidateDefinitionValue(columnName, cellValue, this.Name, this.DisplayName, this.SelectionMode, SettingsManager.Instance.AssembliesSettings.AssembliesDataGrid_DataTable, out errorDescription))
                    return false;
            }

            return valid;
        }

        #region Standard handling

        /// <summary>
        /// Clone assemblyItem
        /// </summary>
        /// <param name="makeSaveCopy">If true - set this object as the savecopy of the cloned object</param>
        public AssemblyItem Clone(bool makeSaveCopy = false)
        {
            AssemblyItem clone = new AssemblyItem();
            clone.AssignFrom(this, makeSaveCopy);
            // When cloning , also clone properties, key and unique fields
            return clone;
        }

        /// <summary>
        /// Assign all values from source to this
        /// </summary>
        public void AssignFrom(FenroNor.PlantProjectConfig.Configs.AssemblyConfig.V1.AssemblyItem src, bool makeSaveCopy = false)
        {
            Name = src.Name;
            DisplayName = src.DisplayName;
            SelectionMode = src.SelectionMode;
        }

        /// <summary>
        /// Assign all values from source to this
        /// </summary>
        public void AssignFrom(AssemblyItem src, bool makeSaveCopy = false)
        {
            // Both source and target are flagged so that reading the source collections below does
            // not trigger another database refresh while copying.
            AssignInProgress = src.AssignInProgress = true; // sort of in progress (less calculations for assemblies)
            Name = src.Name;
            DisplayName = src.DisplayName;
            SelectionMode = src.SelectionMode;
            Guid = src.Guid;

            if (src.CustomProperties != null)
            {
                // The collections are deep cloned so that edits to this item do not show up in the
                // source or in its save copy.
                _customProperties = src.CustomProperties?.Clone(false);
            }
            if (src.MappedProperties != null)
            {
                _mappedProperties = src.MappedProperties?.Clone(false);
            }
            // Both flags are cleared unconditionally, so a source that was already in an
            // assignment leaves this method no longer flagged.
            AssignInProgress = src.AssignInProgress = false; // back to normal
        }

        /// <summary>
        /// Compare two AssemblyItems
        /// </summary>
        /// <returns>true if objects are teh same</returns>
        public bool Compare(AssemblyItem second)
        {
            if (second == null)
                return false;
            // Reading CustomProperties and MappedProperties here goes through their getters, which
            // can create the collections and refresh them from the database.
            if (this.Name == second.Name &&
                this.DisplayName == second.DisplayName && this.SelectionMode == second.SelectionMode &&
                this.CustomProperties == second.CustomProperties && this.MappedProperties == second.MappedProperties && this.Guid == second.Guid)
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
            // The casts throw when either argument is not an AssemblyItem.
            return ((AssemblyItem)first).Compare((AssemblyItem)second);
        }

        //// Override the Object.Equals(object o) method: 
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is AssemblyItem && Compare((AssemblyItem)second);
        }

        //// Override the == and != operator 
        public static bool operator ==(AssemblyItem first, AssemblyItem second)
        {
            // Equals is the static overload above, so both operators handle null on either side
            // without throwing.
            return Equals(first, second);
        }
        public static bool operator !=(AssemblyItem first, AssemblyItem second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // From 
            // http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
            var hash = 7;

            // CustomProperties and MappedProperties will not be checked for null values because we always set them on getter if they are null.

            hash = hash * 3 ^ (Name != null ? this.Name.GetHashCode() : 0);
            hash = hash * 3 ^ (DisplayName != null ? this.DisplayName.GetHashCode() : 0);
            hash = hash * 3 ^ this.SelectionMode.GetHashCode();
            hash = hash * 3 ^ this.Guid.GetHashCode();
            // Reading the collections through their getters can refresh them from the database, so
            // the hash can change after that refresh.
            hash = hash * 3 ^ this.CustomProperties.GetHashCode();
            hash = hash * 3 ^ this.MappedProperties.GetHashCode();

            return hash;
        }
        #endregion
    }
}
