using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolsCommon;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// Configuration parameter related to Attribute Flow USer Rules. 
    /// </summary>
    public class AttributeFlowUserRule
    {
        /// <summary>
        /// Snapshot of saved values. It is excluded from Clone, Compare and hashing.
        /// </summary>
        private AttributeFlowUserRule _saveCopy;
        private Guid _attributeFlowUserRuleGuid = Guid.NewGuid();

        /// <summary>
        /// Definition of the user rule this item refers to.
        /// </summary>
        public AttributeFlowUserRuleDefinition RuleDefinition { get; set; }

        /// <summary>
        /// Flag stating if the rule is checked or not. 
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Unique identifier of this item
        /// </summary>
        [XmlIgnore]
        public Guid AttributeFlowUserRuleGuid
        {
            get
            {
                return _attributeFlowUserRuleGuid;
            }
            set
            {
                _attributeFlowUserRuleGuid = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an error has occurred while loading this object.
        /// </summary>
        /// <value>
        ///   <c>true</c> if errors occurred during import; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Copy created on load, indicating what has been saved on disk. Can therefore be used after saving to detect unsaved changes. Discarded on clone.
        /// </summary>
        [XmlIgnore]
        public AttributeFlowUserRule SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        #region Methods

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public AttributeFlowUserRule Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowUserRule();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Creates a copy of the AttributeFlow User Rule item in which all values are assigned. 
        /// </summary>
        /// <param name="src">AttribueFlow user rule item. </param>
        /// <param name="makeSaveCopy">True if SavedCopy should be updated instead of the actual value that will be changed
        /// afterwards as described in the MakeSaveCopy method. Defaults to False.</param>
        public void AssignFrom(AttributeFlowUserRule src, bool makeSaveCopy = false)
        {
            // The definition is deep-cloned, so editing the copy's definition does not affect the
            // source.
            RuleDefinition = src.RuleDefinition?.Clone();
            Value = src.Value;
            AttributeFlowUserRuleGuid = src.AttributeFlowUserRuleGuid;
        }

        public PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRule CloneAs(bool makeSaveCopy = false)
        {
            var clone = new PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRule();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRule clone, bool makeSaveCopy = false)
        {
            // A rule with no definition carries over no class name. Only the class name is
            // carried over, not the definition's own id.
            clone.ClassName = RuleDefinition?.ClassName.StringCopy();
            clone.IsSet = Value;
            clone.AttributeFlowUserRuleGuid = AttributeFlowUserRuleGuid;
        }

        /// <summary>
        /// Textual representation of the instance used for logging etc.
        /// </summary>
        /// <returns8>String describing the instance</returns>
        public override string ToString()
        {
            // The null-conditional keeps logging working when there is no definition.
            return base.ToString() + " <" + AttributeFlowUserRuleGuid + "> (V1), <" + RuleDefinition?.ClassName + ">, <" + Value + ">";
        }

        /// <summary>
        /// Compares the second object to this one.
        /// </summary>
        /// <remarks>Ignores PersistentObject.Id, MakeSaveCopy(), methods and events at the moment.</remarks>
        /// <param name="second">Second object</param>
        /// <returns>True if identical</returns>
        public bool Compare(AttributeFlowUserRule second)
        {
            if ((Object)second == (Object)null)
            {
                return false;
            }

            // Uses the definition's == overload, which compares the class name and the definition
            // Guid, and treats two nulls as equal.
            return RuleDefinition == second.RuleDefinition &&
                Value == second.Value &&
                AttributeFlowUserRuleGuid == second.AttributeFlowUserRuleGuid;
        }

        /// <summary>
        /// Static comparison method for static usage
        /// Checks values; use for business logic
        /// compares first with the second object
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns true if identical; false if different</returns>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            // Throws InvalidCastException for arguments of another type.
            return ((AttributeFlowUserRule)first).Compare((AttributeFlowUserRule)second);
        }

        /// <summary>
        /// Compares the second object to this one.
        /// </summary>
        /// <remarks>See Tag * IMPORTANT * in CDMS standard for more information about the use
        /// of the Equals, the == and the != method.
        /// In combination with the implementation of GetHashCode() and the overload of the == and != operator
        /// this method can be seen as an object compare or as a value compare.
        ///
        /// If this method is used in the GetHashCode() of the class which is compared,
        /// you are comparing the values of the objects to be equal.If you don’t use it in GetHashCode()
        /// the comparison will be the same as the ReferenceEquals()</remarks>
        /// <param name="second">Second object</param>
        /// <returns>True if identical</returns>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            // Returns false for other types instead of casting.
            return ((second is AttributeFlowUserRule) && (Compare((AttributeFlowUserRule)second)));
        }

        /// <summary>
        /// Operator overload method for "==".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are equal, false otherwise</returns>
        public static bool operator ==(AttributeFlowUserRule first, AttributeFlowUserRule second)
        {
            return Equals((object)first, (object)second);
        }

        /// <summary>
        /// Operator overload method for "!=".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are not equal, false otherwise</returns>
        public static bool operator !=(AttributeFlowUserRule first, AttributeFlowUserRule second)
        {
            return Equals((object)first, (object)second) == false;
        }

        /// <summary>
        /// Calculates and returns the hash code for this instance
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        /// <remarks>
        /// IMPORTANT! GetHashCode must correspond with Copy and Compare! If a new
        /// attribute is added to the class it must be added here too. Use boolean and
        /// ^ 2/XOR to combine instance values together.
        /// </remarks>
        public override int GetHashCode()
        {
            // Same 7/3/XOR scheme as the sibling types. A null definition contributes 0, matching
            // Compare, where two nulls are equal.
            int hashCode = (unchecked(7 * 3 ^
                (this.RuleDefinition != null ? this.RuleDefinition.GetHashCode() : 0)) * 3 ^
                this.Value.GetHashCode()) * 3 ^
                this.AttributeFlowUserRuleGuid.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
