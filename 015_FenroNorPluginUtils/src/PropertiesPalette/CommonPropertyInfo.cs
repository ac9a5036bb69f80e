/*
 * Merges the property data of one or more selected objects into one editor row description. The
 * list constructor seeds every field from the first PropertyInfo, then folds in each further
 * entry: shared values fall back to a "varies" marker, distinct values are collected, picklists
 * that disagree are dropped, and colors, read-only flags and tooltips are combined. After the loop
 * the picklist and the collected values are sorted, and the tooltip is rebuilt to list the
 * existing values. The parameterless constructor, or the list constructor given null or an empty
 * list, produces an unloaded instance with empty defaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Holds the relevant properties of the properties of the selected objects.
    /// Used to display properties at the Properties Editor.
    /// </summary>
    public class CommonPropertyInfo
    {
        /// <summary>
        /// Orders picklist items by display text using PicklistValueComparer. A null item sorts
        /// before any non-null item, and two nulls compare equal.
        /// </summary>
        private class PicklistItemComparer : IComparer<PickListItem>
        {
            public int Compare(PickListItem x, PickListItem y)
            {
                if (x != null && y != null)
                    return new PicklistValueComparer().Compare(x.DisplayText, y.DisplayText);

                if (x == null && y != null)
                    return -1;

                if (x != null && y == null)
                    return 1;

                return 0;
            }
        }

        public CommonPropertyInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Count ends equal to list.Count, so callers can tell how many objects fed the merge.
        /// </summary>
        public CommonPropertyInfo(List<PropertyInfo> list)
        {
            InitializeWithList(list);
        }

        #region Properties
        public bool IsLoaded { get; private set; }
        public int Count { get; private set; }
        public string PropertyName { get; private set; }
        public string PropertyValue { get; private set; }
        public AcquisitionMode AcquisitionMode { get; private set; }
        public string AcquisitionSource { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsSystem { get; private set; }
        public bool IsTag { get; private set; }
        public bool IsRelatedTag { get; private set; }
        public bool IsRelatedPid { get; private set; }
        public bool IsPickList { get; private set; }
        public List<PickListItem> PickListItems { get; private set; }
        public bool RestrictToPickListItems { get; private set; }
        public bool ShowEmptyPickListItem { get; private set; }
        public Type DataType { get; private set; }
        public Color BackColor { get; private set; }
        public Color FontColor { get; private set; }
        public string Tooltip { get; private set; }
        public bool IsMultiValue { get; private set; }
        public List<string> MultiValueList { get; private set; }
        public bool IsMultiAcquisitionMode { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Delegates to the palette configuration using only PropertyName, so the answer is the
        /// same for one object or a merged selection.
        /// </summary>
        public AcadPropertyType? CheckIfPropertyIsGeneral()
        {
            return PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadPropertiesExtension.CheckIfPropertyIsGeneral(PropertyName);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Empty state used when nothing is loaded. DataType, the colors, the tooltip and the
        /// multi-value fields keep their type defaults (null, Color.Empty, false).
        /// </summary>
        private void Initialize()
        {
            IsLoaded = false;
            Count = 0;
            PropertyName = string.Empty;
            PropertyValue = string.Empty;
            AcquisitionMode = AcquisitionMode.None;
            AcquisitionSource = string.Empty;
            IsReadOnly = false;
            IsSystem = false;
            IsTag = false;
            IsRelatedTag = false;
            IsRelatedPid = false;
            IsPickList = false;
            PickListItems = new List<PickListItem>();
            RestrictToPickListItems = false;
            ShowEmptyPickListItem = true;
        }

        /// <summary>
        /// Copies a single PropertyInfo, always resetting IsRelatedTag and IsRelatedPid to false.
        /// Each picklist pair becomes a PickListItem built from its key and then its value.
        /// </summary>
        private void InitializeWithInfo(PropertyInfo info)
        {
            IsLoaded = true;
            Count = 1;
            PropertyName = info.PropertyName;
            PropertyValue = info.PropertyValue;
            AcquisitionMode = info.AcquisitionMode;
            AcquisitionSource = info.AcquisitionSource;
            IsReadOnly = info.IsReadOnly;
            IsSystem = info.IsSystem;
            IsTag = info.IsTag;
            IsRelatedTag = false;
            IsRelatedPid = false;
            RestrictToPickListItems = info.RestrictToPickListItems;
            ShowEmptyPickListItem = info.ShowEmptyPickListItem;
            IsPickList = info.IsPickList;
            PickListItems = new List<PickListItem>();
            if (info.PickListValues != null)
            {
                for (int i = 0; i < info.PickListValues.Count; i++)
                {
                    var keyValuePair = info.PickListValues[i];
                    PickListItems.Add(new PickListItem(keyValuePair.Key, keyValuePair.Value));
                }
            }

            // Only picklists are sorted, so other items keep their source order. PickListItems was
            // just created, so it is not null here.
            if (IsPickList && PickListItems != null)
                PickListItems.Sort(new PicklistItemComparer());

            DataType = info.DataType;
            BackColor = info.BackColor;
            FontColor = info.FontColor;
            Tooltip = info.Tooltip;
        }

        private void InitializeWithList(List<PropertyInfo> list)
        {
            // Null or empty input falls back to Initialize, so IsLoaded stays false.
            if (list == null || list.Count == 0)
            {
                Initialize();
                return;
            }
            // The first entry becomes the baseline that every later entry is compared against.
            InitializeWithInfo(list[0]);
            Count = list.Count;

            // IsReadOnly is disabled for properties of type Tag so that 
            // the value can be changed with the Associate Tag/Block command.
            // However it shouldn't be editable in the Properties Editor if 
            // multiple tags are selected since this can cause accidental value
            // changes.
            if (IsTag && list.Count > 1)
            {
                IsReadOnly = true;
            }

            // Starts at 1 because list[0] is already the baseline.
            for (int i = 1; i < list.Count; i++)
            {
                var info = list[i];

                //check if multivalue
                if (!string.Equals(PropertyValue, info.PropertyValue)
                    || IsTag)
                {
                    IsMultiValue = true;
                    // The list is seeded once with the baseline value, using the localized empty
                    // marker when that value is null or empty; for example, "" followed by "B"
                    // yields [empty marker, "B"].
                    if (MultiValueList == null)
                    {
                        MultiValueList = new List<string>();

                        if (!string.IsNullOrEmpty(PropertyValue))
                        {
                            MultiValueList.Add(PropertyValue);
                        }
                        else
                        {
                            MultiValueList.Add(PlantToolsResources.PropertiesPalette_Empty);
                        }
                    }
                    if (!string.IsNullOrEmpty(info.PropertyValue))
                    {
                        if (!MultiValueList.Contains(info.PropertyValue))
                            MultiValueList.Add(info.PropertyValue);
                    }
                    else
                    {
                        if (!MultiValueList.Contains(PlantToolsResources.PropertiesPalette_Empty))
                        {
                            MultiValueList.Add(PlantToolsResources.PropertiesPalette_Empty);
                        }
                    }

                    PropertyValue = PlantToolsResources.Varies;
                }

                //multiple AcquisitionModes selected
                if (AcquisitionMode != info.AcquisitionMode)
                {
                    AcquisitionMode = AcquisitionMode.None;
                    IsMultiAcquisitionMode = true;
                }

                if (!string.Equals(AcquisitionSource, info.AcquisitionSource))
                    AcquisitionSource = PlantToolsResources.Varies;

                // One read-only entry makes the whole merged row read-only.
                if (info.IsReadOnly)
                    IsReadOnly = true;

                // The picklist survives only if every entry is a picklist with the same key/value
                // pairs as the current items. IsPickList is only ever set to false inside this
                // loop, so once dropped it stays off.
                if (!info.IsPickList ||
                    !ArePickListsEquivalent(PickListItems, info.PickListValues))
                {
                    IsPickList = false;
                    PickListItems.Clear();
                }

                // Differing colors fall back to Color.Empty, so no object-specific color is shown.
                if (BackColor != info.BackColor)
                    BackColor = Color.Empty;

                if (FontColor != info.FontColor)
                    FontColor = Color.Empty;

                // Non-empty tooltips are joined in selection order with a blank line between them;
                // identical tooltips are repeated.
                if (!string.IsNullOrEmpty(Tooltip))
                {
                    if (!string.IsNullOrEmpty(info.Tooltip))
                        Tooltip += "\n\n" + info.Tooltip;
                }
                else
                    Tooltip = info.Tooltip;
            }

            if (IsPickList && PickListItems != null)
                PickListItems.Sort(new PicklistItemComparer());

            if (IsMultiValue && MultiValueList != null)
            {
                // Values sort with the same comparer used for picklist text. The empty marker is
                // then moved to the front, wherever it sorted.
                MultiValueList.Sort(new PicklistValueComparer());

                if (MultiValueList.Contains(PlantToolsResources.PropertiesPalette_Empty))
                {
                    MultiValueList.Remove(PlantToolsResources.PropertiesPalette_Empty);
                    MultiValueList.Insert(0, PlantToolsResources.PropertiesPalette_Empty);
                }
                // The tooltip becomes a header line, then one line per distinct value, then any
                // merged tooltip after a blank line. If the picklist survived, a value that
                // matches an item key is shown by that item's display text; other values are shown
                // as stored.
                StringBuilder sb = new StringBuilder();
                sb.Append(PlantToolsResources.PropertiesPalette_ExistingValues);
                foreach (var value in MultiValueList)
                {
                    sb.Append("\n");
                    var valueToDisplay = value;
                    if (!string.IsNullOrEmpty(value) && IsPickList && PickListItems != null)
                    {
                        foreach (var item in PickListItems)
                        {
                            if (item.Key == value)
                            {
                                valueToDisplay = item.DisplayText;
                                break;
                            }
                        }
                    }
                    sb.Append(valueToDisplay);
                }
                if (!string.IsNullOrEmpty(Tooltip))
                {
                    sb.Append("\n\n");
                    sb.Append(Tooltip);
                }
                Tooltip = sb.ToString();
            }
        }

        /// <summary>
        /// Compares by key and value while ignoring order: the counts must match and each item of
        /// list1 must appear in list2. Both null counts as equal; exactly one null counts as
        /// different.
        /// </summary>
        private static bool ArePickListsEquivalent(List<PickListItem> list1, List<KeyValuePair<string, string>> list2)
        {
            if (list1 == null && list2 == null)
                return true;

            if ((list1 == null && list2 != null) ||
                (list1 != null && list2 == null))
                return false;

            if (list1.Count != list2.Count)
                return false;

            foreach (var item1 in list1)
            {
                bool found = false;
                foreach (var item2 in list2)
                {
                    if (string.Equals(item1.Key, item2.Key) &&
                        string.Equals(item1.Value, item2.Value))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return false;
            }

            return true;
        }
        #endregion
    }
}
