/*
 * Two row kinds: Group is zero and Property is one.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{
    public enum RowTypes
    {
        Group,
        Property
    }
}
