/*
 * Reordering moves: to the top, one up, one down, to the bottom.
 */
namespace FenroNor.ElriTor.Enums
{
    public enum ReArrangeKey
    {
        Top,
        Up,
        Down,
        Bottom
    }
}
