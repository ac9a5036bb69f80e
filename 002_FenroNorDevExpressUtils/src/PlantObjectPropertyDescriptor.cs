/*
 * Describes one read-only plant-object property to DevExpress data binding, both as a
 * PropertyDescriptor and as IDataColumnInfo. Its values come from an IPropertyAccessor set from
 * outside, looked up by the descriptor's name. The component passed in is ignored, so one accessor
 * serves every read until it is replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using FenroNor.ElriTor;
using DevExpress.Data;

namespace FenroNor.DevExpressUtils
{
    public class PlantObjectPropertyDescriptor : PropertyDescriptor, IDataColumnInfo
    {
        #region Runtime

        private readonly string _name;
        private readonly string _displayName;
        private readonly System.Type _dataType;
        private IPropertyAccessor _propertyAccessor;

        public PlantObjectPropertyDescriptor(string name, string displayName, System.Type dataType)
            : base(name, null)
        {
            _name = name;
            _displayName = displayName;
            _dataType = dataType;
        }

        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
        }
        
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Reports the data type as the component type as well as the property type.
        /// </summary>
        public override System.Type ComponentType
        {
            get { return _dataType; }
        }

        /// <summary>
        /// Returns null until an accessor has been assigned; after that it returns the accessor's
        /// value for Name.
        /// </summary>
        public override object GetValue(object component)
        {
            if (_propertyAccessor != null)
            {
                return _propertyAccessor[Name];
            }

            return null;
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override System.Type PropertyType
        {
            get { return _dataType; }
        }
        
        public override void ResetValue(object component)
        {
            
        }

        /// <summary>
        /// Writes have no effect, which matches IsReadOnly being true.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            
        }
        
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion

        #region DataControllerBase

        public List<IDataColumnInfo> Columns { get; private set; }
        public string UnboundExpression { get; private set; }

        #endregion

        #region IDataColumnInfo Members

        /// <summary>
        /// Column caption and field name come from the display name and key given to the
        /// constructor.
        /// </summary>
        public string Caption => _displayName;

        public string FieldName => _name;

        string IDataColumnInfo.Name => _name;

        public System.Type FieldType => _dataType;

        public DataControllerBase Controller { get; private set; }
        #endregion

        /// <summary>
        /// Set-only; PlantObjectDescriptor.SetCurrentPropertyAccessor assigns it on every
        /// descriptor it holds.
        /// </summary>
        public IPropertyAccessor PropertyAccessor
        {
            set => _propertyAccessor = value;
        }

        public override string ToString()
        {
            // Appends the field name and field type in angle brackets to the base text.
            return $"{base.ToString()}: <{FieldName}>, <{FieldType}>";
        }
    }
}
