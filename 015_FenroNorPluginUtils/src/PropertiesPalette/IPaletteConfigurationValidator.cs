/*
 * Validates a new tab, or a new group inside a tab, for a palette category and class name; neither
 * method returns a value.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IPaletteConfigurationValidator
	{
		void ValidateNewTab(PaletteConfigurationCategory category, string className, string tabName);
		void ValidateNewGroup(PaletteConfigurationCategory category, string className, string tabName, string groupName);
	}
}
