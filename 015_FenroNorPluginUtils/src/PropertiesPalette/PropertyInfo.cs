/*
 * Describes one property as shown in the palette: its value, how it is acquired, its read-only and
 * pick-list settings, its data type and its display colours. The constructor gives every string
 * and list a non-null default, so callers can read them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class PropertyInfo
    {
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
        public AcquisitionMode AcquisitionMode { get; set; }
        public string AcquisitionSource { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsSystem { get; set; }
        public bool IsTag { get; set; }
        public bool IsPickList { get; set; }
        public List<KeyValuePair<string, string>> PickListValues { get; set; }
        public bool RestrictToPickListItems { get; set; }
        public bool ShowEmptyPickListItem { get; set; }
        public Type DataType { get; set; }
        public Color BackColor { get; set; }
        public Color FontColor { get; set; }
        public string Tooltip { get; set; }

        public PropertyInfo()
        {
            PropertyName = string.Empty;
            PropertyValue = string.Empty;
            AcquisitionMode = AcquisitionMode.None;
            AcquisitionSource = string.Empty;
            IsReadOnly = false;
            IsTag = false;
            IsPickList = false;
            // A new empty list, not null, so entries can be added straight away.
            PickListValues = new List<KeyValuePair<string, string>>();
            // Values are treated as strings unless a caller sets another type.
            DataType = typeof(string);
            // Pick lists show a blank entry and accept free text unless this is changed. IsSystem,
            // BackColor, FontColor and Tooltip keep their language defaults.
            ShowEmptyPickListItem = true;
            RestrictToPickListItems = false;
        }


        public override string ToString()
        {
            return string.Format("{0}, <{1}>, <{2}>, <{3}>", base.ToString(), PropertyName, PropertyValue, DataType);
        }
    }
}
