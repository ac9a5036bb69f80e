namespace FenroNor.PlantProjectConfig.Utilities;

/// <summary>
/// Represents the psd error type.
/// </summary>
public enum PSDErrorType
{
    /// <summary>
    /// Represents not specified error type.
    /// </summary>
    NotSpecified,

    /// <summary>
    /// Represents spec field empty error type.
    /// </summary>
    SpecFieldEmpty,

    /// <summary>
    /// Represents spec file notfound error type.
    /// </summary>
    SpecFileNotFound,

    /// <summary>
    /// Represents port end type not specified error type.
    /// </summary>
    PortEndTypePropertyNotSpecifiedInConfiguration,

    /// <summary>
    /// Represents port size not specified error type.
    /// </summary>
    PortSizePropertyNotSpecifiedInConfiguration,

    /// <summary>
    /// Object is not contained in tree error type.
    /// </summary>
    ObjectNotContainedInTree
}
