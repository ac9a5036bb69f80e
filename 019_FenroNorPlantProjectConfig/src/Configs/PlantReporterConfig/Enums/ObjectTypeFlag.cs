using System;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;

/// <summary>
/// Represents flag for type of object.
/// </summary>
[Flags]
public enum ObjectTypeFlag
{
    None = 0,

    /// <summary>
    /// Placed graphical object flag (P&ID objects, ...).
    /// </summary>
    Placed = 1,

    /// <summary>
    /// NON Graphical objects flags (Equipment definitions, ...).
    /// </summary>
    NonGraphicalNotPlaced = 2,

    /// <summary>
    /// Graphical objects flags (P&ID objects definition, ...).
    /// </summary>
    GraphicalNotPlaced = 4
}
