/*
 * Looks up picklists and picklist items by name or value, ignoring case under the invariant
 * culture, and copies a picklist into a plain list of value and description pairs.
 */
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	public static class PicklistUtils
	{
		/// <summary>
		/// Returns the first item whose Value matches, or null when none does. If two values differ
		/// only in case, the earlier one wins.
		/// </summary>
		public static PnPPicklistItem GetPicklistItem(PnPPicklist list, string picklistItemName)
		{
			foreach (var picklistItem in list)
			{
				if (string.Equals(picklistItem.Value, picklistItemName, System.StringComparison.InvariantCultureIgnoreCase))
				{
					return picklistItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Uses the same first-match, case-insensitive rule on picklist names, and returns null
		/// when no picklist has that name.
		/// </summary>
		public static PnPPicklist GetPicklist(PnPPicklistCollection list, string picklistName)
		{
			foreach (var picklist in list)
			{
				if (string.Equals(picklist.Name, picklistName, System.StringComparison.InvariantCultureIgnoreCase))
				{
					return picklist;
				}
			}

			return null;
		}

		public static List<SLValue> PickListToSLValueList(PnPPicklist pickList)
		{
			var values = new List<SLValue>();
			foreach (var item in pickList)
			{
				var value = new SLValue();
				value.Value = item.Value;
				value.Description = item.Description;
				values.Add(value);
			}

			return values;
		}
	}
}
