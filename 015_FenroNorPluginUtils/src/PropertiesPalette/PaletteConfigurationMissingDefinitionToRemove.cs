/*
 * Identifies one palette configuration entry: a category and a class configuration, plus an
 * optional tab, group and property. Two instances built from the same parts compare equal and hash
 * alike. Equals(object), == and != all lead into Compare, which checks the five members pairwise.
 * The private static Equals handles nulls first, so the operators accept null on either side.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class PaletteConfigurationMissingDefinitionToRemove
    {
        public PaletteConfigurationMissingDefinitionToRemove(PaletteConfigurationCategory category, ClassConfiguration classConfiguration, TabDefinition tabDefinition = null, GroupDefinition groupDefinition = null, Property property = null)
        {
            Category            = category;
            ClassConfiguration  = classConfiguration;
            TabDefinition       = tabDefinition;
            GroupDefinition     = groupDefinition;
            Property            = property;
        }

        public PaletteConfigurationCategory Category { get; set; } = PaletteConfigurationCategory.None;
        public ClassConfiguration ClassConfiguration { get; set; }
        public TabDefinition TabDefinition { get; set; }
        public GroupDefinition GroupDefinition { get; set; }
        public Property Property { get; set; }

        private bool Compare(PaletteConfigurationMissingDefinitionToRemove second)
        {
            // The cast to object forces a reference null check; without it the overloaded == would
            // call back into Equals and Compare.
            if ((object)second == null)
            {
                return false;
            }

            // Reference-typed members are compared with whatever != their own types define, so two
            // entries match only when every member matches, including both being null.
            if (Category           != second.Category
                || ClassConfiguration != second.ClassConfiguration
                || TabDefinition      != second.TabDefinition
                || GroupDefinition    != second.GroupDefinition
                || Property           != second.Property)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) so the operators bind here; two nulls are equal, one
        /// null is not, and otherwise both arguments must be of this type for the casts to succeed.
        /// </summary>
        private static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((PaletteConfigurationMissingDefinitionToRemove)first).Compare((PaletteConfigurationMissingDefinitionToRemove)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PaletteConfigurationMissingDefinitionToRemove && Compare((PaletteConfigurationMissingDefinitionToRemove)second);
        }

        public static bool operator ==(PaletteConfigurationMissingDefinitionToRemove first, PaletteConfigurationMissingDefinitionToRemove second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PaletteConfigurationMissingDefinitionToRemove first, PaletteConfigurationMissingDefinitionToRemove second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Starts at 7, then for each member multiplies by 3 and XORs in its hash, with null
            // members adding 0; for example, with Category hashing to 1 and all else null, 7*3^1 =
            // 20, then 60, 180, 540 and 1620.
            int hash = 7;
            hash = unchecked(hash * 3) ^ Category.GetHashCode();
            hash = hash * 3 ^ (ClassConfiguration != null ? ClassConfiguration.GetHashCode() : 0);
            hash = hash * 3 ^ (TabDefinition      != null ? TabDefinition.GetHashCode() : 0);
            hash = hash * 3 ^ (GroupDefinition    != null ? GroupDefinition.GetHashCode() : 0);
            hash = hash * 3 ^ (Property           != null ? Property.GetHashCode() : 0);

            return hash;
        }
    }
}
