/*
 * Converts between ProjectPartType, the ProjectPart enum and fixed name strings.
 */
using FenroNor.ElriTor.Enums;

// ReSharper disable once CheckNamespace

namespace FenroNor.ElriTor
{
    public static class ProjectPartTypeExtension
    {
        /// <summary>
        /// Only PnId and Piping have a ProjectPart counterpart; Iso, Ortho, Misc and any other
        /// value become ProjectPart.Unknown.
        /// </summary>
        public static ProjectPart AsProjectPart(this ProjectPartType projectPartType)
        {
            switch(projectPartType)
            {
                case ProjectPartType.PnId:
                    return ProjectPart.PnId;
                case ProjectPartType.Piping:
                    return ProjectPart.Piping;
                default:
                    return ProjectPart.Unknown;
            }
        }

        /// <summary>
        /// Instance-call syntax such as value.ToString() binds to Enum.ToString, because instance
        /// methods take precedence over extension methods, so this mapping runs only when called as
        /// ProjectPartTypeExtension.ToString(value). Unlisted values, Unknown included, give null.
        /// </summary>
        public static string ToString(this ProjectPartType projectPart)
        {
            switch (projectPart)
            {
                case ProjectPartType.PnId:
                    return "PnId";
                case ProjectPartType.Piping:
                    return "Piping";
                case ProjectPartType.Iso:
                    return "Iso";
                case ProjectPartType.Ortho:
                    return "Ortho";
                case ProjectPartType.Misc:
                    return "Misc";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Case-sensitive inverse of the string mapping: the five names round-trip, while "pnid",
        /// null or any other text yields Unknown.
        /// </summary>
        public static ProjectPartType ToProjectPartType(this string projectPart)
        {
            switch (projectPart)
            {
                case "PnId":
                    return ProjectPartType.PnId ;
                case "Piping":
                    return ProjectPartType.Piping;
                case "Iso":
                    return ProjectPartType.Iso;
                case "Ortho":
                    return ProjectPartType.Ortho;
                case "Misc":
                    return ProjectPartType.Misc;
                default:
                    return ProjectPartType.Unknown;
            }
        }
    }
}
