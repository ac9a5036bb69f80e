/*
 * A combo box entry that keeps a value, a display text, an optional tooltip and an icon index, and
 * passes the display text, value and icon index to the DevExpress image item base. When the
 * tooltip equals the value, only the directory part of it is kept, so an entry whose value is a
 * file path shows its folder. ToString returns the display text.
 */
using System.IO;
using DevExpress.XtraEditors.Controls;

namespace FenroNor.PlantReporter
{
    public class ComboBoxProjectItem : ImageComboBoxItem
    {
        private readonly string _value;
        private readonly string _displayValue;
        private readonly string _tooltip;
        private readonly int _imageIndex;

        /// <summary>A fixed entry of the list (a command or a group header) with no tooltip.</summary>
        public ComboBoxProjectItem(string value, string displayValue) : this(value, displayValue, null)
        {
        }

        /// <summary>A fixed entry of the list with its icon and no tooltip.</summary>
        public ComboBoxProjectItem(string value, string displayValue, int image) : this(value, displayValue, null, image)
        {
        }

        public ComboBoxProjectItem(string value, string displayValue, string tooltip, int imageIndex = -1) : base(displayValue, value, imageIndex)
        {
            _value = value;
            _displayValue = displayValue;
            // Example: value and tooltip both C:\Plant\Proj\Project.xpj give the tooltip
            // C:\Plant\Proj; any other tooltip, including null, is stored as given.
            _tooltip = value.Equals(tooltip) ? Path.GetDirectoryName(tooltip) : tooltip;
            _imageIndex = imageIndex;
        }

        public string Value
        {
            get
            {
                // A null or empty value is returned unchanged; otherwise ToString on a string
                // returns that same string.
                if (string.IsNullOrEmpty(_value))
                    return _value;

                return _value.ToString();
            }
        }

        public string DisplayValue
        {
            get
            {
                return _displayValue;
            }
        }

        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
        }

        public override string ToString()
        {
            return _displayValue;
        }
    }
}
