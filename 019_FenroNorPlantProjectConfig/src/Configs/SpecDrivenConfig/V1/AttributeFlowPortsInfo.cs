using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolsCommon;
using System;
using System.Xml.Serialization;
using Autodesk.AutoCAD.EditorInput;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// Configuration parameter related to Attribute Flow concerning flow ports. 
    /// </summary>
    public class AttributeFlowPortsInfo
    {
        /// <summary>
        /// Snapshot of the values as they were saved. It is not copied by AssignFrom, so a clone
        /// starts without one.
        /// </summary>
        private AttributeFlowPortsInfo _saveCopy;
        /// <summary>
        /// Each new instance gets a fresh id. Copy methods overwrite it with the source id, so
        /// copies compare equal.
        /// </summary>
        private Guid _attributeFlowPortsInfoGuid = Guid.NewGuid();

        /// <summary>
        /// Determines if AttributeFlow Ports Related actions should be taken. Prefixing and Suffixing for Port names. 
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// When true, port information will only be stored for properties which have AF Break = True. 
        /// and when AF Break = False, the port information will be cleared for the property.
        /// </summary>
        public bool StoreValuesOnlyForSegmentBreakers { get; set; }

        /// <summary>
        /// When true, port information will only be stored for properties which have no AF information. 
        /// e.g. AF: Break = False, AF: PassRule - Unchecked, AF: Pass - not set, AF: Blow - not set. 
        /// </summary>
        public bool StoreValuesOnlyForPropertiesWithNoAttributeFlow { get; set; }

        /// <summary>
        /// Prefix Name added to Port 1 property when an instance is placed to the database.
        /// </summary>
        public string Port1Prefix { get; set; }

        /// <summary>
        /// Suffix Name added to Port 1 property when an instance is placed to the database.
        /// </summary>
        public string Port1Suffix { get; set; }

        /// <summary>
        /// Prefix Name added to Port 2 property when an instance is placed to the database.
        /// </summary>
        public string Port2Prefix { get; set; }

        /// <summary>
        /// Suffix Name added to Port 2 property when an instance is placed to the database.
        /// </summary>
        public string Port2Suffix { get; set; }

        /// <summary>
        /// Prefix Name added to Port 3 property when an instance is placed to the database.
        /// </summary>
        public string Port3Prefix { get; set; }

        /// <summary>
        /// Suffix Name added to Port 3 property when an instance is placed to the database.
        /// </summary>
        public string Port3Suffix { get; set; }

        /// <summary>
        /// Prefix Name added to Port 4 property when an instance is placed to the database.
        /// </summary>
        public string Port4Prefix { get; set; }

        /// <summary>
        /// Suffix Name added to Port 4 property when an instance is placed to the database.
        /// </summary>
        public string Port4Suffix { get; set; }

        /// <summary>
        /// Unique identifier of this item
        /// </summary>
        [XmlIgnore]
        public Guid AttributeFlowPortsInfoGuid
        {
            get
            {
                return _attributeFlowPortsInfoGuid;
            }
            set
            {
                _attributeFlowPortsInfoGuid = value;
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
            // Always false. No load error is ever reported for this type.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Copy created on load, indicating what has been saved on disk. Can therefore be used after saving to detect unsaved changes. Discarded on clone.
        /// </summary>
        [XmlIgnore]
        public AttributeFlowPortsInfo SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        #region Methods

        /// <summary>
        /// The makeSaveCopy flag is passed on, but AssignFrom ignores it. The snapshot is a plain
        /// value copy.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public AttributeFlowPortsInfo Clone(bool makeSaveCopy = false)
        {
            var clone = new AttributeFlowPortsInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Creates a copy of the AttributeFlow for port information object in which all values are assigned. 
        /// </summary>
        /// <param name="src">AttribueFlow port information object. </param>
        /// <param name="makeSaveCopy">True if SavedCopy should be updated instead of the actual value that will be changed
        /// afterwards as described in the MakeSaveCopy method. Defaults to False.</param>
        public void AssignFrom(AttributeFlowPortsInfo src, bool makeSaveCopy = false)
        {
            // Copies every value that Compare and GetHashCode use, including the Guid. Any new
            // field must be added in all four places.
            Enabled = src.Enabled;
            StoreValuesOnlyForSegmentBreakers = src.StoreValuesOnlyForSegmentBreakers;
            StoreValuesOnlyForPropertiesWithNoAttributeFlow = src.StoreValuesOnlyForPropertiesWithNoAttributeFlow;
            // StringCopy is called on possibly null strings. Its null handling decides whether
            // null prefixes copy through.
            Port1Prefix = src.Port1Prefix.StringCopy();
            Port1Suffix = src.Port1Suffix.StringCopy();
            Port2Prefix = src.Port2Prefix.StringCopy();
            Port2Suffix = src.Port2Suffix.StringCopy();
            Port3Prefix = src.Port3Prefix.StringCopy();
            Port3Suffix = src.Port3Suffix.StringCopy();
            Port4Prefix = src.Port4Prefix.StringCopy();
            Port4Suffix = src.Port4Suffix.StringCopy();
            AttributeFlowPortsInfoGuid = src.AttributeFlowPortsInfoGuid;
        }

        /// <summary>
        /// Converts this V1 object to the current model type with the same values and id.
        /// </summary>
        public PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowPortsInfo CloneAs(bool makeSaveCopy = false)
        {
            var clone = new PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowPortsInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Fills an existing instance of the current model type. SaveCopy on the target is left
        /// untouched.
        /// </summary>
        public void AssignAs(PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowPortsInfo clone, bool makeSaveCopy = false)
        {
            clone.Enabled = Enabled;
            clone.StoreValuesOnlyForSegmentBreakers = StoreValuesOnlyForSegmentBreakers;
            clone.StoreValuesOnlyForPropertiesWithNoAttributeFlow = StoreValuesOnlyForPropertiesWithNoAttributeFlow;
            clone.Port1Prefix = Port1Prefix.StringCopy();
            clone.Port1Suffix = Port1Suffix.StringCopy();
            clone.Port2Prefix = Port2Prefix.StringCopy();
            clone.Port2Suffix = Port2Suffix.StringCopy();
            clone.Port3Prefix = Port3Prefix.StringCopy();
            clone.Port3Suffix = Port3Suffix.StringCopy();
            clone.Port4Prefix = Port4Prefix.StringCopy();
            clone.Port4Suffix = Port4Suffix.StringCopy();
            clone.AttributeFlowPortsInfoGuid = AttributeFlowPortsInfoGuid;
        }

        /// <summary>
        /// Textual representation of the instance used for logging etc.
        /// </summary>
        /// <returns8>String describing the instance</returns>
        public override string ToString()
        {
            return base.ToString() + " <" + AttributeFlowPortsInfoGuid + "> (V1), <" + Enabled + ">";
        }

        /// <summary>
        /// Compares the second object to this one.
        /// </summary>
        /// <remarks>Ignores PersistentObject.Id, MakeSaveCopy(), methods and events at the moment.</remarks>
        /// <param name="second">Second object</param>
        /// <returns>True if identical</returns>
        public bool Compare(AttributeFlowPortsInfo second)
        {
            // The casts to Object keep the overloaded == from recursing back into Equals.
            if ((Object)second == (Object)null)
            {
                return false;
            }

            // The Guid is compared too, so two separately created objects with identical settings
            // are not equal. Only copies and clones are.
            return Enabled == second.Enabled &&
                StoreValuesOnlyForSegmentBreakers == second.StoreValuesOnlyForSegmentBreakers &&
                StoreValuesOnlyForPropertiesWithNoAttributeFlow == second.StoreValuesOnlyForPropertiesWithNoAttributeFlow &&
                Port1Prefix == second.Port1Prefix &&
                Port1Suffix == second.Port1Suffix &&
                Port2Prefix == second.Port2Prefix &&
                Port2Suffix == second.Port2Suffix &&
                Port3Prefix == second.Port3Prefix &&
                Port3Suffix == second.Port3Suffix &&
                Port4Prefix == second.Port4Prefix &&
                Port4Suffix == second.Port4Suffix &&
                AttributeFlowPortsInfoGuid == second.AttributeFlowPortsInfoGuid;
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
            // Both null counts as equal. A non-matching type throws InvalidCastException instead
            // of returning false.
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((AttributeFlowPortsInfo)first).Compare((AttributeFlowPortsInfo)second);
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
            // A different type returns false here, unlike the static Equals, which casts.
            if (second == null)
                return false;

            return ((second is AttributeFlowPortsInfo) && (Compare((AttributeFlowPortsInfo)second)));
        }

        /// <summary>
        /// Operator overload method for "==".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are equal, false otherwise</returns>
        public static bool operator ==(AttributeFlowPortsInfo first, AttributeFlowPortsInfo second)
        {
            // Casting to object picks the static Equals(object, object) defined here, not the
            // operator itself, which avoids recursion.
            return Equals((object)first, (object)second);
        }

        /// <summary>
        /// Operator overload method for "!=".
        /// </summary>
        /// <param name="first">First event</param>
        /// <param name="second">Second event</param>
        /// <returns>Returns True if the two objects are not equal, false otherwise</returns>
        public static bool operator !=(AttributeFlowPortsInfo first, AttributeFlowPortsInfo second)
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
            // Each step multiplies by 3, then XORs in the next field. Since * binds tighter than
            // ^, the order is (h * 3) ^ field. Example: 7 * 3 = 21; 21 ^ true.GetHashCode() (1) =
            // 20. Only the first product is inside unchecked. The rest follow the project's
            // overflow setting.
            int hashCode = ((((((((((unchecked(7 * 3 ^ this.Enabled.GetHashCode()) * 3 ^
                this.StoreValuesOnlyForSegmentBreakers.GetHashCode()) * 3 ^
                this.StoreValuesOnlyForPropertiesWithNoAttributeFlow.GetHashCode()) * 3 ^
                (this.Port1Prefix != null ? this.Port1Prefix.GetHashCode() : 0)) * 3 ^
                (this.Port1Suffix != null ? this.Port1Suffix.GetHashCode() : 0)) * 3 ^
                (this.Port2Prefix != null ? this.Port2Prefix.GetHashCode() : 0)) * 3 ^
                (this.Port2Suffix != null ? this.Port2Suffix.GetHashCode() : 0)) * 3 ^
                (this.Port3Prefix != null ? this.Port3Prefix.GetHashCode() : 0)) * 3 ^
                (this.Port3Suffix != null ? this.Port3Suffix.GetHashCode() : 0)) * 3 ^
                (this.Port4Prefix != null ? this.Port4Prefix.GetHashCode() : 0)) * 3 ^
                (this.Port4Suffix != null ? this.Port4Suffix.GetHashCode() : 0)) * 3 ^
                this.AttributeFlowPortsInfoGuid.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
