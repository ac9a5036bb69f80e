namespace FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;

/// <summary>
/// Export options for externally referenced drawings.
/// </summary>
public enum XRefExportOptionsEnum
{
    /// <summary>
    /// BindXref.
    /// </summary>
    /// <remarks>Bind (Selected = Index 0).</remarks>
    BindXref = 0,

    /// <summary>
    /// InsertXref.
    /// </summary>
    InsertXref = 1,

    /// <summary>
    /// DetachXref.
    /// </summary>
    DetachXref = 2,

    /// <summary>
    /// KeepXref.
    /// </summary>
    KeepXref = 3
}
