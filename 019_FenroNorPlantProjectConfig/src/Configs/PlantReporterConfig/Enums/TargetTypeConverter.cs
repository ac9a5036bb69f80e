using FenroNor.PlantToolResources.Resources;
using System;
using System.ComponentModel;
using System.Globalization;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums
{
    /// <summary>
    /// Output target format converter.
    /// </summary>
    public class TargetTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetTypeConverter"/> class.
        /// </summary>
        /// <param name="enumType">The enum type that should be converted.</param>
        public TargetTypeConverter(Type enumType)
            : base(enumType)
        {
        }

        /// <summary>
        /// Converts the given value to the specified type.
        /// </summary>
        /// <param name="context">The object that implements the System.ComponentModel.ITypeDescriptorContext interface.</param>
        /// <param name="culture">The culture into which the value is being converted.</param>
        /// <param name="value">The input value to convert to target type.</param>
        /// <param name="destinationType">The target type as a System.Type.</param>
        /// <returns> A converted reference to this data in the target type.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // Localized display names for output formats. An unlisted value gives "", which hides
            // the enum name; non-string conversions use EnumConverter.
            if (value != null && destinationType == typeof(string))
            {
                switch ((TargetType)value)
                {
                    case TargetType.Printer:
                        return PlantToolsResources.Target_Printer;
                    case TargetType.Pdf:
                        return PlantToolsResources.Target_Pdf;
                    case TargetType.Html:
                        return PlantToolsResources.Target_Html;
                    case TargetType.Mht:
                        return PlantToolsResources.Target_Mht;
                    case TargetType.Text:
                        return PlantToolsResources.Target_Text;
                    case TargetType.Csv:
                        return PlantToolsResources.Target_Csv;
                    case TargetType.Xls:
                        return PlantToolsResources.Target_Xls;
                    case TargetType.Rtf:
                        return PlantToolsResources.Target_Rtf;
                    case TargetType.Image:
                        return PlantToolsResources.Target_Image;
                    case TargetType.Xlsx:
                        return PlantToolsResources.Target_Xlsx;
                    case TargetType.Docx:
                        return PlantToolsResources.Target_Docx;
                    default:
                        return string.Empty;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
