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
    InvalidReportConfigurationName,

    /// <summary>
    /// The message is information for the user, not an error (PlantReporter).
    /// </summary>
    Info,

    /// <summary>
    /// The user cancelled the operation (PlantReporter).
    /// </summary>
    Cancel,

    /// <summary>
    /// A file could not be read or written (PlantReporter).
    /// </summary>
    FileAccessException,

    /// <summary>
    /// The operation needs the user to act before it can go on (PlantReporter).
    /// </summary>
    UserInteractionRequired
}
