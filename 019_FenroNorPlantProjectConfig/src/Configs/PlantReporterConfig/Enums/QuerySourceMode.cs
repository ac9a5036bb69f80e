namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;

/// <summary>
/// Represents the mode for defining the source for Query.
/// </summary>
public enum QuerySourceMode
{
    /// <summary>
    /// Standard, meaning user has to select one or more drawings as a source for Query.
    /// </summary>
    Standard,

    /// <summary>
    /// Project mode, meaning a source for Query is an active project.
    /// </summary>
    Project
}
