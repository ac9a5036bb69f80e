/*
 * Models one attribute name in a flow configuration as an XML-serialized object that lists the
 * check points it passes and the user rules attached to it. XmlSerializer fills PropertyName and
 * the two lists. The guid field gets a new value for each instance and is kept only in memory.
 * Clone and MakeSaveCopy both build a fresh object and fill it through AssignFrom, which copies
 * check points as they are and clones each user rule. The instance Equals, the static Equals and
 * both operators all reach Compare, and GetHashCode mixes the same value fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Holds one attribute name with the check points it passes and the user rules attached to it.
    /// Equality is by value, and the hash leaves out the guid.
    /// </summary>
    public class AttributeFlowProperty
    {
        /// <summary>
        /// Assigned at construction and marked XmlIgnore, so an object read from XML gets a new
        /// guid each time. AssignFrom overwrites it, so a clone keeps its source's identity.
        /// </summary>
        System.Guid _attributeFlowPropertyGuid = System.Guid.NewGuid();

        public AttributeFlowProperty()
        {
        }

        [XmlAttribute("PropertyName")]
        public string PropertyName { get; set; }

        [XmlArray("PassCheckPoints")]
        [XmlArrayItem(typeof(AttributeFlowCheckPoint), ElementName = "AttributeFlowCheckPoint")]
        public List<AttributeFlowCheckPoint> PassCheckPoints { get; set; }

        [XmlArray("UserRules")]
        [XmlArrayItem(typeof(AttributeFlowUserRule), ElementName = "AttributeFlowUserRule")]
        public List<AttributeFlowUserRule> UserRules { get; set; }

        /// <summary>
        /// Returns false when the list is null; otherwise List.Contains decides, using the check
        /// point type's Equals.
        /// </summary>
        public bool IsPassCheckPoint(AttributeFlowCheckPoint checkPoint)
        {
            return PassCheckPoints != null && PassCheckPoints.Contains(checkPoint);
        }

        [XmlIgnore]
        public System.Guid AttributeFlowPropertyGuid
        {
            get => _attributeFlowPropertyGuid;
            set => _attributeFlowPropertyGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        #region IConfigItem Members

        /// <summary>
        /// Snapshot set by MakeSaveCopy. Clone does not carry it over, so a snapshot's own SaveCopy
        /// stays null.
        /// </summary>
        private AttributeFlowProperty _saveCopy = null;

        [XmlIgnore]
        public AttributeFlowProperty SaveCopy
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

        public AttributeFlowProperty Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        #region Assign

        public void AssignFrom(AttributeFlowProperty src, bool makeSaveCopy = false)
        {
            // When a source list is null, the matching list here is left untouched rather than
            // cleared, so assigning onto an existing object can keep its old list.
            PropertyName = src.PropertyName.StringCopy();
            if (src.PassCheckPoints != null)
            {
                // A new list is built so later edits to one object's list do not reach the other.
                // Check points are added as they are, while user rules below are cloned and null
                // entries stay null.
                PassCheckPoints = new List<AttributeFlowCheckPoint>();
                foreach (var t in src.PassCheckPoints)
                {
                    PassCheckPoints.Add(t);
                }
            }
            if (src.UserRules != null)
            {
                UserRules = new List<AttributeFlowUserRule>();
                foreach (var t in src.UserRules)
                {
                    UserRules.Add(t?.Clone());
                }
            }
            // Copying the guid makes the clone or save copy match its source by identity as well
            // as by value.
            _attributeFlowPropertyGuid = src.AttributeFlowPropertyGuid;
        }

        #endregion
        #endregion

        #region Object Members

        public override string ToString()
        {
            return $"{base.ToString()} <{AttributeFlowPropertyGuid}> (V2), <{PropertyName}>";
        }

        #region Compare

        public bool Compare(AttributeFlowProperty second)
        {
            // Means always NOT EQUAL
            if (second == null) return false;

            // All the conditions should be EQUAL for two objects to be equal.
            if (PropertyName != second.PropertyName) return false;
            // A null list and an empty list count as different here; only both-null or
            // both-present pass on to the element checks.
            if ((PassCheckPoints != null && second.PassCheckPoints == null) || (PassCheckPoints == null && second.PassCheckPoints != null)) return false;
            if ((UserRules != null && second.UserRules == null) || (UserRules == null && second.UserRules != null)) return false;
            if ((PassCheckPoints != null && second.PassCheckPoints != null))
            {
                if (PassCheckPoints.Count != second.PassCheckPoints.Count) return false;
                // Elements are compared position by position, so the same check points in another
                // order make the objects unequal.
                for (int i = 0; i < PassCheckPoints.Count; i++)
                {
                    var first = PassCheckPoints[i];
                    var secondObj = second.PassCheckPoints[i];
                    if (first != secondObj) return false;
                }
            }
            if ((UserRules != null && second.UserRules != null))
            {
                if (UserRules.Count != second.UserRules.Count) return false;
                for (int i = 0; i < UserRules.Count; i++)
                {
                    var first = UserRules[i];
                    var secondObj = second.UserRules[i];
                    // Each rule must carry the same guid and then match by value through the
                    // rule's == operator, which checks ClassName, IsSet and the guid.
                    if (first.AttributeFlowUserRuleGuid != secondObj.AttributeFlowUserRuleGuid) return false;
                    if (secondObj == null) return false;
                    if (first != secondObj) return false;
                }
            }
            // Must be
            return true;
        }

        /// <summary>
        /// Hides object.Equals. The parameters are typed object, so the null checks compare
        /// references and do not call back into ==. Two nulls are equal and one null is not; an
        /// argument of another type fails the cast with InvalidCastException.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((AttributeFlowProperty)first).Compare((AttributeFlowProperty)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;
            // Anything that is not an AttributeFlowProperty is unequal rather than an error.
            return second is AttributeFlowProperty property && Compare(property);
        }

        /// <summary>
        /// Goes through the static Equals so that comparing with null returns a result instead of
        /// calling Compare on a null reference.
        /// </summary>
        public static bool operator ==(AttributeFlowProperty first, AttributeFlowProperty second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(AttributeFlowProperty first, AttributeFlowProperty second)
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
                // Each step multiplies by 3 and XORs in the next part; unchecked lets overflow
                // wrap. With PropertyName null and both lists null or empty, 7 becomes 21, then
                // 63, then 189, then 567 after the final step.
                var hash = 7;
                // Suitable nullity checks etc, of course :)
                hash = (hash * 3) ^ (PropertyName != null ? PropertyName.GetHashCode() : 0);
                if (PassCheckPoints != null && PassCheckPoints.Count > 0)
                {
                    foreach (var curr in PassCheckPoints)
                    {
                        hash = (hash * 3) ^ curr.GetHashCode();
                    }
                }
                else
                {
                    // A null list and an empty list both add a zero here, so they hash alike even
                    // though Compare tells them apart.
                    hash = (hash * 3) ^ 0;
                }
                if (UserRules != null && UserRules.Count > 0)
                {
                    foreach (var curr in UserRules)
                    {
                        // Order matters, because each earlier value is multiplied again before the
                        // next element is mixed in. Rule hashes include their guids.
                        hash = (hash * 3) ^ curr.GetHashCode();
                    }
                }
                else
                {
                    hash = (hash * 3) ^ 0;
                }
                // The guid is not part of equality, so it is left out of the hash as well.
                hash = (hash * 3) ^ 0;
                return hash;
            }
        }
        #endregion
    }
}
