/*
 * Opens an assign-tag dialog for one object id and returns a bool.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IOpenTag
	{
		bool OpenAssignTagDialog(IObjectId id);
	}
}
