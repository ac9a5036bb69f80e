namespace FenroNor.PluginUtils.PropertiesPalette
{
    using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
    using FenroNor.PlantToolLogger;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using FenroNor.PlantToolsCommon;
    using log4net;

    /// <summary>
    /// Describes a property on a SmartId object
    /// </summary>
    public class PropertiesPaletteObjectPropertyDescriptor : PropertyDescriptor, INotifyPropertyChanged, ITagOrIdListAccessor
    {
        #region Constructors

        /// <summary>
        /// Sets all the properties for the object
        /// </summary>
        /// <param name="objectPropertyAccessor"></param>
        /// <param name="objPropertyInfoCreator"></param>
        /// <param name="ids"></param>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        public PropertiesPaletteObjectPropertyDescriptor(IObjectPropertyAccessor objectPropertyAccessor, IObjectPropertyInfoCreator objPropertyInfoCreator, List<IObjectId> ids,
            string name, string displayName, string category, string relatedClassName, string relatedClassDisplayName) : 
            base(relatedClassName+Guid.NewGuid().ToString(), null)
        {
            // The base name is relatedClassName plus a new GUID, so every descriptor gets a unique
            // Name even when several share one property name.
            _objectPropertyAccessor = objectPropertyAccessor;
            _objPropertyInfoCreator = objPropertyInfoCreator;
            _ids          = ids;
            _name         = name;
            _displayName  = displayName;
            _category     = category;
            _qualifier    = relatedClassName;
            // Tag properties are never written by SetValue, and they always read from their own
            // ids rather than the group's.
            _isTag        = _name == "Tag";

            // Loading here fills CommonPropInfo before GetValue or IsReadOnly can read it. The ids
            // must not be null, as the loop over them would throw.
            LoadCommonInfo();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Event that's raised when the property information is reloaded
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Overrides

        /// <summary>
        /// Returns the property display name
        /// </summary>
        public override string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Returns whether the component property has a reset function
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Component type not used
        /// </summary>
        public override Type ComponentType
        {
            get { return PropertyType;}
        }

        /// <summary>
        /// Gets the value of the property
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override object GetValue(object component)
        {
            // The component is ignored; the value comes from the info shared by all ids.
            return CommonPropInfo.PropertyValue;
        }

        /// <summary>
        /// Returns if the value is readonly
        /// </summary>
        public override bool IsReadOnly
        {
            get 
            {
                return CommonPropInfo.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets the property value data type
        /// </summary>
        public override Type PropertyType
        {
            get 
            {
                // For nullable types, cannot use actual data type because pick list definition is then of data type currency
                // and need to force data type to double in the properties palette for it to be a valid input control
                if (CommonPropInfo.DataType == typeof(double))
                {
                    return typeof(double?);
                }
                if (CommonPropInfo.DataType == typeof(int))
                {
                    return typeof(int?);
                }
                if (CommonPropInfo.DataType == typeof(Int64))
                {
                    return typeof(Int64?);
                }
                if (CommonPropInfo.DataType == typeof(bool))
                {
                    return typeof(bool?);
                }

                return CommonPropInfo.DataType; 
            }
        }

        /// <summary>
        /// Resetting the property value is not supported
        /// </summary>
        /// <param name="component"></param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Sets the value of the object property and fires a 
        /// PropertyChanged event
        /// </summary>
        /// <param name="component"></param>
        /// <param name="value"></param>
        public override void SetValue(object component, object value)
        {
            // Writes to read-only or Tag properties are dropped without error.
            if (this.IsReadOnly || _isTag) return;

            // Null becomes DBNull, and so does an empty text for any non-string type, such as a
            // cleared double field. A string property keeps the empty string.
            if (value == null)
            {
                value = DBNull.Value;
                
            }
            else if (string.IsNullOrEmpty(value.ToString()) && (PropertyType != typeof(string)))
            {
                value = DBNull.Value;
            }

            // Writes go to every id in the group, not only the selected one. With no ids, nothing
            // is written.
            var ids = RelatedPropertiesGroup?.Ids ?? _ids;
            if (ids != null && ids.Count > 0)
            {
                _objectPropertyAccessor.SetProperty(ids, _name, value, true);
            }

            // Reloads even when nothing was written, which still raises PropertyChanged.
            LoadCommonInfo();
        }

        /// <summary>
        /// Determines if the value gets serialized
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the category for this object
        /// </summary>
        public override string Category
        {
            get { return _category; }
        }

        public CommonPropertyInfo CommonPropInfo { get; private set; }

        public Color BackColor
        {
            get 
            {
                return CommonPropInfo.BackColor;
            }
        }

        public Color FontColor
        {
            get
            {
                return CommonPropInfo.FontColor;
            }
        }

        public FenroNor.PlantToolsCommon.AcquisitionMode AcquisitionMode
        {
            get
            {
                return CommonPropInfo.AcquisitionMode;
            }
        }

        public List<IObjectId> Ids { get { return _ids; }
            set 
            { 
                _ids = value;
                // Replacing the ids reloads the shared info at once.
                LoadCommonInfo();
            } 
        }

        public RelatedPropertiesGroup RelatedPropertiesGroup 
        { 
            get { return _relatedPropertiesGroup; } 
            set 
            {
                _relatedPropertiesGroup = value; 
                // Setting the group reloads the info, switching reads to the group's ids.
                LoadCommonInfo(); 
            } 
        }

        // List specific to the group ids (taggables 2D, 3D or other). Specific per the AssociateWithClassName
        public List<ObjectIdValuePair> RelatedTagOrIdSelectionList { get; set; }

        public string ClassPropertyName
        {
            get { return _name; }
        }

        // Description of the property, read in config definitions
        public string DefinitionDescription { get; set; }

        // Property tooltip, if not defined get description from the property definition
        public string Tooltip
        {
            get 
            {
                // Loads on demand if no info exists yet. The tooltip from the property info wins;
                // otherwise the definition description is used, then an empty string.
                if (CommonPropInfo == null) { LoadCommonInfo(); }

                var tooltip = CommonPropInfo?.Tooltip;
                if (!string.IsNullOrWhiteSpace(tooltip)) return tooltip;

                return DefinitionDescription ?? string.Empty;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Forces the property to refresh its value from the underlying
        /// SmartId database
        /// </summary>
        public void Refresh()
        {
            LoadCommonInfo();
        }

        public void SetAcquisitionMode(FenroNor.PlantToolsCommon.AcquisitionMode acqMode)
        {
            // Uses the same target ids as SetValue, but read-only and Tag properties are not
            // skipped here.
            var ids = RelatedPropertiesGroup?.Ids ?? _ids;
            if (ids != null && ids.Count > 0)
            {
                _objectPropertyAccessor.SetAcquisitionMode(ids, this.ClassPropertyName, acqMode);
            }
            LoadCommonInfo(); 
        }

        public FenroNor.PlantToolsCommon.AcquisitionMode GetAcquisitionMode()
        {
            return CommonPropInfo.AcquisitionMode;
        }

        public string GetAcquisitionSource()
        {
            return CommonPropInfo.AcquisitionSource;
        }

        public void SetGroupSelectedObject(ObjectIdValuePair value)
        {
            // A null value or a missing group leaves the selection as it is. This descriptor is
            // not reloaded here.
            if (RelatedPropertiesGroup != null && value != null)
            {
                RelatedPropertiesGroup.SelectedId = value.ObjectId;
            }
        }

        public void UpdateTagOrIdList()
        {
            RelatedPropertiesGroup?.UpdateTagOrIdList();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the smartid object information that is common to all the object Ids
        /// </summary>
        private void LoadCommonInfo()
        {
            List<IObjectId> ids = _ids;
            // Tag and PnPID always read from the descriptor's own ids, while other related
            // properties read all group ids.
            if (RelatedPropertiesGroup != null && RelatedPropertiesGroup.Ids != null && !_isTag && _name != "PnPID")
            {
                ids = RelatedPropertiesGroup.Ids;
            }
            var propInfoList = new List<IObjectPropertyInfo>();
            foreach (var objId in ids)
            {
                IObjectPropertyInfo objPropInfo = _objPropertyInfoCreator.Create(objId, _name);
                // Objects without info for this property are skipped, so the shared info covers
                // only those that have it.
                if (objPropInfo != null)
                {
                    objPropInfo.LoadPropertyInfo();
                    propInfoList.Add(objPropInfo);
                }
            }
            List<PropertyInfo> tmpPropInfoList = new List<PropertyInfo>();
            foreach (var objPropInfo in propInfoList)
            {
                tmpPropInfoList.Add(objPropInfo.Property);
            }
            // Replaces the previous instance, so an earlier CommonPropInfo reference goes stale.
            CommonPropInfo = new CommonPropertyInfo(tmpPropInfoList);

            // Raised with the generated Name rather than ClassPropertyName.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(this.Name));
        }

        #endregion

        #region ToString Override

        public override string ToString()
        {
            return base.ToString() + ": <" + this.Category + ">, <" + this.ClassPropertyName + ">";
        }

        #endregion

        #region Private Static Properties

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion

        #region Private Fields

        private readonly string _name;
        private readonly string _displayName;
        private readonly string _category;
        private readonly string _qualifier;

        private IObjectPropertyAccessor _objectPropertyAccessor;
        private readonly IObjectPropertyInfoCreator _objPropertyInfoCreator;
        private List<IObjectId> _ids;

        private RelatedPropertiesGroup _relatedPropertiesGroup;
        private readonly bool _isTag;
        #endregion
    }
}
