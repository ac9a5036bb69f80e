using System.ComponentModel;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;

/// <summary>
/// Output format.
/// </summary>
/// <remarks>OBSOLETE! Not used anymore. Still here because of backward JSON deserialization for old queries.</remarks>
[TypeConverter(typeof(OutputTypeConverter))]
public enum OutputType
{
    /// <summary>
    /// PDF, HTML, MHT, and text files
    /// each one containing all the information of the queries defined in the report.
    /// Printed reports are also included.
    /// </summary>
    OneReport,

    /// <summary>
    /// One output for each ObjectType defined in the report.
    /// </summary>
    OneReportPerProject,

    /// <summary>
    /// One report for each drawing defined in the ObjectType.
    /// </summary>
    OneReportPerDrawing,

    /// <summary>
    /// One report for each database object
    /// defined in the ObjectType definition.
    /// </summary>
    OneReportPerObject
}
