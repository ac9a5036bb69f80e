namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// Represents an operator.
/// </summary>
public enum Operator
{
    /// <summary>
    /// Represents the equal operator.
    /// </summary>
    Equal,

    /// <summary>
    /// Represents the not equal operator.
    /// </summary> 
    NotEqual,

    /// <summary>
    /// Represents the greater than operator.
    /// </summary>
    Greater,

    /// <summary>
    /// Represents the greater or equal operator.
    /// </summary>
    GreaterOrEqual,

    /// <summary>
    /// Represents the less than operator.
    /// </summary>
    Less,

    /// <summary>
    /// Represents the less or equal operator.
    /// </summary>
    LessOrEqual
}
