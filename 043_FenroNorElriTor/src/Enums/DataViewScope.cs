/*
 * Data view scopes: a single drawing or the whole project.
 */
namespace FenroNor.ElriTor.Enums
{
    public enum DataViewScope
    {
        Drawing,
        Project
    }
}
