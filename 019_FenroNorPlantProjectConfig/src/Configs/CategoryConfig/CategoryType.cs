using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.CategoryConfig;

/// <summary>
/// Type of the category.
/// </summary>
[XmlRoot("CategoryType")]
public enum CategoryType
{
    /// <summary>
    /// Plant P&ID type of the category.
    /// </summary>
    Pid = 0,

    /// <summary>
    /// Plant 3D  type of the category.
    /// </summary>
    P3d = 1,

    /// <summary>
    /// Ortho type of the category.
    /// </summary>
    Ortho = 2,

    /// <summary>
    /// Iso type of the category.
    /// </summary>
    Iso = 3,

    /// <summary>
    /// Spec type of the category.
    /// </summary>
    Spec = 4,

    /// <summary>
    /// Related files type of the category.
    /// </summary>
    RelatedFiles = 5,

    /// <summary>
    /// None selected.
    /// </summary>
    None,

    /// <summary>
    /// The project folder itself (no part's drawing folder).
    /// </summary>
    ProjectFolder
}
