namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;

/// <summary>
/// Represents the mode for defining linking for a project query.
/// </summary>
public enum ProjectQueryLinkMode
{
    /// <summary>
    /// Simple mode defines only link from plant object to base record.
    /// </summary>
    Simple,

    /// <summary>
    /// Complex mode defines link from plant object to base record
    /// and link from base record to related records.
    /// </summary>
    Complex
}
