/*
 * Names four sides: Left and Right, then Up and Down.
 */
namespace FenroNor.PlantSpecDriven
{
    internal enum Side
    {
        Left,
        Right,
        Up,
        Down
    }
}
