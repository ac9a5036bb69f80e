/*
 * Wraps a DevExpress combo box as a dropdown that picks a text style by name from one list shared
 * by every instance. UpdatePopUp rebuilds the items from that list, shows the given style's name
 * and may raise CheckLoaded. While it runs, _isUpdating keeps the selection handler from recording
 * the change. User choices are mirrored into LastSelectedTextStyleDefinition, the Delete button
 * clears both the value and that record, and SelectedTextStyle and GetProperty map the shown name
 * back to a list entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors.Controls;

namespace FenroNor.DevExpressUtils
{
    public class PropertyTextStyleDropdown : UserControl
    {
        /// <summary>
        /// Static, so a list set through any instance replaces it for all of them; other instances'
        /// items only change on their next UpdatePopUp.
        /// </summary>
        private static List<IPropertyTextStyle> _textStyleDefinitionList = null;
        private string _lastSelectedTextStyleDefinition;
        /// <summary>
        /// True during programmatic value changes so the SelectedIndexChanged events they trigger
        /// do not overwrite _lastSelectedTextStyleDefinition.
        /// </summary>
        private bool _isUpdating = false;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.ComboBoxEdit _cbeGeneralTextStyle;

        public event EventHandler CheckLoaded;

        public PropertyTextStyleDropdown()
        {
            InitializeComponent();
            // Removing before adding keeps each handler attached exactly once.
            _cbeGeneralTextStyle.SelectedIndexChanged -= OnTextStyleComboBoxEdit_SelectedIndexChanged;
            _cbeGeneralTextStyle.SelectedIndexChanged += OnTextStyleComboBoxEdit_SelectedIndexChanged;

            _cbeGeneralTextStyle.ButtonClick -= OnTextStyleComboBoxEdit_ButtonClick;
            _cbeGeneralTextStyle.ButtonClick += OnTextStyleComboBoxEdit_ButtonClick;

            Localize();
        }

        public void Localize()
        {
            // Shown whenever EditValue is null, meaning no style is chosen.
            Properties.NullText = PlantToolsResources.SymbolProperty_General_UseCurrent;
            Properties.NullValuePrompt = PlantToolsResources.SymbolProperty_General_UseCurrent;
        }

        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox Properties => _cbeGeneralTextStyle.Properties;

        public IPropertyTextStyle SelectedTextStyle
        {
            // Yields null when nothing is shown, the list is null or empty, or no name matches.
            get => ConvertTextStyle(_cbeGeneralTextStyle.EditValue);
            set => UpdatePopUp(selectedTextStyleDefinition: value);
        }

        private IPropertyTextStyle ConvertTextStyle(object textStyleObj)
        {
            IPropertyTextStyle result = null;

            var textStyleStr = textStyleObj?.ToString();
            if (!string.IsNullOrWhiteSpace(textStyleStr))
            {
                if ((TextStyleDefinitionList?.Count ?? 0) > 0)
                {
                    // The first case-insensitive match wins; with "Title" shown and entries
                    // "TITLE" then "title", "TITLE" is returned.
                    result = TextStyleDefinitionList.FirstOrDefault(o => o.Name.Equals(textStyleStr, StringComparison.CurrentCultureIgnoreCase));
                }
            }

            return result;
        }

        public static List<IPropertyTextStyle> TextStyleDefinitionList { get => _textStyleDefinitionList; set => _textStyleDefinitionList = value; }

        public string LastSelectedTextStyleDefinition { get => _lastSelectedTextStyleDefinition; set => _lastSelectedTextStyleDefinition = value; }

        public void UpdatePopUp(IPropertyTextStyle selectedTextStyleDefinition = null, List<IPropertyTextStyle> textStyleDefinitionList = null, bool insideCheckLoaded = false)
        {
            _isUpdating = true;
            // A null argument keeps the current static list, so the SelectedTextStyle setter only
            // reselects among existing items.
            if (textStyleDefinitionList != null)
            {
                TextStyleDefinitionList = textStyleDefinitionList;
            }

            // Cleared even when no list is set, which leaves the dropdown empty.
            _cbeGeneralTextStyle.Properties.Items.Clear();
            if (TextStyleDefinitionList != null)
            {
                var curItem = 0;
                foreach (var textStyleDefinition in _textStyleDefinitionList)
                {
                    _cbeGeneralTextStyle.Properties.Items.Add(new ComboBoxItem(textStyleDefinition.Name));
                    curItem++;
                }
            }

            // Only the name is assigned; it is not checked against the items here, and null shows
            // the NullText prompt.
            _cbeGeneralTextStyle.EditValue = selectedTextStyleDefinition?.Name;
            // CheckLoaded handlers can pass insideCheckLoaded as true to call back in without
            // raising the event again.
            if (!insideCheckLoaded)
            {
                RaiseCheckLoaded(selectedTextStyleDefinition);
            }

            _isUpdating = false;
        }

        private void OnTextStyleComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isUpdating)
            {
                // Records the item's display text, not the style object.
                _lastSelectedTextStyleDefinition = (sender as DevExpress.XtraEditors.ComboBoxEdit)?.SelectedItem?.ToString();
            }
        }

        public void RaiseCheckLoaded(IPropertyTextStyle selectedTextStyleDefinition = null)
        {
            // A null style raises nothing, so clearing the selection never fires CheckLoaded.
            if (selectedTextStyleDefinition != null)
            {
                CheckLoaded?.Invoke(this, EventArgs.Empty);
            }
        }


        private void OnTextStyleComboBoxEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Of the two buttons added in InitializeComponent, only Delete is handled; the Combo
            // button keeps its default dropdown behaviour.
            if (e.Button != null && e.Button.Kind == ButtonPredefines.Delete)
            {
                _isUpdating = true;
                (sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue = null;
                _lastSelectedTextStyleDefinition = null;
                _isUpdating = false;
            }
        }

        /// <summary>
        /// Die Popup-Window initialisieren
        /// </summary>
        /// <param name="storedTextStyle"></param>
        public void SetProperty(IPropertyTextStyle storedTextStyle)
        {
            UpdatePopUp(selectedTextStyleDefinition: storedTextStyle);
        }

        /// <summary>
        /// Den editierten Wert des Propertys an aufrufende Komponente zurück übermitteln
        /// </summary>
        /// <param name="editPropertyTextStyle">Liefert den Wert für die <see cref="IPropertyTextStyle"/> zurück.</param>
        /// <returns>Wenn ein Textstil eingestellt wurde, wird true zurück geliefert ansonsten false.</returns>
        public bool GetProperty(out IPropertyTextStyle editPropertyTextStyle)
        {
            // Resolved against the current static list, so a name missing from it yields false.
            editPropertyTextStyle = SelectedTextStyle;

            return editPropertyTextStyle != null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _cbeGeneralTextStyle = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)_cbeGeneralTextStyle.Properties).BeginInit();
            SuspendLayout();
            // 
            // _cbeGeneralTextStyle
            // 
            _cbeGeneralTextStyle.Dock = DockStyle.Fill;
            _cbeGeneralTextStyle.Location = new System.Drawing.Point(1, 1);
            _cbeGeneralTextStyle.Margin = new Padding(0);
            _cbeGeneralTextStyle.MinimumSize = new System.Drawing.Size(100, 20);
            _cbeGeneralTextStyle.Name = "_cbeGeneralTextStyle";
            _cbeGeneralTextStyle.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Delete)
            });
            _cbeGeneralTextStyle.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeGeneralTextStyle.Size = new System.Drawing.Size(100, 20);
            _cbeGeneralTextStyle.TabIndex = 0;
            // 
            // PropertyTextStyleDropdown
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_cbeGeneralTextStyle);
            MinimumSize = new System.Drawing.Size(100, 22);
            Name = "PropertyTextStyleDropdown";
            Padding = new Padding(1);
            Size = new System.Drawing.Size(100, 22);
            ((System.ComponentModel.ISupportInitialize)_cbeGeneralTextStyle.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
