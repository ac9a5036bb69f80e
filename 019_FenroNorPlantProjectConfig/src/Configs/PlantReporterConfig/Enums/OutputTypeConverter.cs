using FenroNor.PlantToolResources.Resources;
using System;
using System.ComponentModel;
using System.Globalization;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums
{
    /// <summary>
    /// User interface converter for the difference ways to run the report.
    /// </summary>
    public class OutputTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputTypeConverter"/> class.
        /// </summary>
        /// <param name="enumType">The enum type that should be converted.</param>
        public OutputTypeConverter(Type enumType)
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
            // Resource labels shown in the UI. An unlisted value gives an empty label rather than
            // the enum name; other target types fall back to the base converter.
            if (value != null && destinationType == typeof(string))
            {
                switch ((OutputType)value)
                {
                    case (OutputType.OneReport):
                        return PlantToolsResources.Output_OneReport;
                    case (OutputType.OneReportPerProject):
                        return PlantToolsResources.Output_OneReportPerProject;
                    case (OutputType.OneReportPerDrawing):
                        return PlantToolsResources.Output_OneReportPerDrawing;
                    case (OutputType.OneReportPerObject):
                        return PlantToolsResources.Output_OneReportPerObject;
                    default:
                        return string.Empty;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
