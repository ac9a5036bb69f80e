using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolsCommon;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// Configuration parameter related to Attribute Flow USer Rule definition.
    /// </summary>
    public class AttributeFlowUserRuleDefinition
    {
        /// <summary>
        /// Not part of equality or hashing, and it is not copied by clones.
        /// </summary>
        private AttributeFlowUserRuleDefinition _saveCopy;
        /// <summary>
        /// A fresh id per instance. Copies take the source id, so only copies compare equal.
        /// </summary>
        private Guid _attributeFlowUserRuleDefinitionGuid = Guid.NewGuid();

        /// <summary>
        /// Class name of SpecRuleItem e.g. Comma, end_of_chain
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Unique identifier of this item
        /// </summary>
        [XmlIgnore]
        public Guid AttributeFlowUserRuleDefinitionGuid
        {
            get
            {
                return _attributeFlowUserRuleDefinitionGuid;
            }
            set
            {
                _attributeFlowUserRuleDefinitionGuid = value;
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
        public AttributeFlowUserRuleDefinition SaveCopy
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
        public AttributeFlowUserRuleDefinition Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowUserRuleDefinition();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Creates a copy of the AttributeFlow User Rule definition item in which all values are assigned. 
        /// </summary>
        /// <param name="src">AttribueFlow user rule definition. </param>
        /// <param name="makeSaveCopy">True if SavedCopy should be updated instead of the actual value that will be changed
        /// afterwards as described in the MakeSaveCopy method. Defaults to False.</param>
        public void AssignFrom(AttributeFlowUserRuleDefinition src, bool makeSaveCopy = false)
        {
            // Copies both fields that Compare uses, so a clone compares equal to its source.
            ClassName = src.ClassName.StringCopy();
            AttributeFlowUserRuleDefinitionGuid = src.AttributeFlowUserRuleDefinitionGuid;
        }

        public PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRuleDefinition CloneAs(bool makeSaveCopy = false)
        {
            var clone = new PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRuleDefinition();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Fills a current-model definition with the same class name and id.
        /// </summary>
        public void AssignAs(PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRuleDefinition clone, bool makeSaveCopy = false)
        {
            clone.ClassName = ClassName.StringCopy();
            clone.AttributeFlowUserRuleDefinitionGuid = AttributeFlowUserRuleDefinitionGuid;
        }

        /// <summary>
        /// Textual representation of the instance used for logging etc.
        /// </summary>
        /// <returns8>String describing the instance</returns>
        public override string ToString()
        {
            return base.ToString() + " <" + AttributeFlowUserRuleDefinitionGuid + "> (V1), <" + ClassName + ">";
        }

        /// <summary>
        /// Compares the second object to this one.
        /// </summary>
        /// <remarks>Ignores PersistentObject.Id, MakeSaveCopy(), methods and events at the moment.</remarks>
        /// <param name="second">Second object</param>
        /// <returns>True if identical</returns>
        public bool Compare(AttributeFlowUserRuleDefinition second)
        {
            if ((Object)second == (Object)null)
            {
                return false;
            }

            // An ordinal, case-sensitive name match plus an id match. The same class name with a
            // different id is unequal.
            return ClassName == second.ClassName &&
                AttributeFlowUserRuleDefinitionGuid == second.AttributeFlowUserRuleDefinitionGuid;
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

            // The casts throw if either argument is not a definition.
            return ((AttributeFlowUserRuleDefinition)first).Compare((AttributeFlowUserRuleDefinition)second);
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

            // Safe type test, so non-definitions give false.
            return ((second is AttributeFlowUserRuleDefinition) && (Compare((AttributeFlowUserRuleDefinition)second)));
        }

        /// <summary>
        /// Operator overload method for "==".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are equal, false otherwise</returns>
        public static bool operator ==(AttributeFlowUserRuleDefinition first, AttributeFlowUserRuleDefinition second)
        {
            return Equals((object)first, (object)second);
        }

        /// <summary>
        /// Operator overload method for "!=".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are not equal, false otherwise</returns>
        public static bool operator !=(AttributeFlowUserRuleDefinition first, AttributeFlowUserRuleDefinition second)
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
            // (7 * 3) ^ nameHash, times 3, then ^ guidHash. A null name contributes 0. Only the
            // first product is unchecked.
            int hashCode = unchecked(7 * 3 ^
                (this.ClassName != null ? this.ClassName.GetHashCode() : 0)) * 3 ^
                this.AttributeFlowUserRuleDefinitionGuid.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
