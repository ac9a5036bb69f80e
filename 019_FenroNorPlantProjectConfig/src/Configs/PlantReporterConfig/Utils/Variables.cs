namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;

/// <summary>
/// Names of variables for Plant Reporter.
/// </summary>
public enum Variables
{
    /// <summary>
    /// Project name.
    /// </summary>
    ProjectName = 0,

    /// <summary>
    /// Project number.
    /// </summary>
    ProjectNumber = 1,

    /// <summary>
    /// Project path.
    /// </summary>
    ProjectPath = 2,

    /// <summary>
    /// Desktop connector.
    /// </summary>
    DesktopConnector = 3,

    /// <summary>
    /// Drawing title.
    /// </summary>
    DrawingTitle = 4,

    /// <summary>
    /// Drawing path.
    /// </summary>
    DrawingPath = 5,

    /// <summary>
    /// Drawing name.
    /// </summary>
    DrawingName = 6,

    /// <summary>
    /// Date.
    /// </summary>
    Date = 7,

    /// <summary>
    /// Time.
    /// </summary>
    Time = 8,

    /// <summary>
    /// Counter.
    /// </summary>
    Counter = 9,

    /// <summary>
    /// Report configuration name.
    /// </summary>
    ReportConfigurationName = 10,

    /// <summary>
    /// Object PID.
    /// </summary>
    ObjectPID = 11,

    /// <summary>
    /// Folder.
    /// </summary>
    Folder = 12,

    /// <summary>
    /// Latest revision number.
    /// </summary>
    RevisionNumber1 = 13,

    /// <summary>
    /// Latest revision number + 1.
    /// </summary>
    RevisionNumber2 = 14,

    /// <summary>
    /// Type of the latest revision.
    /// </summary>
    RevisionType1 = 15,

    /// <summary>
    /// Type of the latest revision + 1.
    /// </summary>
    RevisionType2 = 16
}
