/*
 * Pairs an object id with a background colour and a value read through GetValue.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using System.Drawing;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface ITagEditInfo
	{
		IObjectId ObjectId { get; }
		Color BackColor { get; }
		object GetValue();
	}
}
