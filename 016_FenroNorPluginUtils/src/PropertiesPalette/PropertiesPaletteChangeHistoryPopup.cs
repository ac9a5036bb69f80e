using System.Data;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// A concrete implementation of ChangeHistoryPopup for PropertiesPalette property value history.
    /// </summary>
    public sealed class PropertiesPaletteChangeHistoryPopup : ChangeHistoryPopup
    {
        #region Private Fields

        private PropertiesPaletteObjectPropertyDescriptor? _pd = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the popup with change history data and a property descriptor.
        /// </summary>
        /// <param name="data">The change history data table.</param>
        /// <param name="pd">The properties palette property descriptor.</param>
        public void Initialize(DataTable data, PropertiesPaletteObjectPropertyDescriptor pd)
        {
            // The descriptor must be set before SetDataSource, since a menu opened afterwards
            // reads it through the overrides below.
            _pd = pd;
            SetDataSource(data);
        }

        #endregion

        #region ChangeHistoryPopup Implementation

        protected override bool HasPropertyData()
        {
            return _pd != null;
        }

        protected override bool IsPropertyReadOnly()
        {
            // With no descriptor the property counts as read-only, which hides Restore Value even
            // if HasPropertyData were bypassed.
            return _pd?.CommonPropInfo.IsReadOnly ?? true;
        }

        protected override bool IsPropertyTag()
        {
            return _pd?.CommonPropInfo.IsTag ?? false;
        }

        protected override AcquisitionMode GetPropertyAcquisitionMode()
        {
            // Reached only after HasPropertyData returned true, so _pd is non-null here.
            return _pd!.CommonPropInfo.AcquisitionMode;
        }

        protected override string GetPropertyValue()
        {
            return _pd!.CommonPropInfo.PropertyValue;
        }

        protected override void SetPropertyAcquisitionMode(AcquisitionMode mode)
        {
            _pd?.SetAcquisitionMode(mode);
        }

        protected override void SetPropertyValue(object value)
        {
            // The component argument is passed as null; the descriptor is expected to know its
            // target object already.
            _pd?.SetValue(component: null!, value: value);
        }

        #endregion
    }
}
