namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;

/// <summary>
///     The describes the way inconsistencies are handled.
/// </summary>
public enum InconsistencyUpdateType
{
    /// <summary>
    ///     Both 3D and P&ID objects are updated.
    /// </summary>
    BiDirectionalCopy,

    /// <summary>
    ///     Nothing is updated.
    /// </summary>
    NoUpdate,

    /// <summary>
    ///     Only P&ID objects are updated.
    /// </summary>
    PIDToP3DCopy,

    /// <summary>
    ///     Only 3D objects are updated.
    /// </summary>
    P3DToPIDCopy,

    /// <summary>
    ///     Inconsistent 3D objects are deleted.
    /// </summary>
    Delete3DObject,

    /// <summary>
    ///     P&ID record is removed from the P3D object and forgotten.
    ///     Revert by P3D object acquiration.
    ///     Not visible on a drawing.
    /// </summary>
    RemovePnPIDFromP3DObject
}
