/*
 * Explicit values 0, 1 and 2, so None is the default.
 */
namespace FenroNor.ElriTor.Tag
{
    public enum AutoGenPropertyType
    {
        None = 0,
        Project = 1,
        Drawing = 2
    }
}
