/*
 * Maps each category type to fixed display and project-part strings, throwing
 * ArgumentOutOfRangeException for any other value, such as None.
 */
using System;

namespace FenroNor.PlantProjectConfig.Configs.CategoryConfig
{
    public static class CategoryTypeMethods
    {
        /// <summary>
        /// forRevisions changes the text only for P&amp;ID, 3D and ortho; for example, Pid gives
        /// "PnID" instead of "P&amp;ID". The other types return the same text either way.
        /// </summary>
        public static string GetDisplayName(this CategoryType categoryType, bool forRevisions = false)
        {
            switch (categoryType)
            {
                case CategoryType.Pid:
                    return (forRevisions)? "PnID": "P&ID";
                case CategoryType.P3d:
                    return (forRevisions) ? "Piping" : "3D";
                case CategoryType.Ortho:
                    return (forRevisions) ? "Ortho" : "ORTHO";
                case CategoryType.Iso:
                    return "ISO";
                case CategoryType.Spec:
                    return "SPEC SHEETS";
                case CategoryType.RelatedFiles:
                    return "RELATED FILES";
                default:
                    throw new ArgumentOutOfRangeException(nameof(categoryType), categoryType, null);
            }
        }

        /// <summary>
        /// Spec maps to the same "Piping" part type as P3d, and related files map to "Misc".
        /// </summary>
        public static string GetProjectPartType(this CategoryType categoryType)
        {
            switch (categoryType)
            {
                case CategoryType.Pid:
                    return "PnId";
                case CategoryType.P3d:
                    return "Piping";
                case CategoryType.Ortho:
                    return "Ortho";
                case CategoryType.Iso:
                    return "Iso";
                case CategoryType.Spec:
                    return "Piping";
                case CategoryType.RelatedFiles:
                    return "Misc";
                default:
                    throw new ArgumentOutOfRangeException(nameof(categoryType), categoryType, null);
            }
        }
    }
}
