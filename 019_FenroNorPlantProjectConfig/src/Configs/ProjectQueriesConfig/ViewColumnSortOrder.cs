using System;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;

/// <summary>
/// Represents the sorting order.
/// </summary>
[Serializable]
public enum ViewColumnSortOrder
{
    /// <summary>
    /// None.
    /// </summary>
    None = 0,

    /// <summary>
    /// Ascending.
    /// </summary>
    Ascending,

    /// <summary>
    /// Descending.
    /// </summary>
    Descending
}
