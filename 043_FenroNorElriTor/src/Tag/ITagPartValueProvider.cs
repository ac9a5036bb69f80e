/*
 * Gives the TagPartValue for one object's tag part from its current text.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor.Tag
{
    public interface ITagPartValueProvider
    {
        TagPartValue GetValue(PlantObjectId objId, TagPart tagPart, string currentTagPartValue);
    }
}
