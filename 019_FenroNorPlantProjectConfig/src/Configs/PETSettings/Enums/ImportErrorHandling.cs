using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;

/// <summary>
///     On failure, either import should be completely stopped and all imported values reverted or just simply ignore
///     failure and restore original values, then continue with importing if transaction.
/// </summary>
public enum ImportErrorHandling
{
    /// <summary>
    ///     If an error occurs when trying to import, cancel the complete transaction. Default.
    /// </summary>
    DiscardAllImports,

    /// <summary>
    ///     Even if an error occurs when trying to import, do not roll back anything.
    /// </summary>
    ContinueImporting
}
