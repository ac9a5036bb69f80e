/*
 * Turns SpaceType and LinkConfigType values into localized display names and longer descriptions
 * taken from PlantToolsResources. Each method picks one resource per known value and falls back to
 * an unknown resource for anything else, including integers cast to the enum that it does not
 * define.
 */
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.Enums
{
    public static class SpaceTypeExtension
    {
        public static string ToDisplayString(this SpaceType value)
        {
            string retVal;
            switch (value)
            {
                case SpaceType.Model:
                    retVal = PlantToolsResources.SpaceType_Model;
                    break;
                case SpaceType.Paper:
                    retVal = PlantToolsResources.SpaceType_Paper;
                    break;
                // Undefined shares the default branch, so it shows the same LinkType_Unknown text
                // that LinkConfigTypeExtension uses.
                case SpaceType.Undefined:
                default:
                    retVal = PlantToolsResources.LinkType_Unknown;
                    break;
            }
            return retVal;
        }

        public static string ToDescriptionString(this SpaceType value)
        {
            string retVal;
            switch (value)
            {
                case SpaceType.Model:
                    retVal = PlantToolsResources.SpaceType_ModelTypeDescription;
                    break;
                case SpaceType.Paper:
                    retVal = PlantToolsResources.SpaceType_PaperTypeDescription;
                    break;

                case SpaceType.Undefined:
                default:
                    // Undefined and unlisted values get the unknown-properties link-type
                    // description, the same fallback as LinkConfigType's ToDescriptionString.
                    retVal = PlantToolsResources.LinkTypePage_UnknownPropertiesLinkTypeDescription;
                    break;
            }
            return retVal;
        }
    }

    public static class LinkConfigTypeExtension
    {
        /// <summary>
        /// Extension maps to LinkType_Extend and Source to LinkType_Update, so the resource names
        /// do not follow the enum names.
        /// </summary>
        public static string ToDisplayString(this LinkConfigType value)
        {
            // The null start is always replaced, because the final else covers every remaining
            // value.
            string retVal = null;
            if (value == LinkConfigType.Extension)
            {
                retVal = PlantToolsResources.LinkType_Extend;
            }
            else if (value == LinkConfigType.Source)
            {
                retVal = PlantToolsResources.LinkType_Update;
            }
            else if (value == LinkConfigType.AcadProperties)
            {
                retVal = PlantToolsResources.LinkType_Acad;
            }
            else if (value == LinkConfigType.DrawingProperties)
            {
                retVal = PlantToolsResources.LinkType_Dwg;
            }
            else
            {
                retVal = PlantToolsResources.LinkType_Unknown;
            }
            return retVal;
        }

        /// <summary>
        /// Uses the same four cases and the same fallback as ToDisplayString, so a new
        /// LinkConfigType value needs a branch in both methods.
        /// </summary>
        public static string ToDescriptionString(this LinkConfigType value)
        {
            string retVal = null;
            if (value == LinkConfigType.Extension)
            {
                retVal = PlantToolsResources.LinkTypePage_ExtensionLinkTypeDescription;
            }
            else if (value == LinkConfigType.Source)
            {
                retVal = PlantToolsResources.LinkTypePage_SourceLinkTypeDescription;
            }
            else if (value == LinkConfigType.AcadProperties)
            {
                retVal = PlantToolsResources.LinkTypePage_AcadPropertiesLinkTypeDescription;
            }
            else if (value == LinkConfigType.DrawingProperties)
            {
                retVal = PlantToolsResources.LinkTypePage_DrawingPropertiesLinkTypeDescription;
            }
            else
            {
                retVal = PlantToolsResources.LinkTypePage_UnknownPropertiesLinkTypeDescription;
            }
            return retVal;
        }
    }
}
