namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;

/// <summary>
/// Represents the mode for defining classes for a project query.
/// </summary>
public enum ProjectQueryClassMode
{
    /// <summary>
    /// P&ID classes.
    /// </summary>
    Pid,

    /// <summary>
    /// Plant 3D classes.
    /// </summary>
    P3d,
        FilteredObjects,
    }
