namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

/// <summary>
///     Represents the parameter that is used in condition expressions.
/// </summary>
public enum ConditionParameterType
{
    /// <summary>
    ///     An object parameter.
    /// </summary>
    Object,

    /// <summary>
    ///     An opposite object applicable when dealing with joint blocks.
    /// </summary>
    OppositeObject,

    /// <summary>
    ///     An opposite object catalog applicable when dealing with joint blocks.
    /// </summary>
    OppositeObjectCatalog,

    /// <summary>
    ///     An object port applicable when dealing with inline and joint blocks.
    /// </summary>
    ObjectPort,

    /// <summary>
    ///     An object port end type applicable when dealing with inline and joint blocks.
    /// </summary>
    ObjectPortEndType,

    /// <summary>
    ///     An object port size applicable when dealing with inline and joint blocks.
    /// </summary>
    ObjectPortSize,

    /// <summary>
    ///     An opposite object port end type applicable when dealing with joint blocks.
    /// </summary>
    OppositeObjectPortEndType,

    /// <summary>
    ///     An opposite object port size applicable when dealing with joint blocks.
    /// </summary>
    OppositeObjectPortSize,

    /// <summary>
    ///     An opposite object port applicable when dealing with joint blocks.
    /// </summary>
    OppositeObjectPort,

    /// <summary>
    ///     An object main line applicable when dealing with branch blocks.
    /// </summary>
    MainLine,

    /// <summary>
    ///     A branch line applicable when dealing with branch blocks.
    /// </summary>
    BranchLine,

    /// <summary>
    ///     A main line group (pipeline class) applicable when dealing with branch blocks.
    /// </summary>
    MainLineGroup,

    /// <summary>
    ///     A branch line group (pipeline class) group applicable when dealing with branch blocks.
    /// </summary>
    BranchLineGroup
}
