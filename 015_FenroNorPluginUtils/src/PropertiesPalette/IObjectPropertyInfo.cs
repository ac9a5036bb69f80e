/*
 * Exposes a PropertyInfo and a LoadPropertyInfo call that takes no arguments.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IObjectPropertyInfo
	{
		PropertyInfo Property { get; }

		void LoadPropertyInfo();
	}
}
