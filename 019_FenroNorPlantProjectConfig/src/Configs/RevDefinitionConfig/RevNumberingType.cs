using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;

/// <summary>
/// Revision numbering type. Defines the way of numbering.
/// </summary>
[XmlRoot("RevNumberingType")]
public enum RevNumberingType
{
    /// <summary>
    /// Numerical from number 0.
    /// </summary>
    Numerical0,

    /// <summary>
    /// Numerical from number 1.
    /// </summary>
    Numerical1,

    /// <summary>
    /// Alpha in the form AAA-ZZZ.
    /// </summary>
    AlphaLowerCase,

    /// <summary>
    /// ALPHA IN THE FORM AAA-ZZZ.
    /// </summary>
    AlphaUpperCase,

    /// <summary>
    /// Alpha in the form aaa-zzz.
    /// </summary>
    AlphaLowerCase0,

    /// <summary>
    /// ALPHA IN THE FORM aaa-zzz.
    /// </summary>
    AlphaUpperCase0
}
