using System.ComponentModel;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;

/// <summary>
/// Format of the report.
/// </summary>
[TypeConverter(typeof(TargetTypeConverter))]
public enum TargetType
{
    /// <summary>
    /// Report will be printed to printer.
    /// </summary>
    Printer = 0,

    /// <summary>
    /// Report will be saved as PDF document (.pdf).
    /// </summary>
    Pdf = 1,

    /// <summary>
    /// Report will be saved as HTML document (.html).
    /// </summary>
    Html = 2,

    /// <summary>
    /// Report will be saved as single web page (.mht).
    /// </summary>
    Mht = 3,

    /// <summary>
    /// Report will be saved as text file (.txt).
    /// </summary>
    Text = 4,

    /// <summary>
    /// Report will be saved as CSV file (.csv).
    /// </summary>
    Csv = 5,

    /// <summary>
    /// Report will be saved as Excel 97-2003 file (.xls).
    /// </summary>
    Xls = 6,

    /// <summary>
    /// Report will be saved as RTF document (.rtf).
    /// </summary>
    Rtf = 7,

    /// <summary>
    /// Report will be saved as graphical image (.jpeg).
    /// </summary>
    Image = 8,

    /// <summary>
    /// Report will be saved as Excel 2010 file (.xlsx).
    /// </summary>
    Xlsx = 9,

    /// <summary>
    /// Report will be saved as Word 2010 document (.docx).
    /// </summary>
    Docx = 10
}
