using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;

/// <summary>
/// It describes ReportDesigner.
/// </summary>
public enum ReportDesigner
{
    /// <summary>
    /// Normal report designer.
    /// </summary>
    Normal,

    /// <summary>
    /// Report designer with ribbon.
    /// </summary>
    WithRibbon
}
