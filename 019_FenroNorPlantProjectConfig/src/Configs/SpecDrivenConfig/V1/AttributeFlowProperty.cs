using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.AutoCAD.EditorInput;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// Configuration parameter related to Attribute Flow for Properties. 
    /// </summary>
    public class AttributeFlowProperty
    {
        /// <summary>
        /// Saved-state snapshot. It is neither copied nor compared, so it has no effect on
        /// equality.
        /// </summary>
        private AttributeFlowProperty _saveCopy;
        private Guid _attributeFlowPropertyGuid = Guid.NewGuid();

        /// <summary>
        /// AutoCAD PropertyName for Attribute Flow Pass Rule application. Must be unique per configuration.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The check point list for the AF property
        /// </summary>
        public List<Enums.AttributeFlowCheckPoint> PassCheckPoints { get; set; }

        /// <summary>
        /// AttributeFlowUserRule information for User Rules Attribute Flow type with given properties
        /// </summary>
        public List<AttributeFlowUserRule> UserRules { get; set; }

        /// <summary>
        /// A null list means no check points, so it returns false instead of throwing.
        /// </summary>
        public bool IsPassCheckPoint(AttributeFlowCheckPoint checkPoint)
        {
            return PassCheckPoints is null ? false : PassCheckPoints.Contains(checkPoint);
        }

        /// <summary>
        /// Unique identifier of this item
        /// </summary>
        [XmlIgnore]
        public Guid AttributeFlowPropertyGuid
        {
            get
            {
                return _attributeFlowPropertyGuid;
            }
            set
            {
                _attributeFlowPropertyGuid = value;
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
        public AttributeFlowProperty SaveCopy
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
        public AttributeFlowProperty Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Creates a copy of the AttributeFlow property in which all values are assigned. 
        /// </summary>
        /// <param name="src">AttribueFlow property. </param>
        /// <param name="makeSaveCopy">True if SavedCopy should be updated instead of the actual value that will be changed
        /// afterwards as described in the MakeSaveCopy method. Defaults to False.</param>
        public void AssignFrom(AttributeFlowProperty src, bool makeSaveCopy = false)
        {
            // The lists are copied only when the source has them. A null source list leaves this
            // instance's existing list in place instead of clearing it.
            PropertyName = src.PropertyName.StringCopy();

            if (src.PassCheckPoints != null)
            {
                PassCheckPoints = new List<AttributeFlowCheckPoint>();
                foreach (var rule in src.PassCheckPoints)
                {
                    // Check points are copied by value. User rules are cloned one by one, so the
                    // copy shares no rule objects with the source.
                    PassCheckPoints.Add(rule);
                }
            }

            if (src.UserRules != null)
            {
                UserRules = new List<AttributeFlowUserRule>();
                foreach (var rule in src.UserRules)
                {
                    // Null entries stay null, which keeps the list positions aligned for Compare.
                    UserRules.Add(rule?.Clone());
                }
            }
            AttributeFlowPropertyGuid = src.AttributeFlowPropertyGuid;

        }

        public PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowProperty CloneAs(bool makeSaveCopy = false)
        {
            var clone = new PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowProperty();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowProperty clone, bool makeSaveCopy = false)
        {
            clone.PropertyName = PropertyName.StringCopy();

            // Builds a current-model copy, converting each user rule with CloneAs. Null rules stay
            // null.
            if (PassCheckPoints is not null)
            {
                clone.PassCheckPoints = new List<PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AttributeFlowCheckPoint>();
                foreach (var rule in PassCheckPoints)
                {
                    clone.PassCheckPoints.Add(rule);
                }
            }

            if (UserRules != null)
            {
                clone.UserRules = new List<PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowUserRule>();
                foreach (var rule in UserRules)
                {
                    clone.UserRules.Add(rule?.CloneAs());
                }
            }
            clone.AttributeFlowPropertyGuid = AttributeFlowPropertyGuid;

        }


        /// <summary>
        /// Textual representation of the instance used for logging etc.
        /// </summary>
        /// <returns8>String describing the instance</returns>
        public override string ToString()
        {
            return base.ToString() + " <" + AttributeFlowPropertyGuid + "> (V1), <" + PropertyName + ">";
        }

        /// <summary>
        /// Compares the second object to this one.
        /// </summary>
        /// <remarks>Ignores PersistentObject.Id, MakeSaveCopy(), methods and events at the moment.</remarks>
        /// <param name="second">Second object</param>
        /// <returns>True if identical</returns>
        public bool Compare(AttributeFlowProperty second)
        {
            if ((Object)second == (Object)null)
            {
                return false;
            }

            // The name is compared ordinally, so a difference in case counts as a change.
            if (PropertyName != second.PropertyName)
            {
                return false;
            }

            // A null list and an empty list are treated as different here, but GetHashCode treats
            // them the same.
            if ((PassCheckPoints != null && second.PassCheckPoints == null) || (PassCheckPoints == null && second.PassCheckPoints != null))
            {
                return false;
            }

            if ((UserRules != null && second.UserRules == null) || (UserRules == null && second.UserRules != null))
            {
                return false;
            }
            if (PassCheckPoints != null && second.PassCheckPoints != null)
            {
                if (PassCheckPoints.Count != second.PassCheckPoints.Count)
                {
                    return false;
                }
                // Order matters: the same check points in a different order are unequal.
                for (var i = 0; i < PassCheckPoints.Count; i++)
                {
                    var firstRule = PassCheckPoints[i];
                    var secondRule = second.PassCheckPoints[i];
                    if (firstRule != secondRule)
                    {
                        return false;
                    }
                }
            }

            if (UserRules != null && second.UserRules != null)
            {
                if (UserRules.Count != second.UserRules.Count)
                {
                    return false;
                }
                for (var i = 0; i < UserRules.Count; i++)
                {
                    var firstUserRule = UserRules[i];
                    var secondUserRule = second.UserRules[i];
                    // Null entries match only null entries at the same position.
                    if ((firstUserRule is null) != (secondUserRule is null))
                    {
                        return false;
                    }
                    if (firstUserRule is null)
                    {
                        continue;
                    }
                    if (firstUserRule.AttributeFlowUserRuleGuid != secondUserRule.AttributeFlowUserRuleGuid)
                    {
                        return false;
                    }
                    // The overloaded != does a full value compare of the rule, including its
                    // definition.
                    if (secondUserRule == null || firstUserRule != secondUserRule)
                    {
                        return false;
                    }
                }
            }

            return true;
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

            // Throws InvalidCastException if either argument is not an AttributeFlowProperty.
            return ((AttributeFlowProperty)first).Compare((AttributeFlowProperty)second);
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

            // Returns false for other types instead of throwing.
            return ((second is AttributeFlowProperty) && (Compare((AttributeFlowProperty)second)));
        }

        /// <summary>
        /// Operator overload method for "==".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are equal, false otherwise</returns>
        public static bool operator ==(AttributeFlowProperty first, AttributeFlowProperty second)
        {
            return Equals((object)first, (object)second);
        }

        /// <summary>
        /// Operator overload method for "!=".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are not equal, false otherwise</returns>
        public static bool operator !=(AttributeFlowProperty first, AttributeFlowProperty second)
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
            // Folds in elements in list order, matching the order-sensitive Compare. Null or empty
            // lists add one step of XOR with 0, so both hash the same.
            int hashCode = 7;
            hashCode = hashCode * 3 ^ (this.PropertyName != null ? this.PropertyName.GetHashCode() : 0);
            if (PassCheckPoints != null && PassCheckPoints.Count > 0)
            {
                foreach (var element in PassCheckPoints)
                {
                    hashCode = hashCode * 3 ^ element.GetHashCode();
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }
            if (UserRules != null && UserRules.Count > 0)
            {
                foreach (var element in UserRules)
                {
                    // A null user rule entry throws here.
                    hashCode = hashCode * 3 ^ element.GetHashCode();
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }
            // This block is not unchecked, so under checked arithmetic long lists can overflow and
            // throw.
            hashCode = hashCode * 3 ^ this.AttributeFlowPropertyGuid.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
