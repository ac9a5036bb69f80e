using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.Enums;

/// <summary>
/// It describes the LinkConfigType.
/// </summary>
public enum LinkConfigType
{
    /// <summary>
    /// Represents the unknown link type.
    /// </summary>
    unknown,

    /// <summary>
    /// Represents the source link type.
    /// </summary>
    Source,

    /// <summary>
    /// Represents the extension link type.
    /// </summary>
    Extension,

    /// <summary>
    /// Represents the drawing title block or visibility value type.
    /// </summary>
    AcadProperties,
    /// <summary>
    /// Added without an explicit value, so it takes the next ordinal, 4, after AcadProperties.
    /// </summary>
    DrawingProperties,

    /// <summary>
    /// A source link made of several links (loaded as a source link).
    /// </summary>
    Composite,

    /// <summary>
    /// A source link whose external rows are written back across drawings when saved.
    /// </summary>
    Cross,

    /// <summary>
    /// Several links whose mapped columns fill the class rows.
    /// </summary>
    MultipleLinksWithMappedTableRows,
        MultivaluedLink,
        ManuallyManaged,

    /// <summary>
    /// A link reading the external data straight from its connection (simple linking only).
    /// </summary>
    DirectConnection,

    /// <summary>
    /// A link whose external table is a lookup table (no acquisition mode override).
    /// </summary>
    ExternalLookupTable,

    /// <summary>
    /// A source link over several plant documents (takes the source link's wizard pages).
    /// </summary>
    MultiPlantDocSource,
    }
