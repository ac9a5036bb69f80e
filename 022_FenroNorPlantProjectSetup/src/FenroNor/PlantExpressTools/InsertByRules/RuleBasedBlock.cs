/*
 * Holds one insertion rule: a named block drawing file with a page, a condition, a priority, a
 * placement offset, and flags for editing and exploding. Clone makes a field-by-field copy.
 * Equality compares all nine properties by value, so two separate instances with the same settings
 * count as equal in list lookups, removals and sequence comparisons.
 */
#region


#endregion

namespace FenroNor.PlantExpressTools.InsertByRules
{
    public sealed class RuleBasedBlock
    {
        public string Name { get; set; }
        public string Page { get; set; } = "";
        public string FileName { get; set; } = "";
        public bool Editable { get; set; } = true;
        public string Condition { get; set; } = "";
        public bool Explode { get; set; } = false;
        public int Priority { get; set; } = 1;
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }

        /// <summary>
        /// Copies every property into a new instance; the strings are shared, which is harmless
        /// because strings are immutable.
        /// </summary>
        public RuleBasedBlock Clone()
        {
            return new RuleBasedBlock
            {
                Name        = Name,
                Page        = Page,
                FileName    = FileName,
                Editable    = Editable,
                Condition   = Condition,
                Explode = Explode,
                Priority    = Priority,
                OffsetX     = OffsetX,
                OffsetY = OffsetY
            };
        }

        public override bool Equals(object obj)
        {
            return obj is RuleBasedBlock other && Equals(other);
        }

        /// <summary>
        /// Hashes seven of the properties and leaves out Name and Page; since Equals compares those
        /// as well, equal blocks still produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = FileName != null ? FileName.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ Editable.GetHashCode();
                hashCode = (hashCode * 397) ^ (Condition != null ? Condition.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Explode.GetHashCode();
                hashCode = (hashCode * 397) ^ Priority.GetHashCode();
                hashCode = (hashCode * 397) ^ OffsetX.GetHashCode();
                hashCode = (hashCode * 397) ^ OffsetY.GetHashCode();
                return hashCode;
            }
        }

        private bool Equals(RuleBasedBlock other)
        {
            return Name == other.Name && Page == other.Page && FileName == other.FileName
                && Editable == other.Editable && Condition == other.Condition && Explode == other.Explode
                && Priority == other.Priority && OffsetX.Equals(other.OffsetX) && OffsetY.Equals(other.OffsetY);
        }
    }
}
