using System;
using System.Linq;
using System.Data;
using FenroNor.AcPlant.Project;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig
{
    /// <summary>
    /// Collection for customproperty definitions
    /// </summary>
    public class AssemblyCustomPropertyCollection : List<AssemblyCustomProperty>
    {
        /// <summary>
        /// Plant logger
        /// </summary>
        static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// True if Plant 3D AdditionalCustomPropertyCollection for the given Assembly has been initialized and added to this collection.
        /// </summary>
        private bool _additionalCustomPropertyCollectionIsInitialized;

        /// <summary>
        /// Optional parent for this collection.
        /// </summary>
        private AssemblyItem _parent;

        /// <summary>
        /// Guid of this object.
        /// </summary>
        private Guid _guid = Guid.Empty;

        /// <summary>
        /// To keep track on changes. A copy of this object is kept here.
        /// </summary>
        private AssemblyCustomPropertyCollection _saveCopy;

        /// <summary>
        /// True if the customproperty collection has been added to Plant 3D
        /// </summary>
        private bool _isAddedToPlant3D;

        /// <summary>
        /// The datatable contains the customproperties will be editable in Tabulareditor.
        /// </summary>
        private DataTable _dataTable;

        /// <summary>
        /// Whether this customproperty has errors or not.
        /// </summary>
        private bool _hasErrors;

        /// <summary>
        /// The name of the assembly that the properties are related to. Null if Parent is not set.
        /// </summary>
        public string Name
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.Name;
                }
                return null;
            }
        }

        /// <summary>
        /// Optional parent for this collection.
        /// </summary>
        public AssemblyItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Unique Guid for the customproperty collection
        /// </summary>
        [XmlIgnore]
        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Create a new collection
        /// </summary>
        public AssemblyCustomPropertyCollection()
        {
            Guid = System.Guid.NewGuid();
        }

        /// <summary>
        /// Create a new collection with optional parent.
        /// </summary>
        public AssemblyCustomPropertyCollection(AssemblyItem parent)
            : this()
        {
            _parent = parent;
        }
        /// <summary>
        /// This will add all customproperties within additional customproperty collection defined by Plant 3D that don't already exist in this collection.
        /// </summary>
        public void UpDateList()
        {
            // Columns are merged from the project database only once per collection, and only when
            // the parent assembly has a name.
            if (!String.IsNullOrEmpty(Name) && !_additionalCustomPropertyCollectionIsInitialized)
            {
                var currentProjectPnIdPart = ProjectUtils.GetCurrentProjectPnIdPart();
                if (currentProjectPnIdPart != null)
                {
                    var pnpDataBase = currentProjectPnIdPart.DataLinksManager.GetPnPDatabase();
                    if (pnpDataBase != null && pnpDataBase.Tables.Contains(Name))
                    {

                        var pnpTable = pnpDataBase.Tables[Name];

                        foreach (PnPColumn pnpColumn in pnpTable.Columns)
                        {
                            string columnName = pnpColumn.Name;
                            // If the current customproperty is not in the list yet - add it.
                            AssemblyCustomProperty customProperty = null;
                            // The lookup ignores case, so a database column that differs from an
                            // existing property only in case is not added a second time.
                            customProperty = Get(columnName);

                            if (customProperty == null)
                            {
                                var displayName = pnpTable.GetColumnAttribute(columnName, "DISPLAYNAME");
                                if (displayName == null)
                                    displayName = "";

                                var defaultValue = pnpTable.GetColumnAttribute(columnName, "VALUE");
                                if (defaultValue == null)
                                    defaultValue = "";

                                customProperty = new AssemblyCustomProperty()
                                {
                                    Property = columnName,
                                    DisplayName = displayName,
                                    Type = AssemblyCustomPropertyTypeMethods.GetPropertyType(pnpColumn.ColumnType),
                                    DefaultValue = String.IsNullOrWhiteSpace(defaultValue) ? null : defaultValue
                                };
                                Add(customProperty);
                            }

                            // Mark property as being defined inside Plant 3D
                            customProperty.IsDefinedInsidePlant3D = true; //This property is now IsDefinedInsidePlant3D
                        }
                    }
                }
                // The merge is marked done even when no project or table was found, so it is not
                // tried again for this collection.
                _additionalCustomPropertyCollectionIsInitialized = true;
            }

            // Setting parent for properties that were loaded from XML  (restore Parent)
            foreach (var assemblyCustomProperty in this.Where((o) => { return o.Parent == null; }).ToList())
            {
                assemblyCustomProperty.Parent = this;
            }
        }

        /// <summary>
        /// Returns a list of customproperty names
        /// </summary>
        [XmlIgnore]
        public List<string> Properties
        {
            get
            {
                return this.Select((item) => { return item.Property; }).ToList();
            }
        }

        /// <summary>
        /// Get property by property guid
        /// </summary>
        public AssemblyCustomProperty this[Guid guid]
        {
            get
            {
                return Get(guid);
            }
        }

        /// <summary>
        /// Get property by guid
        /// </summary>
        public AssemblyCustomProperty Get(Guid guid)
        {
            if (guid != Guid.Empty)
            {
                return this.FirstOrDefault((o) => { return o.Guid == guid; });
            }
            return null;
        }

        /// <summary>
        /// Get property by property name
        /// </summary>
        public AssemblyCustomProperty this[string propertyName]
        {
            get
            {
                return Get(propertyName);
            }
        }

        /// <summary>
        /// Get property by property name
        /// </summary>
        public AssemblyCustomProperty Get(string propertyName)
        {
            if (!String.IsNullOrEmpty(propertyName))
            {
                // Throws when an item in the collection has a null Property.
                return this.FirstOrDefault((o) => { return o.Property.Equals(propertyName, System.StringComparison.CurrentCultureIgnoreCase); });
            }
            return null;
        }

        /// <summary>
        /// Returns true if property is defined for this assembly
        /// </summary>
        /// <param name="propertyName">The name of the property to look for</param>
        /// <returns></returns>
        public bool Contains(string propertyName)
        {
            return Get(propertyName) != null;
        }

        /// <summary>
        /// Used to speed up Validation JSON. No need to gather these over and over again with every assembly.
        /// Must be changed and destroyed when Assembly Engineering Items table columns are changed.
        /// </summary>
        [XmlIgnore]
        public List<string> EngineeringItemsTableColumnNames
        {
            // Throws when the collection has no parent assembly.
            get { return Parent.EngineeringItemsTableColumnNames; }
            set { Parent.EngineeringItemsTableColumnNames = value; }
        }

        /// <summary>
        /// Gets or sets the datatable containing the customproperties
        /// </summary>
        [XmlIgnore]
        public DataTable DataTable
        {
            get
            {
                if (_dataTable == null)
                {
                    // The table is built once from the current items and cached; later edits to
                    // the list do not show up until the table is set to null.
                    _dataTable = new DataTable();
                    _dataTable.Columns.Add("Name", typeof(string));
                    _dataTable.Columns.Add("DisplayName", typeof(string));
                    _dataTable.Columns.Add("Type", typeof(string));
                    _dataTable.Columns.Add("DefaultValue", typeof(string));
                    _dataTable.Columns.Add("IsDefinedInsidePlant3D", typeof(bool));
                    _dataTable.Columns.Add("Guid", typeof(System.Guid));

                    if (HasProperties)
                    {
                        foreach (AssemblyCustomProperty customProperty in this)
                        {
                            //Make sure that tags is always tags
                            if (("Tag").Equals(customProperty.Property, StringComparison.InvariantCultureIgnoreCase) && (!("Tag").Equals(customProperty.Property)))
                            {
                                customProperty.Property = "Tag";
                            }

                            string newDefaultValue = customProperty.DefaultValue;
                            if (customProperty.Type == AssemblyCustomPropertyType.Boolean)
                            {
                                var booleanValue = false;
                                if (!String.IsNullOrWhiteSpace(newDefaultValue))
                                {
                                    booleanValue = newDefaultValue.ToBooleanValue();
                                }

                                // Boolean defaults are written back normalized, so a blank default
                                // becomes "False" in the property as well as in the row.
                                customProperty.DefaultValue = newDefaultValue = booleanValue.ToString();
                            }

                            _dataTable.Rows.Add(new object[] { customProperty.Property, customProperty.DisplayName, customProperty.Type.ToString(), newDefaultValue, customProperty.IsDefinedInsidePlant3D, customProperty.Guid });
                        }
                    }
                }
                return _dataTable;
            }
            set
            {
                _dataTable = value;
            }
        }

        /// <summary>
        /// Delete the customproperty from the current collection.
        /// </summary>
        /// <param name="guid">The guid of the customproperty to delete</param>
        public void Delete(Guid guid)
        {
            Delete(Get(guid));
        }

        /// <summary>
        /// Delete the customproperty from the current collection.
        /// </summary>
        /// <param name="property">The name of the customproperty to delete</param>
        public void Delete(string property)
        {
            Delete(Get(property));
        }

        /// <summary>
        /// Delete the customproperty from the current collection.
        /// </summary>
        /// <param name="assemblyCustomProperty">The customproperty to delete</param>
        public void Delete(AssemblyCustomProperty assemblyCustomProperty)
        {
            if (assemblyCustomProperty == null)
                return;

            this.Remove(assemblyCustomProperty);
        }

        /// <summary>
        /// To keep track on changes. A copy of this object is kept here.
        /// </summary>
        public AssemblyCustomPropertyCollection SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Returns whether this collections has any properties
        /// </summary>
        [XmlIgnore]
        public bool HasProperties
        {
            get { return Count > 0; }
        }

        /// <summary>
        /// True if the customproperty collection has been added to Plant 3D
        /// </summary>
        [XmlIgnore]
        public bool IsAddedToPlant3D
        {
            get { return _isAddedToPlant3D; }
            set { _isAddedToPlant3D = value; }
        }

        /// <summary>
        /// Whether this customproperty has errors or not.
        /// Cannot be based on Errors count, because it is possible to have invalid job specific assembly,
        /// for example due to disabling ItemTags column. It will fixed once the job specific assembly is saved to master database
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                if (_hasErrors || !IsValid())
                {
                    return true; //_hasErrors could be set from outsise class. Not checking the validity. But valid state will serve as a reminder. For example this will indicate invalid job specific assemblies after file read.
                }

                foreach (AssemblyCustomProperty p in this)
                {
                    if (p.HasErrors)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                _hasErrors = value;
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
        /// Function for checking if this customproperty collection has been changed from the state in which the savecopy was made.
        /// </summary>
        public bool HasChanges()
        {
            // Only items are compared; the collection Guid is ignored, and with no save copy this
            // always reports a change.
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
        /// <returns></returns>
        public bool IsValid()
        {
            return true; //There are no checks yet that would make sense on  AssemblyCustomProperties collection level.
        }

        #region Standard handling

        /// <summary>
        /// Clone assemblyCustomPropertyCollection
        /// </summary>
        /// <param name="makeSaveCopy">If true - set this object as the savecopy of the cloned object</param>
        public AssemblyCustomPropertyCollection Clone(bool makeSaveCopy = false)
        {
            AssemblyCustomPropertyCollection clone = new AssemblyCustomPropertyCollection(this.Parent);
            clone.AssignFrom(this, makeSaveCopy);
            // When cloning , also clone properties, key and unique fields
            return clone;
        }

        /// <summary>
        /// Assign all values from source to this
        /// </summary>
        public void AssignFrom(AssemblyCustomPropertyCollection src, bool makeSaveCopy = false)
        {
            // The clone shares the parent assembly but gets deep copies of the items.
            Parent = src.Parent;
            Guid = src.Guid;

            foreach (AssemblyCustomProperty item in src)
            {
                // A null source item is added as null.
                Add(item?.Clone());
            }
        }

        /// <summary>
        /// Compare two AssemblyCustomPropertyCollections
        /// </summary>
        /// <returns>true if objects are the same</returns>
        public bool Compare(AssemblyCustomPropertyCollection second)
        {
            if (second == null)
            {
                return false;
            }
            if (this.Count != second.Count)
            {
                return false;
            }

            foreach (AssemblyCustomProperty assemblyCustomProperty in this)
            {
                // Items are matched by name ignoring case and then compared in full, so order does
                // not matter, but duplicate names in this collection can go unnoticed when counts
                // match.
                var scndAssemblyCustomProperty = second[assemblyCustomProperty.Property];
                if (scndAssemblyCustomProperty == null || assemblyCustomProperty != scndAssemblyCustomProperty)
                {
                    return false;
                }
            }

            return true;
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
            // The casts throw when either argument is not an AssemblyCustomPropertyCollection.
            return ((AssemblyCustomPropertyCollection)first).Compare((AssemblyCustomPropertyCollection)second);
        }

        //// Override the Object.Equals(object o) method: 
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is AssemblyCustomPropertyCollection && Compare((AssemblyCustomPropertyCollection)second);
        }

        //// Override the == and != operator 
        public static bool operator ==(AssemblyCustomPropertyCollection first, AssemblyCustomPropertyCollection second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(AssemblyCustomPropertyCollection first, AssemblyCustomPropertyCollection second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // From 
            // http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
            var hash = 7;

            // The hash depends on item order, while Compare ignores order, so two equal
            // collections can hash differently.
            foreach (var item in this)
            {
                hash = hash * 3 ^ (item != null ? item.GetHashCode() : 0);
            }
            return hash;
        }
        #endregion
    }
}
