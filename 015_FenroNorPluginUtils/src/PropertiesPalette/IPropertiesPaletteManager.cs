/*
 * Declares palette services: saving a handler as the project configuration, creating a settings
 * handler, creating a P3D connector class, and looking up class settings.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public interface IPropertiesPaletteManager
	{
		void SaveCurrentProjectPaletteConfiguration(PaletteConfigurationBaseHandler handler);
		PaletteConfigurationBaseHandler CreatePaletteConfigurationHandlerForSettings();
		IClassDefinition CreateP3DConnectorClass();
		ClassConfiguration GetAvailableClassSettings(PaletteConfigurationCategory category, string className);
	}
}
