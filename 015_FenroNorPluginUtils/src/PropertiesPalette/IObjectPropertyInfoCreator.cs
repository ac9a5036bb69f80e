/*
 * Builds an IObjectPropertyInfo from an object id and property name; CanCreate checks the same
 * pair.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IObjectPropertyInfoCreator
	{
		IObjectPropertyInfo Create(IObjectId id, string propertyName);
		bool CanCreate(IObjectId id, string propertyName);
	}
}
