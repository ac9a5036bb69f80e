/*
 * Maps each ConfigurationType value to a localized label or description taken from the shared
 * resource class; both methods switch on the value and fall back to unknown-type resource text
 * rather than throwing.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums
{
    public static class ConfigTypeExtension
    {
        /// <summary>
        /// Returns the label in whatever culture the resource class currently uses. Enum values
        /// outside the two named members, such as a cast integer, reach the default branch.
        /// </summary>
        public static string ToDisplayString(this ConfigurationType value)
        {
            string result = null;
            switch (value)
            {
                case ConfigurationType.SpecDriven:
                    {
                        result = Resources.ConfigurationType_SpecDriven;
                        break;
                    }
                case ConfigurationType.NonSpecDriven:
                    {
                        result = Resources.ConfigurationType_NonSpecDriven;
                        break;
                    }
                default:
                    {
                        result = Resources.LinkType_Unknown; // Fallback for unknown or unexpected values
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Same shape as ToDisplayString, but returns the longer description text. Any value other
        /// than SpecDriven or NonSpecDriven gets the unknown-properties description resource.
        /// </summary>
        public static string ToDescriptionString(this ConfigurationType value)
        {
            string result = null;
            switch (value)
            {
                case ConfigurationType.SpecDriven:
                    {
                        result = Resources.ConfigurationType_SpecDriven_Description;
                        break;
                    }
                case ConfigurationType.NonSpecDriven:
                    {
                        result = Resources.ConfigurationType_NonSpecDriven_Description;
                        break;
                    }
                default:
                    {
                        result = Resources.LinkTypePage_UnknownPropertiesLinkTypeDescription;
                        break;
                    }
            }
            return result;
        }
    }
}
