/*
 * Exposes a list of id-value pairs, a setter for the group's selected pair and an update call.
 */
using System.Collections.Generic;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface ITagOrIdListAccessor
	{
		List<ObjectIdValuePair> RelatedTagOrIdSelectionList { get; }
		void SetGroupSelectedObject(ObjectIdValuePair value);
		void UpdateTagOrIdList();
	}
}
