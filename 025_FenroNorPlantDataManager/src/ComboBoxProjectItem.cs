/*
 * Combo box entry for a project, keeping the value, display text and tooltip in their own fields
 * alongside the base item.
 */
using System;
using System.IO;
using DevExpress.XtraEditors.Controls;

namespace FenroNor.PlantDataManager
{
    public class ComboBoxProjectItem : ImageComboBoxItem
    {
        private readonly string _value;
        private readonly string _displayValue;
        private readonly string _tooltip;
        private readonly int _imageIndex;

        public ComboBoxProjectItem(string value, string displayValue, string tooltip, int imageIndex = -1 ) : base(displayValue, value, imageIndex)
        {
            this._value = value;
            this._displayValue = displayValue;
            // When the tooltip equals the value, such as a full file path, only its directory part
            // is shown. A null value throws here.
            if ( value.Equals(tooltip))
            {
                tooltip = Path.GetDirectoryName(tooltip);
            }
            
            this._tooltip = tooltip;
            this._imageIndex = imageIndex;
        }

        public string Value
        {
            get
            {
                if (string.IsNullOrEmpty(_value))
                {
                    return _value;
                }
                return _value.ToString();
            }
        }

        public string DisplayValue => _displayValue;

        public string Tooltip => _tooltip;

        /// <summary>
        /// The display text is returned, so the item shows its display name wherever it is rendered
        /// as text.
        /// </summary>
        public override string ToString()
        {
            return _displayValue;
        }
    }
}
