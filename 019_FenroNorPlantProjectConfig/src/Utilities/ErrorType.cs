namespace FenroNor.PlantProjectConfig.Utilities;

/// <summary>
/// Represent information about error type.
/// </summary>
public enum ErrorType
{
    /// <summary>
    /// No error.
    /// </summary>
    None,

    /// <summary>
    /// Invalid project version.
    /// </summary>
    InvalidProjectVersion,

    /// <summary>
    /// Project load has been aborted because non-unique report configuration name was found in loaded project.
    /// </summary>
    ProjectLoadAborted,

    /// <summary>
    /// Report configuration does not exist.
    /// </summary>
    InvalidReportConfigurationName
}
