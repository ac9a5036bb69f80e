using System;

namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Values are powers of two so they can be combined, for example 3 means placed plus not placed
    /// non graphical objects.
    /// </summary>
    [Flags]
    public enum DataViewObjectType
    {
        Placed = 1,
        NonGraphicalNotPlaced = 2,
        GraphicalNotPlaced = 4,
        // Kinds of not placed objects a view can be narrowed to:
        Equipment = 8,
        Pipeline = 16,
        PipingNetwork = 32,
        None = 0,
        // Every kind of object: placed and not placed ones.
        All = Placed | NonGraphicalNotPlaced | GraphicalNotPlaced
    }
}
