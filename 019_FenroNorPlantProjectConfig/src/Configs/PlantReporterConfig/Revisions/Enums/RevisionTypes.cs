namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;

/// <summary>
/// Represents the revision type.
/// </summary>
public enum RevisionTypes
{
    /// <summary>
    /// Version.
    /// </summary>
    Version,

    /// <summary>
    /// Revision.
    /// </summary>
    Revision
}
