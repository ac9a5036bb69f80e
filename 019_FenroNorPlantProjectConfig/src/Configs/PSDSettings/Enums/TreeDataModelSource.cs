namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;

/// <summary>
/// Represents the tree data model source.
/// </summary>
public enum TreeDataModelSource
{
    /// <summary>
    /// Represents P&ID classes.
    /// </summary>
    Pid,

    /// <summary>
    /// Represents Plant3D classes.
    /// </summary>
    P3d,

    /// <summary>
    /// Represents P&ID and Plant3D classes of opened project drawings.
    /// </summary>
    Project,

    /// <summary>
    /// Represents P&ID or Plant3D classes of opened drawing.
    /// </summary>
    CurrentDrawing
}
