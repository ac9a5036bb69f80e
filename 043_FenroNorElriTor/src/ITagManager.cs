/*
 * Answers tag-existence and tag-uniqueness queries for a class or an object, and exposes the
 * tag-part value provider and the autogen property provider.
 */
using System.Collections.Generic;
using FenroNor.ElriTor.Tag;

namespace FenroNor.ElriTor
{
   public interface ITagManager
   {
		List<ObjectTagInfo> GetExistingTags(string className, PlantObjectId excludedObject);
		bool IsTagUnique(PlantObjectId objId, string tagValue);
		ITagPartValueProvider TagPartValueProvider { get; }
        IAutogenPropertyProvider AutogenPropertyProvider { get; }
	}
}
