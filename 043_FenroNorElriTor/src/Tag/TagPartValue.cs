/*
 * Holds a fetched tag-part value with its property name and source object.
 */
namespace FenroNor.ElriTor.Tag
{
    public class TagPartValue
    {
        public object Value { get; set; }

        public string PropertyName { get; set; }

        public PlantObjectId SourceObject { get; set; }
    }
} // namespace
