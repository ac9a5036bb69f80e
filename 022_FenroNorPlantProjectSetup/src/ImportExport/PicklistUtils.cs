/*
 * Helpers that search Plant project picklists by name and turn picklist items into selection list
 * values.
 */
using System.Collections.Generic;

using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Provides some utility methods for manipulating picklists.
    /// </summary>
    internal static class PicklistUtils
    {
        /// <summary>
        /// Returns the first item whose Value equals the name, ignoring case under invariant
        /// culture rules, or null when none matches; "steel" finds an item stored as "STEEL".
        /// </summary>
        internal static PnPPicklistItem GetPicklistItem(PnPPicklist list, string picklistItemName)
        {
            foreach (PnPPicklistItem item in list)
            {
                if (string.Equals(item.Value, picklistItemName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same first-match, case-insensitive search as GetPicklistItem, but over picklists by
        /// Name; returns null when absent.
        /// </summary>
        internal static PnPPicklist GetPicklist(PnPPicklistCollection list, string picklistName)
        {
            foreach (PnPPicklist picklist in list)
            {
                if (string.Equals(picklist.Name, picklistName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return picklist;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies each item's Value and Description in enumeration order; an empty picklist yields
        /// an empty list.
        /// </summary>
        internal static List<SLValue> PickListToSLValueList(PnPPicklist pickList)
        {
            List<SLValue> result = new List<SLValue>();

            foreach (PnPPicklistItem pickListItem in pickList)
            {
                SLValue value = new SLValue() { Value = pickListItem.Value, Description = pickListItem.Description };
                result.Add(value);
            }

            return result;
        }
    }
}
