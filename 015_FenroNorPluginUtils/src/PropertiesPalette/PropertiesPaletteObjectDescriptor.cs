/*
 * Serves a property grid a dynamic set of properties for a selection of objects: instead of
 * reflecting over a class, GetProperties hands back descriptors built by AddProperty and
 * AddRelatedProperty. Each descriptor reads and writes values through the shared object property
 * accessor, and its PropertyChanged is relayed as this object's own event. Related properties are
 * bundled by related class name into groups that hold the ids actually read and written and the
 * currently selected related id. Refresh asks every descriptor to reload, which raises one change
 * notification per property.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using log4net;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// This Class declare all the ICustomTypeDescriptor interface member
    /// </summary>
    public class PropertiesPaletteObjectDescriptor : ICustomTypeDescriptor, INotifyPropertyChanged
    {
        #region Private Static Properties

        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        #endregion

        #region Constructors

        public PropertiesPaletteObjectDescriptor(IObjectPropertyAccessor objectPropertyAccessor)
        {
            _objectPropertyAccessor = objectPropertyAccessor;
        }

        #endregion

        #region public Events

        /// <summary>
        /// Event that's raised when the properties values are updated
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region ICustomTypeDescriptor Interface

        public AttributeCollection GetAttributes()
        {
            // These members report no attributes, names, converter, editor, defaults or events, so
            // the property list is the only thing this descriptor supplies.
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
        public object GetEditor(Type editorBaseType)
        {
            return null;
        }
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return new EventDescriptorCollection(null);
        }
        public EventDescriptorCollection GetEvents()
        {
            return new EventDescriptorCollection(null);
        }
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so every added descriptor is returned whatever
            // attributes are requested.
            return _propCollection;
        }
        public PropertyDescriptorCollection GetProperties()
        {
            return _propCollection;
        }
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returning this makes the grid pass this object back as the component to each
            // descriptor's GetValue and SetValue, which read from their own loaded info and ignore
            // it.
            return this;
        }

        #endregion

        /// <summary>
        /// Adds a PropertiesPaletteObjectPropertyDescriptor to this descriptor
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="objPropertyInfoCreator"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyDisplayName"></param>
        /// <param name="category"></param>
        /// <param name="relatedClassName"></param>
        /// <param name="relatedClassDisplayName"></param>
        public PropertiesPaletteObjectPropertyDescriptor AddProperty(List<IObjectId> ids, IObjectPropertyInfoCreator objPropertyInfoCreator, string propertyName, string propertyDisplayName, string category, string relatedClassName, string relatedClassDisplayName)
        {
            PropertiesPaletteObjectPropertyDescriptor propertyDescriptor = null;
            // A null or empty id list adds nothing and returns null, so callers must check the
            // result.
            if (ids == null || ids.Count == 0) 
            { 
                return null; 
            }

            // Create new descriptor
            propertyDescriptor = new PropertiesPaletteObjectPropertyDescriptor(_objectPropertyAccessor, objPropertyInfoCreator, 
                ids, propertyName, propertyDisplayName, category, relatedClassName, relatedClassDisplayName);

            // Register with PropertyChanged event
            propertyDescriptor.PropertyChanged += OnPropertyDescriptor_PropertyChanged;

            // Add to the descriptor collection
            _propCollection.Add(propertyDescriptor);
            // The collection keeps every descriptor, but the dictionary keeps only the last one
            // added under a given property name.
            PropertyNames[propertyName] = propertyDescriptor;

            return propertyDescriptor;
        }

        public void AddRelatedProperty(List<IObjectId> relatedIds, IObjectPropertyInfoCreator propertyInfoCreator, string propertyName, string displayName, string category, string relatedClassName, string relatedClassDisplayName, Dictionary<IObjectId, List<IObjectId>> relatedIdsPerBaseId)
        {
            if (relatedIds == null || relatedIds.Count == 0) return;

            RelatedPropertiesGroup relatedPropertiesGroup = null;
            // Groups are keyed by related class name; the first group with a matching name is
            // reused, so the ids and per-base-id map passed on later calls for the same class are
            // ignored.
            foreach (var relatedGroup in _relatedPropertiesInfo)
            {
                if (relatedGroup.RelatedClassName == relatedClassName)
                {
                    relatedPropertiesGroup = relatedGroup;
                    break;
                }
            }

            if (relatedPropertiesGroup == null)
            {
                // A new group starts with its first related id selected.
                relatedPropertiesGroup = new RelatedPropertiesGroup(_objectPropertyAccessor)
                {
                    RelatedClassName     = relatedClassName,
                    Ids                  = relatedIds,
                    RelatedIdsPerBaseId  = relatedIdsPerBaseId,
                    SelectedId           = relatedIds[0]
                };
                _relatedPropertiesInfo.Add(relatedPropertiesGroup);
            }

            // The descriptor is created for the selected id only; assigning the group below
            // reloads it, so that, except for Tag and PnPID, its values are read from and written
            // to all the group's ids.
            var relatedPropIds = new List<IObjectId>() { relatedPropertiesGroup.SelectedId };
            // With a one-element list, AddProperty always returns a descriptor here, so the result
            // needs no null check.
            var propertyDescriptor = AddProperty(relatedPropIds, propertyInfoCreator, propertyName, displayName, category, relatedClassName, relatedClassDisplayName);
            relatedPropertiesGroup.Properties.Add(propertyDescriptor);
            PropertyNames[propertyName] = propertyDescriptor;
            propertyDescriptor.RelatedPropertiesGroup = relatedPropertiesGroup;

            relatedPropertiesGroup.UpdateTagOrIdList();
        }

        /// <summary>
        /// Calls refresh on all properties
        /// </summary>
        public void Refresh()
        {
            // Each descriptor reloads through LoadCommonInfo and raises PropertyChanged, which
            // OnPropertyDescriptor_PropertyChanged relays, so listeners are notified once per
            // property.
            foreach (PropertiesPaletteObjectPropertyDescriptor property in _propCollection)
            {
                property.Refresh();
            }
        }

        /// <summary>
        /// Handles the PropertyChanges event of the descriptors
        /// This informs listeners that a property has been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPropertyDescriptor_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-raises with this object as sender; the arguments still carry the descriptor's
            // Name, which is its related class name followed by a new Guid, not the configured
            // property name.
            this.PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Contains all the properties used by the palette as the key and the descriptor as the value
        /// </summary>
        public Dictionary<string, PropertiesPaletteObjectPropertyDescriptor> PropertyNames = new Dictionary<string, PropertiesPaletteObjectPropertyDescriptor>();

        #region Private Fields

        /// <summary>
        /// Built from null, so it starts empty and stays writable for AddProperty.
        /// </summary>
        readonly PropertyDescriptorCollection _propCollection = new PropertyDescriptorCollection(null);
        private readonly IObjectPropertyAccessor _objectPropertyAccessor;
        /// <summary>
        /// One group per related class name, searched in order by AddRelatedProperty.
        /// </summary>
        private List<RelatedPropertiesGroup> _relatedPropertiesInfo = new List<RelatedPropertiesGroup>();

        #endregion
    }
}
