using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;

/// <summary>
/// Report designer extensions.
/// </summary>
public enum ReportDesignerTabs
{
    /// <summary>
    /// Enable PlantToolbar ribbon tab in AutoCAD report designer.
    /// </summary>
    Autocad,

    /// <summary>
    /// Enable PlantToolbar ribbon tab in general report designer.
    /// </summary>
    Other
}
