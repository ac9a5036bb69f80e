/*
 * Property kinds, with None first as the zero default value.
 */
namespace FenroNor.ElriTor.Enums
{
    public enum PropertyType
    {
        None,
        Autocad,
        Drawing,
        Property
    }
}
