namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
///     What to do when query has multiple matching records?
/// </summary>
public enum MutipleRecordBehaviorConfigType
{
    /// <summary>
    ///     Ask user.
    /// </summary>
    AskUser,

    /// <summary>
    ///     Select the first record.
    /// </summary>
    SelectFirst,

    /// <summary>
    /// Not set (older files): handled like SelectFirst.
    /// </summary>
    None
}
