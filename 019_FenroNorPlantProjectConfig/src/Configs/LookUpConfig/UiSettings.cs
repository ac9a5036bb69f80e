/*
 * Holds display options for a DevExpress editor, defaulting to 8 drop-down rows, StartsWith
 * filtering, AutoFilter search and a visible header, with text edit and null values off. Four
 * XmlIgnore dictionaries map the filter and search modes to localized resource strings and back,
 * so only the six properties are serialized. Copy, Compare, Equals and the operators treat two
 * instances as equal when all six properties match. UDLSLSettings compares its UiSettings through
 * ==.
 */
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "UiSettings")]
    public class UiSettings
    {

        private int _dropDownRows = 8;
        private PopupFilterMode _popupFilterMode = PopupFilterMode.StartsWith;
        private SearchMode _searchMode = SearchMode.AutoFilter;
        private bool _allowTextEdit;
        private bool _allowNullValue;
        private bool _showHeader = true;

        /// <summary>
        /// Only three SearchMode values have entries; looking up any other value with the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly Dictionary<SearchMode, string> PopupSearchModeDictMS = new Dictionary<SearchMode, string>
        {
            {SearchMode.OnlyInPopup, PlantToolsResources.UiSettings_SearchMode_OnlyInPopup },
            {SearchMode.AutoComplete, PlantToolsResources.UiSettings_SearchMode_AutoComplete },
            {SearchMode.AutoFilter, PlantToolsResources.UiSettings_SearchMode_AutoFilter },
        };

        /// <summary>
        /// Keyed by resource text, so the localized strings must differ. A duplicate key makes the
        /// initializer throw ArgumentException when an instance is created.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly Dictionary<string, SearchMode> PopupSearchModeDictSM = new Dictionary<string, SearchMode>
        {
            {PlantToolsResources.UiSettings_SearchMode_OnlyInPopup, SearchMode.OnlyInPopup },
            {PlantToolsResources.UiSettings_SearchMode_AutoComplete, SearchMode.AutoComplete  },
            {PlantToolsResources.UiSettings_SearchMode_AutoFilter, SearchMode.AutoFilter },
        };

        /// <summary>
        /// Only Contains and StartsWith are mapped, which covers the StartsWith default above.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly Dictionary<PopupFilterMode, string> PopupFilterModeDictMS = new Dictionary<PopupFilterMode, string>
        {
            {PopupFilterMode.Contains, PlantToolsResources.UiSettings_PopupFilterMode_Contains },
            {PopupFilterMode.StartsWith, PlantToolsResources.UiSettings_PopupFilterMode_StartsWith },
        };

        [System.Xml.Serialization.XmlIgnore]
        public readonly Dictionary<string, PopupFilterMode> PopupFilterModeDictSM = new Dictionary<string, PopupFilterMode>
        {
            {PlantToolsResources.UiSettings_PopupFilterMode_Contains, PopupFilterMode.Contains },
            {PlantToolsResources.UiSettings_PopupFilterMode_StartsWith, PopupFilterMode.StartsWith },
        };

        public int DropDownRows
        {
            get { return _dropDownRows; }
            set { _dropDownRows = value; }
        }

        public PopupFilterMode PopupFilterMode
        {
            get { return _popupFilterMode; }
            set { _popupFilterMode = value; }
        }

        public SearchMode SearchMode
        {
            get { return _searchMode; }
            set { _searchMode = value; }
        }

        public bool AllowTextEdit
        {
            get { return _allowTextEdit; }
            set { _allowTextEdit = value; }
        }

        public bool AllowNullValue
        {
            get { return _allowNullValue; }
            set { _allowNullValue = value; }
        }
        
        public bool ShowHeader
        {
            get => _showHeader;
            set => _showHeader = value;
        }

        /// <summary>
        /// The new instance builds its own dictionaries, and all six properties are value types, so
        /// the copy shares nothing with the original.
        /// </summary>
        public UiSettings Copy()
        {
            return new UiSettings
            {
                DropDownRows = this.DropDownRows,
                PopupFilterMode = this.PopupFilterMode,
                SearchMode = this.SearchMode,
                AllowTextEdit = this.AllowTextEdit,
                AllowNullValue = this.AllowNullValue,
                ShowHeader = this.ShowHeader
            };
        }

        public bool Compare(UiSettings second)
        {
            // Casting to object bypasses the overloaded ==, which would recurse into Equals and
            // Compare.
            if ((object)second == null)
            {
                return false;
            }
            return (this.DropDownRows == second.DropDownRows && this.PopupFilterMode == second.PopupFilterMode 
                && this.SearchMode == second.SearchMode && this.AllowTextEdit == second.AllowTextEdit
                && this.AllowNullValue == second.AllowNullValue
                && this.ShowHeader == second.ShowHeader);
        }

        /// <summary>
        /// Both null gives true and one null gives false. Otherwise both are cast, so an argument
        /// of another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((UiSettings)first).Compare((UiSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            // Type-checked, so an argument of any other type gives false instead of throwing.
            return second is UiSettings && this.Compare((UiSettings)second);
        }

        /// <summary>
        /// Routes through the static Equals, so two null operands compare equal.
        /// </summary>
        public static bool operator ==(UiSettings first, UiSettings second) => Equals((object)first, (object)second);

        public static bool operator !=(UiSettings first, UiSettings second) => !Equals((object)first, (object)second);

        /// <summary>
        /// With the default DropDownRows of 8, the first step is 21 ^ 8 = 29, then 29 * 3 = 87 is
        /// XORed with the PopupFilterMode hash, and so on. Int hashes equal the value, and bool
        /// hashes are 1 for true and 0 for false.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((7 * 3 ^ this.DropDownRows.GetHashCode()) * 3 ^ 
                this.PopupFilterMode.GetHashCode()) * 3 ^ this.SearchMode.GetHashCode()) * 3 ^ 
                this.AllowTextEdit.GetHashCode()) * 3 ^ this.AllowNullValue.GetHashCode()) * 3 ^ this.ShowHeader.GetHashCode(); 
        }
    }
}
