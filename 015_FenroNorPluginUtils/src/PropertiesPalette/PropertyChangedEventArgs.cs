/*
 * Carries the changed palette row and, optionally, the id of the related Tag or PnPID entry that
 * was picked.
 */
using System;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public class PropertyChangedEventArgs : EventArgs
	{
		public CommonPropertyRow CommonRow { get; private set; }

		public IObjectId AutocadIdForSelectedRelatedTagOrPid { get; set; }

		public PropertyChangedEventArgs(CommonPropertyRow commonRow)
		{
			CommonRow  = commonRow;
			// Starts as null; the raiser sets it only when a related entry was selected.
			AutocadIdForSelectedRelatedTagOrPid = null;
		}
	}
}
