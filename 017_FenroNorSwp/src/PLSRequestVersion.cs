/*
 * CurrentVersion is an alias of V3, so both equal 2.
 */
namespace FenroNor.Swp
{
    public enum PLSRequestVersion
    {
        V1 = 0,
        V2 = 1,
        V3 = 2,
        CurrentVersion = V3
    }
}
