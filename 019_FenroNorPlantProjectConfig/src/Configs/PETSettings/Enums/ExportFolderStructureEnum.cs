namespace FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;

/// <summary>
/// Export folder structure.
/// </summary>
public enum ExportFolderStructureEnum
{
    /// <summary>
    /// SinglFolder.
    /// </summary>
    SingleFolder = 0,

    /// <summary>
    /// KeepStructure.
    /// </summary>
    KeepStructure = 1
}
