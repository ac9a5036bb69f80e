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
    public partial class PropertyLayerDropdown : UserControl
    {
        #region Fields

        /// <summary>
        /// Static and shared by all instances; it is sorted in place and grows as unknown selected
        /// layers are appended.
        /// </summary>
        private static List<string> _layerDefinitionList;
        private string _lastSelectedLayerDefinition;

        /// <summary>
        /// Used to indicate whether a property/GUI update is already running.
        /// Some control events also apply when properties are updated by code.
        /// </summary>
        private bool _isUpdating;

        #endregion Fields

        #region Constructor

        public PropertyLayerDropdown()
        {
            InitializeComponent();

            // Linking the 'On' SelectedIndexChanged in comboBox events
            _icbGeneralLayer.SelectedIndexChanged -= OnLayerComboBoxEdit_SelectedIndexChanged;
            _icbGeneralLayer.SelectedIndexChanged += OnLayerComboBoxEdit_SelectedIndexChanged;

            _icbGeneralLayer.ButtonClick -= OnLayerComboBoxEdit_ButtonClick;
            _icbGeneralLayer.ButtonClick += OnLayerComboBoxEdit_ButtonClick;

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
        public RepositoryItemComboBox Properties { get => this._icbGeneralLayer.Properties; }

        /// <summary>
        /// The selected layer name.
        /// </summary>
        public string SelectedLayer
        {
            // Trimmed, so a layer padded with spaces reads back without them.
            get => this._icbGeneralLayer.EditValue?.ToString().Trim();
            set => this.UpdatePopUp(selectedLineTypeDefinition: value);
        }

        /// <summary>
        /// A coordinated owner list of all layer definitions.
        /// </summary>
        public static List<string> LayerDefinitionList
        {
            get => _layerDefinitionList;
            set => _layerDefinitionList = value;
        }

        /// <summary>
        /// Last known valid nullable LayerDefinition.
        /// </summary>
        public string LastSelectedLayerDefinition
        {
            get => _lastSelectedLayerDefinition;
            set => _lastSelectedLayerDefinition = value;
        }

        #endregion Properties

        /// <summary>
        /// A selected layer missing from the shared list is added to it, ignoring case, before the
        /// popup is rebuilt, so the current value always appears as an item.
        /// </summary>
        public void UpdatePopUp(string selectedLineTypeDefinition = null, List<string> lineTypeDefinitionList = null, bool insideCheckLoaded = false)
        {
            _isUpdating = true;

            if (lineTypeDefinitionList != null)
            {
                LayerDefinitionList = lineTypeDefinitionList;
            }

            // Add the Current Layer to the List, if it Does not already exist
            if (selectedLineTypeDefinition != null)
            {
                if (LayerDefinitionList != null)
                {
                    if (!LayerDefinitionList.Any(o => o.Equals(selectedLineTypeDefinition, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        LayerDefinitionList.Add(selectedLineTypeDefinition); // Add it to the list
                    }
                }
                else
                {
                    LayerDefinitionList = new List<string>() { selectedLineTypeDefinition };
                }
            }

            // Must run before EditValue is set so the selected value already exists among the
            // items.
            UpdatePopupContent();

            _icbGeneralLayer.EditValue = selectedLineTypeDefinition;

            _isUpdating = false;
        }

        /// <summary>
        /// Updates the pop up list content with the current values stored inside
        /// <see cref="LayerDefinitionList"/>.
        /// </summary>
        private void UpdatePopupContent()
        {
            // Clearing old List Elements
            _icbGeneralLayer.Properties.Items.Clear();

            if (LayerDefinitionList != null)
            {
                // Per-sort cache passed to NaturalCompare; a new one each sort so entries never
                // outlive the list they came from.
                Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
                // Natural order places "Layer2" before "Layer10", unlike ordinal order.
                LayerDefinitionList.Sort((x, y) => StringUtils.NaturalCompare(x, y, sortDict));
                foreach (var item in _layerDefinitionList)
                {
                    _icbGeneralLayer.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(value: item));
                }
            }
        }

        private void OnLayerComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The ellipsis button acts as the clear button, returning the editor to its "use current"
        /// null text.
        /// </summary>
        private void OnLayerComboBoxEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button is not null && e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                _isUpdating = true;

                // Clear the value
                (sender as ComboBoxEdit).EditValue = null;

                // Also, if needed, reset any related internal fields
                this._lastSelectedLayerDefinition = null;

                _isUpdating = false;
            }
        }

        /// <summary>
        /// Sets the selected layer of this control.
        /// </summary>
        /// <param name="storedLayer">The layer name to select.</param>
        public void SetProperty(string storedLayer)
        {
            // Setting EditValue here is overwritten by UpdatePopUp with the same value after the
            // items are rebuilt.
            this._icbGeneralLayer.EditValue = storedLayer;
            this.UpdatePopUp(selectedLineTypeDefinition: storedLayer);
        }

        /// <summary>
        /// Gets the selected layer name.
        /// </summary>
        /// <param name="editPropertyLineType">The selected layer name.</param>
        /// <returns>False if no layer is selected.</returns>
        public bool GetProperty(out string editPropertyLineType)
        {
            editPropertyLineType = this._icbGeneralLayer.EditValue?.ToString().Trim();
            // Whitespace-only values count as no selection, matching the "use current" state.
            return !string.IsNullOrWhiteSpace(editPropertyLineType);
        }

        /// <summary>
        /// Typed text not in the list is added to the shared list before the popup opens, so the
        /// open list still contains the current value.
        /// </summary>
        private void OnGeneralLayer_Properties_BeforePopup(object sender, EventArgs e)
        {
            var storedLayer = _icbGeneralLayer.EditValue?.ToString().Trim();
            if (!string.IsNullOrWhiteSpace(storedLayer) && _icbGeneralLayer.Properties.Items != null)
            {
                if (LayerDefinitionList == null)
                {
                    LayerDefinitionList = new List<string>();
                }

                var layerAdded = false;
                foreach (var item in LayerDefinitionList)
                {
                    // Case-insensitive, matching UpdatePopUp, so "Walls" and "WALLS" are not both
                    // added.
                    if (item.Equals(storedLayer, StringComparison.CurrentCultureIgnoreCase))
                    {
                        layerAdded = true;
                        break;
                    }
                }

                if (!layerAdded)
                {
                    LayerDefinitionList.Add(storedLayer);
                    this.UpdatePopupContent();
                }
            }
        }
    }
}
