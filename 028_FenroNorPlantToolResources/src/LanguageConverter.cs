/*
 * Supplies display text for Language values. Converting a Language to string returns the matching
 * localised name from PlantToolsResources, and every other conversion is left to EnumConverter.
 * The text follows whatever culture PlantToolsResources currently has, which
 * PlantToolResources.SetResourcesLanguage sets, so the same value can read differently after a
 * language switch.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace FenroNor.PlantToolResources
{
    public class LanguageConverter : EnumConverter
    {
        /// <summary>
        /// enumType is passed to EnumConverter, which uses it for the conversions not handled here.
        /// </summary>
        public LanguageConverter(Type enumType)
            : base(enumType)
        {
        }
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            // Only non-null values bound for string take the localised path. Value is cast
            // straight to Language, so it must be a Language value here.
            if ((value != null) && (destinationType == typeof(string)))
            {
                switch ((Language)value)
                {
                    case Language.English:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_English;

                    case Language.German:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_German;

                    case Language.French:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_French;

                    case Language.Italian:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Italian;

                    case Language.Spanish:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Spanish;

                    case Language.Polish:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Polish;

                    case Language.Hungarian:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Hungarian;

                    case Language.Czech:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Czech;

                    case Language.Rusian:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Rusian;

                    case Language.BrazilianPortuguese:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Brazilian_Portuguese;

                    case Language.ChineseSimplified:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Simplified_Chinese;

                    case Language.ChineseTraditional:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Traditional_Chinese;

                    case Language.Korean:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Korean;

                    case Language.Japanese:
                        return FenroNor.PlantToolResources.Resources.PlantToolsResources.Language_Japanese;

                    // Language values without a case, such as None, display as an empty string
                    // rather than as their enum name.
                    default:
                        return string.Empty;
                }
            }
            else
            {
                // Covers null values and destinations other than string, using EnumConverter's own
                // behaviour.
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
