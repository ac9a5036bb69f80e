/*
 * Small lookups over plant data: finding a property description through a class hierarchy, mapping
 * standard-name prefixes to StandardType, and converting between ProjectPartType and its name. The
 * part-name pair is symmetric for the five known parts, so GetPartTypeFromName(GetPartName(p))
 * returns p.
 */
using System;

namespace FenroNor.ElriTor
{
    public static class PlantUtils
    {
        /// <summary>
        /// Finds the description of the specified property, going up through the class
        /// and all of its base classes.
        /// </summary>
        /// <param name="classDefinition">class definition</param>
        /// <param name="propertyName">name of the property to find the description for</param>
        public static string FindPropertyDescription(IClassDefinition classDefinition, string propertyName)
        {
            // A null or empty name returns null without touching the class definition.
            if (string.IsNullOrEmpty(propertyName))
                return null;

            // Walks from the given class to its base classes until BaseClass is null; a null class
            // definition returns null at once.
            while (classDefinition != null)
            {
                foreach (var prop in classDefinition.AllProperties)
                {
                    // Names match exactly, with case significant.
                    if (string.Equals(prop.Name, propertyName, StringComparison.Ordinal))
                    {
                        // A matching property with a blank description does not stop the search:
                        // scanning continues and then moves to the base class, so a derived
                        // property with no text picks up the description defined on its base.
                        if (!string.IsNullOrWhiteSpace(prop.Description))
                            return prop.Description;
                    }
                }
                classDefinition = classDefinition.BaseClass;
            }

            return null;
        }

        /// <summary>
        /// retrieves the StandardType given a specific string
        /// </summary>
        public static StandardType GetStandardTypeFromString(string std)
        {
            if (string.IsNullOrEmpty(std))
            {
                return StandardType.Unknown;
            }
            // Only the prefix counts and case is ignored, e.g. "eDIN_Flange" and "edin_x" give
            // DIN, while "DIN" alone gives Unknown.
            if (std.StartsWith("ePIP_", StringComparison.InvariantCultureIgnoreCase))
            {
                return StandardType.PIP;
            }
            if (std.StartsWith("eDIN_", StringComparison.InvariantCultureIgnoreCase))
            {
                return StandardType.DIN;
            }
            if (std.StartsWith("eISO_", StringComparison.InvariantCultureIgnoreCase))
            {
                return StandardType.ISO;
            }
            if (std.StartsWith("eISA_", StringComparison.InvariantCultureIgnoreCase))
            {
                return StandardType.ISA;
            }
            if (std.StartsWith("eJIS_", StringComparison.InvariantCultureIgnoreCase))
            {
                return StandardType.JIS;
            }
            return StandardType.Unknown;
        }

        /// <summary>
        /// Returns the part name for the given project Part.
        /// </summary>
        public static string GetPartName(ProjectPartType partType)
        {
            switch (partType)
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
                // Unknown or any other value has no name and throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException("partType");
            }
        }

        /// <summary>
        /// Returns the partType for the given part name.
        /// </summary>
        public static ProjectPartType GetPartTypeFromName(string name)
        {
            // Case is ignored, so "piping" gives Piping; null or an unmatched name gives Unknown
            // rather than throwing.
            if ("PnId".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return ProjectPartType.PnId;
            if ("Piping".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return ProjectPartType.Piping;
            if ("Iso".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return ProjectPartType.Iso;
            if ("Ortho".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return ProjectPartType.Ortho;
            if ("Misc".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return ProjectPartType.Misc;
            return ProjectPartType.Unknown;
        }
    }
}
