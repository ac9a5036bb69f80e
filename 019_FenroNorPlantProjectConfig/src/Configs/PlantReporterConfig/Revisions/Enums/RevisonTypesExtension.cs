/*
 * Converts RevisionTypes values to and from the one-letter codes "V" and "R", and to resource
 * display names. GetRevisionType reverses Name by scanning every enum value.
 */
using System;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums
{
    public static class RevisonTypesExtension
    {
        public static string Name(this RevisionTypes revisionType)
        {
            if (revisionType == RevisionTypes.Version)
            {
                return "V";
            }
            else if (revisionType == RevisionTypes.Revision)
            {
                return "R";
            }
            return null;
        }

        public static RevisionTypes GetRevisionType(string name)
        {
            foreach (RevisionTypes revisionType in Enum.GetValues(typeof(RevisionTypes)))
            {
                // This is an ordinal, case-sensitive match, so "v" does not resolve to Version.
                if (string.Equals(revisionType.Name(), name))
                {
                    return revisionType;
                }
            }

            // A code with no matching enum value throws a plain Exception.
            throw new Exception("There is no Revision Type with name " +  name);
        }

        public static string DisplayName(this RevisionTypes revisionType)
        {
            if (revisionType == RevisionTypes.Version)
            {
                // The display text comes from the resource class, not from a fixed string.
                return PlantToolsResources.Version_Key;
            }

            if (revisionType == RevisionTypes.Revision)
            {
                return PlantToolsResources.Revision_Key;
            }

            return null;
        }
    }
}
