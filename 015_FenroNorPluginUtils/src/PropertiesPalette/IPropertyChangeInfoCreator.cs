/*
 * Extends the info creator with change tracking. It reports whether a property changed since
 * creation, giving value and mode as out strings, and returns history tables, row GUIDs and change
 * rows grouped by key.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IPropertyChangeInfoCreator : IObjectPropertyInfoCreator
	{
		bool IsChangedSinceCreated(IObjectId id, string propertyName, out string propertyValue, out string propertyAcquisitionModeValue);
		DataTable GetPropertyChangeHistory(IObjectId id, string propertyName);
		string[] GetRowGuidsWithChangeHistory();
		Dictionary<string, List<PropertyChangeRow>> GetPropertyChangeRows(IObjectId[] ids);
	}
}
