using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig
{
    /// <summary>
    /// A list of mappings that belong to one AssemblyItem. DataTable is a lazily built snapshot
    /// that is used for editing and for the duplicate checks.
    /// </summary>
    public class AssemblyMappedPropertyCollection : List<AssemblyMappedProperty>
    {
        #region Used Objects

        static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion

        public string Name
        {
            get
            {
                if (Parent == null)
                {
                    return null;
                }
                return Parent.Name;
            }
        }

        /// <summary>
        /// Parent-Class this collection belongs to
        /// </summary>
        private AssemblyItem _parent;

        public AssemblyItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public AssemblyMappedPropertyCollection()
        {
            Guid = Guid.NewGuid();
        }

        public AssemblyMappedPropertyCollection(AssemblyItem parent)
            : this()
        {
            _parent = parent;
        }

        /// <summary>
        /// Update the List of MappedProperties. Use if list was deserialized
        /// </summary>
        public void UpDateList()
        {
            var ClassItems = this.Where(o => o.Parent == null).ToList();
            foreach (var item in ClassItems)
            {
                item.Parent = this.Parent;
            }
        }

        #region Parent Collection (AssemblyItemCollection) Members

        [XmlIgnore]
        public Guid Guid { get; set; } = Guid.Empty;

        public AssemblyMappedProperty this[Guid guid]
        {
            get
            {
                return Get(guid);
            }
        }

        public AssemblyMappedProperty Get(Guid guid)
        {
            // Guid.Empty is never matched, even if an item holds it.
            if (guid != Guid.Empty)
            {
                return this.FirstOrDefault(o => o.Guid == guid);
            }
            return null;
        }

        /// <summary>
        /// Search for a mapped property with the given property, class and class property
        /// </summary>
        /// <param name="propertyName">Name of the assembly property</param>
        /// <param name="mapToClass">Name of the mapped class</param>
        /// <param name="classProperty">Name of the mapped class property</param>
        /// <returns>The mapped property with the same values or null if not found</returns>
        public AssemblyMappedProperty this[string propertyName, string mapToClass, string classProperty]
        {
            get
            {
                return Get(propertyName, mapToClass, classProperty);
            }
        }

        /// <summary>
        /// Search for a mapped property with the given property, class and class property
        /// </summary>
        /// <param name="propertyName">Name of the assembly property</param>
        /// <param name="mapToClass">Name of the mapped class</param>
        /// <param name="classProperty">Name of the mapped class property</param>
        /// <returns>The mapped property with the same values or null if not found</returns>
        public AssemblyMappedProperty Get(string propertyName, string mapToClass, string classProperty)
        {
            // All three keys must be non-empty. Matching ignores case, and an item with a null
            // field throws a NullReferenceException inside the predicate.
            if (!string.IsNullOrEmpty(propertyName) && !string.IsNullOrEmpty(mapToClass) && !string.IsNullOrEmpty(classProperty))
            {
                return this.FirstOrDefault(o =>
                    o.Property.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase) &&
                    o.MapToClass.Equals(mapToClass, StringComparison.CurrentCultureIgnoreCase) &&
                    o.ClassProperty.Equals(classProperty, StringComparison.CurrentCultureIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Contains a mapped property in this collection
        /// </summary>
        /// <param name="propertyName">Name of the assembly property</param>
        /// <param name="mapToClass">Name of the mapped class</param>
        /// <param name="classProperty">Name of the mapped class property</param>
        /// <returns>True if contained, else false</returns>
        public bool ContainsAssemblyItemPropertyKey(string propertyName, string mapToClass, string classProperty)
        {
            return (Get(propertyName, mapToClass, classProperty) != null);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Define a DataTable for the MappedProperties
        /// </summary>
        private DataTable _dataTable;
        [XmlIgnore()]
        public DataTable DataTable
        {
            // The table is built only once. Later Add, Remove or Delete calls on the list do not
            // show up in it, and edits in the table do not flow back to the list unless the table
            // is replaced through the setter.
            get
            {
                if (_dataTable == null)
                {
                    _dataTable = new DataTable();
                    _dataTable.Columns.Add("Property");
                    _dataTable.Columns.Add("MapToClass");
                    _dataTable.Columns.Add("ClassProperty");
                    // Property, MapToClass and ClassProperty are string columns, which is what the
                    // Field<string> reads in AssemblyMappedProperty rely on. Only Guid is typed.
                    _dataTable.Columns.Add("Guid", typeof(Guid));
                    if (HasProperties)
                    {
                        foreach (AssemblyMappedProperty assemblyItemProperty in this)
                        {
                            _dataTable.Rows.Add(new object[] { assemblyItemProperty.Property, assemblyItemProperty.MapToClass, assemblyItemProperty.ClassProperty, assemblyItemProperty.Guid });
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

        #endregion

        #region Methods

        public void Delete(System.Guid guid)
        {
            // An unknown or empty Guid resolves to null, which the overload below ignores.
            Delete(Get(guid));
        }

        public void Delete(string property, string mapToClass, string classProperty)
        {
            Delete(Get(property, mapToClass, classProperty));
        }

        public void Delete(AssemblyMappedProperty assemblyItemProperty)
        {
            if (assemblyItemProperty == null)
            {
                return;
            }
            Remove(assemblyItemProperty);
        }

        private AssemblyMappedPropertyCollection _saveCopy;

        public AssemblyMappedPropertyCollection SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        [XmlIgnore()]
        public bool HasProperties
        {
            get
            {
                return Count > 0;
            }
        }

        private bool _hasErrors;
        [XmlIgnore()]
        public bool HasErrors
        {
            get
            {
                // This returns true when the collection flag is set or some item itself reports
                // errors. IsValid is always true here.
                if (_hasErrors || IsValid() == false)
                {
                    return true;
                }
                if (HasProperties)
                {
                    foreach (AssemblyMappedProperty assemblyItemProperty in this)
                    {
                        if (assemblyItemProperty.HasErrors)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            // Unlike the item's setter, this one can clear the flag.
            set { _hasErrors = value; }
        }

        public void CleanErrorState()
        {
            _hasErrors = false;
        }

        public bool HasChanges()
        {
            // This compares by value. Items are matched by their three keys, and each matched pair
            // must also have the same Guid.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// There are no collection-level rules. Errors come only from the items.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Create a clone of this Object
        /// </summary>
        /// <returns>The cloned object</returns>
        public AssemblyMappedPropertyCollection Clone(bool makeSaveCopy = false)
        {
            AssemblyMappedPropertyCollection retVal = new AssemblyMappedPropertyCollection(Parent);
            retVal.AssignFrom(this, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// Assigns the values of the given collection to this collection, adding clones of its items
        /// </summary>
        /// <param name="src">The AssemblyMappedPropertyies to clone from</param>
        public void AssignFrom(AssemblyMappedPropertyCollection src, bool makeSaveCopy = false)
        {
            Parent = src.Parent;
            Guid = src.Guid;
            foreach (var assemblyItemProperty in src)
            {
                Add(assemblyItemProperty?.Clone(false));
            }
        }

        /// <summary>
        /// Compare this AssemblyMappedPropertyCollection with the second one
        /// </summary>
        /// <param name="second">The second AssemblyMappedPropertyCollection</param>
        /// <returns>True, if the objects are equal</returns>
        public bool Compare(AssemblyMappedPropertyCollection second)
        {
            if (second == null)
            {
                return false;
            }
            // Equal counts plus a match for every item from this side means equal. With duplicate
            // keys, Get returns the first match, so [A, A] compared with [A, B] can still pass the
            // check.
            if (this.Count != second.Count)
            {
                return false;
            }
            foreach (AssemblyMappedProperty assemblyItemProperty in this)
            {
                AssemblyMappedProperty secAssemblyItemProperty = second.Get(assemblyItemProperty.Property, assemblyItemProperty.MapToClass, assemblyItemProperty.ClassProperty);
                if (secAssemblyItemProperty == null || assemblyItemProperty != secAssemblyItemProperty)
                {
                    return false;
                }
            }
            return true;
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

            // This throws InvalidCastException when either argument is of another type.
            return ((AssemblyMappedPropertyCollection)first).Compare((AssemblyMappedPropertyCollection)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            if (second is AssemblyMappedPropertyCollection)
            {
                return (this.Compare((AssemblyMappedPropertyCollection)second));
            }
            return false;
        }

        public static bool operator ==(AssemblyMappedPropertyCollection first, AssemblyMappedPropertyCollection second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(AssemblyMappedPropertyCollection first, AssemblyMappedPropertyCollection second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hash = 7;

            // The hash depends on order, but Compare does not, so two collections that compare
            // equal with items in a different order can have different hashes.
            foreach (AssemblyMappedProperty AssemblyItemProperty in this)
            {
                hash = (hash * 3) ^ (AssemblyItemProperty != null ? AssemblyItemProperty.GetHashCode() : 0);
            }

            return hash;
        }

        #endregion
    }
}
