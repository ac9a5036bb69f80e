namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;

/// <summary>
/// Represents a type of query.
/// </summary>
public enum QueryType
{
    /// <summary>
    /// P&ID class query type.
    /// </summary>
    PIDClasses,

    /// <summary>
    /// Drawings query type.
    /// </summary>
    Drawings,

    /// <summary>
    /// Plant3D class query type.
    /// </summary>
    Plant3DClasses,

    /// <summary>
    /// Revisions query type.
    /// </summary>
    Revisions
}
