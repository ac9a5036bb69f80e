/*
 * Versions count from zero, and CurrentVersion shares V3's value of 2.
 */
namespace FenroNor.Swp
{
    public enum RequestVersion
    {
        V1 = 0,
        V2 = 1,
        V3 = 2,
        CurrentVersion = V3
    }
}
