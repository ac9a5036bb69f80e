/*
 * Describes one user rule as a class name with an IsSet flag, read from XML attributes and
 * identified in memory by a guid that XmlSerializer does not touch. Clone and MakeSaveCopy copy
 * all three values through AssignFrom. Compare, both Equals methods and the operators treat two
 * rules as equal only when class name, flag and guid all match, and GetHashCode mixes the same
 * three.
 */
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class AttributeFlowUserRule
    {
        /// <summary>
        /// New for each instance and marked XmlIgnore, so a rule loaded from XML gets a fresh guid.
        /// Two separately loaded rules with the same attributes therefore compare unequal.
        /// </summary>
        System.Guid _attributeFlowUserRuleGuid = System.Guid.NewGuid();

        [XmlAttribute("ClassName")]
        public string ClassName { get; set; }

        [XmlAttribute("IsSet")]
        public bool IsSet { get; set; }

        [XmlIgnore]
        public System.Guid AttributeFlowUserRuleGuid
        {
            get => _attributeFlowUserRuleGuid;
            set => _attributeFlowUserRuleGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors { get { return false; } }
        #region IConfigItem Members

        /// <summary>
        /// Snapshot set by MakeSaveCopy. The clone it holds starts with its own SaveCopy null.
        /// </summary>
        private AttributeFlowUserRule _saveCopy = null;

        [XmlIgnore]
        public AttributeFlowUserRule SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = this.Clone(makeSaveCopy: true);
        }

        #endregion
        #region ICloneable Members

        public AttributeFlowUserRule Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowUserRule();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }
        #region Assign

        /// <summary>
        /// The guid is copied too, so a clone compares equal to its source.
        /// </summary>
        public void AssignFrom(AttributeFlowUserRule src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            IsSet = src.IsSet;
            _attributeFlowUserRuleGuid = src.AttributeFlowUserRuleGuid;
        }
        #endregion
        #endregion

        #region Object Members

        public override string ToString()
        {
            return $"{base.ToString()} <{AttributeFlowUserRuleGuid}> (V2), <{ClassName}>, <{IsSet}>";
        }

        #region Compare

        public bool Compare(AttributeFlowUserRule second)
        {
            // Means always NOT EQUAL
            if (second == null) return false;

            // All the conditions should be EQUAL for two objects to be equal.
            return ClassName == second.ClassName
                && IsSet == second.IsSet
                && AttributeFlowUserRuleGuid == second.AttributeFlowUserRuleGuid;
        }

        /// <summary>
        /// Parameters typed object keep the null checks as reference checks, so the operators can
        /// call this without recursion. A non-rule argument fails the cast.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((AttributeFlowUserRule)first).Compare((AttributeFlowUserRule)second);
        }

        /// <summary>
        /// Null or any other type gives false without throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            if (second is AttributeFlowUserRule)
                return Compare((AttributeFlowUserRule)second);
            return false;
        }

        public static bool operator ==(AttributeFlowUserRule first, AttributeFlowUserRule second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(AttributeFlowUserRule first, AttributeFlowUserRule second)
        {
            return !Equals(first, second);
        }
        #endregion

        /// <summary>
        /// https://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-overriding-gethashcode/263416#263416
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Example with ClassName null and IsSet false: 21 ^ 0 = 21, then 63 ^ 0 = 63
                // because false hashes to 0, then 189 XOR the guid hash.
                var hash = 7;
                // Suitable nullity checks etc, of course :)
                hash = (hash * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                hash = (hash * 3) ^ IsSet.GetHashCode();
                hash = (hash * 3) ^ AttributeFlowUserRuleGuid.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
