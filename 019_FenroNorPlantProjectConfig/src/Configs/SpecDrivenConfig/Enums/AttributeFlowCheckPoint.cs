namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;

/// <summary>
///     Represents the check point where flow can be stopped and resumed.
/// </summary>
public enum AttributeFlowCheckPoint
{
    /// <summary>
    ///     At the spec break symbol.
    /// </summary>
    SpecBreakSymbol,

    /// <summary>
    ///     At the reducer symbol.
    /// </summary>
    ReducerSymbol,

    /// <summary>
    ///     Different value
    /// </summary>
    DifferentValue,

    /// <summary>
    ///     Different value
    /// </summary>
    BranchDifferentValue,

    /// <summary>
    ///     Same value
    /// </summary>
    BranchSameValue,

    /// <summary>
    ///     At the welding point.
    /// </summary>
    WeldingPoint,

    /// <summary>
    ///     At the off page connector.
    /// </summary>
    OffPageConnector
}
