/*
 * Holds the class name of a user rule definition, serialized as an XML attribute, together with a
 * guid that exists only in memory. AssignFrom copies the name and guid into a fresh object for
 * Clone and MakeSaveCopy. Equality through Compare, Equals and the operators requires both name
 * and guid to match, and the hash mixes those two values.
 */
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class AttributeFlowUserRuleDefinition
    {
        /// <summary>
        /// Generated per instance and not serialized, so each object built by XmlSerializer has its
        /// own guid.
        /// </summary>
        System.Guid _attributeFlowUserRuleDefinitionGuid = System.Guid.NewGuid();

        [XmlAttribute("ClassName")]
        public string ClassName { get; set; }

        [XmlIgnore]
        public System.Guid AttributeFlowUserRuleDefinitionGuid
        {
            get => _attributeFlowUserRuleDefinitionGuid;
            set => _attributeFlowUserRuleDefinitionGuid = value;
        }


        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        #region IConfigItem Members

        /// <summary>
        /// Snapshot made by MakeSaveCopy; the snapshot itself has no SaveCopy.
        /// </summary>
        private AttributeFlowUserRuleDefinition _saveCopy = null;

        [XmlIgnore]
        public AttributeFlowUserRuleDefinition SaveCopy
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

        public AttributeFlowUserRuleDefinition Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowUserRuleDefinition();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }
        #region Assign

        public void AssignFrom(AttributeFlowUserRuleDefinition src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            // Carrying the guid over is what lets a clone compare equal to its source.
            _attributeFlowUserRuleDefinitionGuid = src.AttributeFlowUserRuleDefinitionGuid;
        }
        #endregion
        #endregion

        #region Object Members

        public override string ToString()
        {
            return $"{base.ToString()} <{AttributeFlowUserRuleDefinitionGuid}> (V2), <{ClassName}>";
        }

        #region Compare

        /// <summary>
        /// Two definitions loaded from the same XML are unequal, since each got its own guid at
        /// construction.
        /// </summary>
        public bool Compare(AttributeFlowUserRuleDefinition second)
        {
            // Means always NOT EQUAL
            if (second == null) return false;

            // All the conditions should be EQUAL for two objects to be equal.
            return ClassName == second.ClassName
                && AttributeFlowUserRuleDefinitionGuid == second.AttributeFlowUserRuleDefinitionGuid;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. The object-typed parameters keep these checks
        /// from re-entering the operators.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((AttributeFlowUserRuleDefinition)first).Compare((AttributeFlowUserRuleDefinition)second);
        }

        /// <summary>
        /// Returns false for null or any other type instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            if (second is AttributeFlowUserRuleDefinition)
                return Compare((AttributeFlowUserRuleDefinition)second);
            return false;
        }

        public static bool operator ==(AttributeFlowUserRuleDefinition first, AttributeFlowUserRuleDefinition second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(AttributeFlowUserRuleDefinition first, AttributeFlowUserRuleDefinition second)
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
                // Example with ClassName null: 7 * 3 ^ 0 = 21, then 63 XOR the guid hash.
                var hash = 7;
                // Suitable nullity checks etc, of course :)
                hash = (hash * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                hash = (hash * 3) ^ AttributeFlowUserRuleDefinitionGuid.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
