/*
 * For a list of ids, returns related objects of a named class plus an out dictionary of related
 * ids per base id.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using System.Collections.Generic;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IRelatedObjectsAccessor
	{
		List<IObjectId> GetRelatedObjects(List<IObjectId> idList, string relatedClassName, out Dictionary<IObjectId, List<IObjectId>> relatedIdsPerBaseId);
	}
}
