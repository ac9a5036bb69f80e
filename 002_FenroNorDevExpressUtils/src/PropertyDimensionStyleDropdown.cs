using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.DevExpressUtils
{
    /// <summary>UserControl that wrap a DevExpress.XtraEditors.ComboBoxEdit field.
    /// </summary>
    public partial class PropertyDimensionStyleDropdown : UserControl
    {
        #region Fields

        /// <summary>
        /// Static, so every instance of this control shares one list; setting it from any instance
        /// changes what all later popups are built from.
        /// </summary>
        private static List<IPropertyDimensionStyle> _dimensionStyleDefinitionList;
        /// <summary>
        /// Written only by user selection or by the clear button, never by UpdatePopUp, so it can
        /// lag behind the shown value after a programmatic update.
        /// </summary>
        private string _lastSelectedDimensionStyleDefinition;

        /// <summary>
        /// Used to indicate whether a property/GUI update is already running.
        /// Some control events also apply when properties are updated by code.
        /// </summary>
        private bool _isUpdating;

        #endregion Fields

        /// <summary>
        /// Raised after the pop up has been updated with a selected dimension style.
        /// </summary>
        public event EventHandler CheckLoaded;

        #region Constructor

        public PropertyDimensionStyleDropdown()
        {
            InitializeComponent();

            // Linking the 'On' SelectedIndexChanged in comboBox events
            _cbeGeneralDimensionStyle.SelectedIndexChanged -= OnDimensionStyleComboBoxEdit_SelectedIndexChanged;
            // The removal before each add keeps the handler attached exactly once even if this
            // wiring runs again.
            _cbeGeneralDimensionStyle.SelectedIndexChanged += OnDimensionStyleComboBoxEdit_SelectedIndexChanged;

            _cbeGeneralDimensionStyle.ButtonClick -= OnDimensionStyleComboBoxEdit_ButtonClick;
            _cbeGeneralDimensionStyle.ButtonClick += OnDimensionStyleComboBoxEdit_ButtonClick;

            this.Localize();
        }

        #endregion Constructor

        #region Methods

        public void Localize()
        {
            this.Properties.NullText = PlantToolsResources.SymbolProperty_General_UseCurrent;
            this.Properties.NullValuePrompt = PlantToolsResources.SymbolProperty_General_UseCurrent;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the combo-box repository item containing editor specific
        /// property settings.
        /// </summary>
        public RepositoryItemComboBox Properties { get => this._cbeGeneralDimensionStyle.Properties; }

        /// <summary>
        /// The selected dimension style.
        /// </summary>
        public IPropertyDimensionStyle SelectedDimensionStyle
        {
            get => this.ConvertDimensionStyle(_cbeGeneralDimensionStyle.EditValue);
            set => this.UpdatePopUp(selectedDimensionStyleDefinition: value);
        }

        /// <summary>
        /// Maps the editor text back to a list entry by name, ignoring case; returns null for empty
        /// text, no list, or a name not in the list.
        /// </summary>
        private IPropertyDimensionStyle ConvertDimensionStyle(object dimensionStyleObj)
        {
            IPropertyDimensionStyle dimensionStyle = null;
            string dimensionStyleStr = dimensionStyleObj?.ToString();
            if (!String.IsNullOrWhiteSpace(dimensionStyleStr))
            {
                if ((DimensionStyleDefinitionList?.Count ?? 0) > 0)
                {
                    // The first match wins, so with duplicate names differing only by case the
                    // earlier entry is returned.
                    dimensionStyle = DimensionStyleDefinitionList.FirstOrDefault(o => o.Name.Equals(dimensionStyleStr, StringComparison.CurrentCultureIgnoreCase));
                }
            }
            return dimensionStyle;
        }

        /// <summary>
        /// A coordinated owner list of all dimension style definitions.
        /// </summary>
        public static List<IPropertyDimensionStyle> DimensionStyleDefinitionList
        {
            get => _dimensionStyleDefinitionList;
            set => _dimensionStyleDefinitionList = value;
        }

        /// <summary>
        /// Last known valid nullable DimensionStyleDefinition.
        /// </summary>
        public string LastSelectedDimensionStyleDefinition
        {
            get => _lastSelectedDimensionStyleDefinition;
            set => _lastSelectedDimensionStyleDefinition = value;
        }

        #endregion Properties

        /// <summary>
        /// Rebuilds the items from the shared list and selects the given style; a null list
        /// argument keeps the current shared list, and a null style clears the selection so the
        /// "use current" text shows.
        /// </summary>
        public void UpdatePopUp(IPropertyDimensionStyle selectedDimensionStyleDefinition = null, List<IPropertyDimensionStyle> dimensionStyleDefinitionList = null, bool insideCheckLoaded = false)
        {
            // Set first so that SelectedIndexChanged, raised while items are cleared and EditValue
            // is set, does not overwrite the last user selection.
            _isUpdating = true;

            if (dimensionStyleDefinitionList != null)
            {
                DimensionStyleDefinitionList = dimensionStyleDefinitionList;
            }

            _cbeGeneralDimensionStyle.Properties.Items.Clear();

            if (DimensionStyleDefinitionList != null)
            {
                int index = 0;
                foreach (var item in _dimensionStyleDefinitionList)
                {
                    _cbeGeneralDimensionStyle.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(value: item.Name));
                    index++;
                }
            }

            // Only the name is stored, so a style whose name is not in the list is shown as text
            // but SelectedDimensionStyle will read back null.
            _cbeGeneralDimensionStyle.EditValue = selectedDimensionStyleDefinition?.Name;

            // Callers already handling CheckLoaded pass true so the event does not fire again from
            // inside its own handler.
            if (!insideCheckLoaded)
            {
                RaiseCheckLoaded(selectedDimensionStyleDefinition);
            }

            _isUpdating = false;
        }

        /// <summary>
        /// SelectedIndexChanged event handler for the dimension style <see cref="ComboBoxEdit"/>.
        /// Stores the selected value as the last selected dimension style definition.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDimensionStyleComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isUpdating)
            {
                var selectedValue = (sender as ComboBoxEdit)?.SelectedItem?.ToString();
                _lastSelectedDimensionStyleDefinition = selectedValue;
            }
        }

        /// <summary>
        /// Raises the <see cref="CheckLoaded"/> event if a dimension style is selected.
        /// </summary>
        public void RaiseCheckLoaded(IPropertyDimensionStyle selectedDimensionStyleDefinition = null)
        {
            if (selectedDimensionStyleDefinition != null)
            {
                CheckLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The ellipsis button acts as the clear button; the combo button keeps its default popup
        /// behaviour.
        /// </summary>
        private void OnDimensionStyleComboBoxEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button is not null && e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                // Guards the handler so clearing does not record a selection; the last selection
                // is reset explicitly below.
                _isUpdating = true;

                // Clear the value
                (sender as ComboBoxEdit).EditValue = null;

                // Also, if needed, reset any related internal fields
                this._lastSelectedDimensionStyleDefinition = null;

                _isUpdating = false;
            }
        }

        /// <summary>
        /// Sets the selected dimension style of this control.
        /// </summary>
        /// <param name="storedDimensionStyle">The dimension style to select.</param>
        public void SetProperty(IPropertyDimensionStyle storedDimensionStyle)
        {
            this.UpdatePopUp(selectedDimensionStyleDefinition: storedDimensionStyle);
        }

        /// <summary>
        /// Gets the selected dimension style.
        /// </summary>
        /// <param name="editPropertyDimensionStyle">The selected dimension style.</param>
        /// <returns>False if no dimension style is selected.</returns>
        public bool GetProperty(out IPropertyDimensionStyle editPropertyDimensionStyle)
        {
            editPropertyDimensionStyle = this.SelectedDimensionStyle;
            return editPropertyDimensionStyle != null;
        }
    }
}
