/*
 * Supplies a runtime property list for plant objects through ICustomTypeDescriptor, so data-bound
 * controls see properties built from a class definition or a list of categorized properties. Every
 * property is a read-only PlantObjectPropertyDescriptor held in one shared collection.
 * SetCurrentPropertyAccessor points every descriptor at the same accessor, so all values are read
 * from it; the accessor must be set again to show another object. Apart from properties, the
 * descriptor reports empty or null metadata.
 */
using System.Collections.Generic;
using System.ComponentModel;
using FenroNor.ElriTor;

namespace FenroNor.DevExpressUtils
{
    public class PlantObjectDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// Built from a null array, the collection starts empty and accepts later additions from
        /// the constructors and AddProperty.
        /// </summary>
        private readonly PropertyDescriptorCollection _propCollection = new PropertyDescriptorCollection(null);

        public PlantObjectDescriptor(IClassDefinition clsDef)
        {
            foreach (var propertyDefinition in clsDef.Properties)
            {
                // Properties from a class definition keep their plain Name as the key.
                var desc = new PlantObjectPropertyDescriptor(propertyDefinition.Name, propertyDefinition.DisplayName, propertyDefinition.DataType);
                _propCollection.Add(desc);
            }
        }

        public PlantObjectDescriptor(List<CategorizedProperty> properties)
        {
            foreach (var property in properties)
            {
                // Categorized properties use their qualified names, so equal names from different
                // categories get different keys.
                var desc = new PlantObjectPropertyDescriptor(property.QualifiedName, property.QualifiedDisplayName, property.DataType);
                _propCollection.Add(desc);
            }
        }
       
        public AttributeCollection GetAttributes()
        {
            return new AttributeCollection(null);
        }

        public string GetClassName()
        {
            return string.Empty;
        }

        public string GetComponentName()
        {
            return string.Empty;
        }

        public TypeConverter GetConverter()
        {
            return null;
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }
        
        public object GetEditor(System.Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
        {
            return new EventDescriptorCollection(null);
        }

        public EventDescriptorCollection GetEvents()
        {
            return new EventDescriptorCollection(null);
        }

        /// <summary>
        /// The attribute filter is ignored; both overloads return the same collection instance.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            return _propCollection;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return _propCollection;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returns the descriptor itself as the owner, not a data object, because values come
            // from the shared accessor rather than from a component.
            return this;
        }

        /// <summary>
        /// The cast is valid because every entry is added as a PlantObjectPropertyDescriptor.
        /// Descriptors added later through AddProperty do not get an accessor until this runs
        /// again.
        /// </summary>
        public void SetCurrentPropertyAccessor(IPropertyAccessor propAccessor)
        {
            foreach (PlantObjectPropertyDescriptor desc in _propCollection)
            {
                desc.PropertyAccessor = propAccessor;
            }
        }

        public void AddProperty(string name, string displayName, System.Type dataType)
        {
            var desc = new PlantObjectPropertyDescriptor(name, displayName, dataType);
            _propCollection.Add(desc);
        }

        /// <summary>
        /// Looks a descriptor up by name in the collection; an unknown name gives null.
        /// </summary>
        public PlantObjectPropertyDescriptor this[string name] => (PlantObjectPropertyDescriptor)_propCollection[name];
    }
}
