using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// This class represents a pair of properties - one in the P&ID and one in the 3D model
    /// </summary>
    public class PropertyPair
    {
        // the save copy variable and property
        private PropertyPair _saveCopy;

        /// <summary>
        /// A unique guid per pair. Compare includes it, so two pairs with the same names are still
        /// different objects.
        /// </summary>
        private System.Guid _propertyPairGuid = System.Guid.NewGuid();

        /// <summary>
        /// Defaults: the pair is mapped both ways, is left out of the inconsistency check, and is
        /// never updated when values differ.
        /// </summary>
        public PropertyPair()
        {
            //initialize new instances with sensible default settings
            UseForInconsistencyCheck = false;
            // Two-way mapping is the default; set it to false for pass-through from P&ID to 3D
            // only.
            MapProperty = true;
            AllowIgnoringInconsistency = false;
            // NoUpdate means neither side is changed unless this is configured.
            InconsistencyUpdateType = InconsistencyUpdateType.NoUpdate;
        }

        /// <summary>
        /// Name of the P&ID property that forms this pair
        /// </summary>
        public string PIDProperty { get; set; }

        /// <summary>
        /// Name of the 3D property that forms this pair
        /// </summary>
        public string P3DProperty { get; set; }

        /// <summary>
        /// If TRUE, this PropertyPair entry is used in property mapping (both-way synchronization)
        /// If FALSE, this PropertyPair entry is used in pass-through only. If this P&ID property changes, the 3D property will be changed to that value
        /// </summary>
        public bool MapProperty { get; set; }

        /// <summary>
        /// If true, this property is considered during inconsistency check
        /// </summary>
        public bool UseForInconsistencyCheck { get; set; }

        /// <summary>
        /// If UseForInconsistencyCheck is true, this specifies that in cases where the property value is inconsistent between the two, which one should be updated
        /// </summary>
        public InconsistencyUpdateType InconsistencyUpdateType { get; set; }

        /// <summary>
        /// If true, allows user to ignore inconsistency
        /// </summary>
        public bool AllowIgnoringInconsistency { get; set; }

        /// <summary>
        /// Not serialized, so a reloaded config gets new guids.
        /// </summary>
        [XmlIgnore]
        public Guid PropertyPairGuid
        {
            get { return _propertyPairGuid; }
            set { _propertyPairGuid = value; }
        }

        /// <summary>
        /// Does not serialize; for future use! Not implemented for CONFIG file XML serialization/deserialization
        /// </summary>
        [XmlIgnore]
        public bool HasErrors { get { return false; } }


        /// <summary>
        /// Excluded from XML, so the snapshot lives only in memory.
        /// </summary>
        [XmlIgnore]
        public PropertyPair SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This method causes the saveCopy variable to contain a copy of this object (via the Clone method)
        /// </summary>
        public void MakeSaveCopy()
        {
            // The snapshot shares this object's guid, so comparing against it reports only setting
            // changes.
            this.SaveCopy = this.Clone(true);
        }

        //The Clone method causes an identical copy of this object (but a distinct object) to be created and returned
        public PropertyPair Clone(bool makeSaveCopy = false)
        {
            PropertyPair clone = new PropertyPair();
            clone.AssignFrom(this, makeSaveCopy);
            return (clone);
        }

        //The AssignFrom method causes all property values in the calling object to take on the values in object src
        public void AssignFrom(PropertyPair src, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            this.PIDProperty = src.PIDProperty.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            this.P3DProperty = src.P3DProperty.StringCopy();

            //copy over the remaining primitive properties
            this.MapProperty = src.MapProperty;
            // Every flag is copied, so a clone keeps the same sync and inconsistency behavior.
            this.UseForInconsistencyCheck = src.UseForInconsistencyCheck;
            this.InconsistencyUpdateType = src.InconsistencyUpdateType;
            this.AllowIgnoringInconsistency = src.AllowIgnoringInconsistency;
            // The guid is copied last to keep the clone's identity; the constructor's new guid is
            // overwritten.
            this.PropertyPairGuid = src.PropertyPairGuid;
        }

        /// <summary>
        /// This method assigns the new version of this object
        /// </summary>
        /// <param name="makeSaveCopy">Passed on to AssignAs</param>
        /// <returns></returns>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyPair CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyPair clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyPair();
            this.AssignAs(clone, makeSaveCopy);
            return (clone);
        }

        //The AssignAs method causes all property values in object clone, *which is the new version of this object*, to take on the values in the calling object
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyPair clone, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            clone.PIDProperty = this.PIDProperty.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            clone.P3DProperty = this.P3DProperty.StringCopy();

            //copy over the remaining primitive properties
            clone.MapProperty = this.MapProperty;
            clone.UseForInconsistencyCheck = this.UseForInconsistencyCheck;
            clone.InconsistencyUpdateType = this.InconsistencyUpdateType;
            clone.AllowIgnoringInconsistency = this.AllowIgnoringInconsistency;
            // The converted pair keeps the same identity as the V1 pair.
            clone.PropertyPairGuid = this.PropertyPairGuid;
        }

        /// <summary>
        /// This method returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The inconsistency settings are not shown in this text.
            return $"{base.ToString()} <{this.PropertyPairGuid.ToString()}> (V1), <{this.PIDProperty}>, <{this.P3DProperty}>, <{this.MapProperty}>";
        }

        /// <summary>
        /// This method returns true if the calling objects properties match the properties in the second object
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare (PropertyPair second)
        {
            //if the second object is null, return false
            if ((object)second == null)
            {
                return false;
            }

            //if the properties in this object don't match the properties of the second object, return false
            if (this.PIDProperty != second.PIDProperty || this.P3DProperty != second.P3DProperty || this.MapProperty != second.MapProperty || this.UseForInconsistencyCheck != second.UseForInconsistencyCheck || this.InconsistencyUpdateType != second.InconsistencyUpdateType || this.AllowIgnoringInconsistency != second.AllowIgnoringInconsistency || this.PropertyPairGuid != second.PropertyPairGuid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This hides object.Equals(object, object). A non-PropertyPair argument makes the cast
        /// throw.
        /// </summary>
        public static bool Equals(object first, object second)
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
            return ((PropertyPair)first).Compare((PropertyPair)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is PropertyPair && this.Compare((PropertyPair)second))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casting to object routes the call to the static Equals and avoids recursion.
        /// </summary>
        public static bool operator ==(PropertyPair first, PropertyPair second)
        {
            return PropertyPair.Equals((object)first, (object)second);
        }

        public static bool operator !=(PropertyPair first, PropertyPair second)
        {
            return !PropertyPair.Equals((object)first, (object)second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                hash = hash * 3 ^ (PIDProperty != null ? PIDProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (P3DProperty != null ? P3DProperty.GetHashCode() : 0);
                // Every field Compare checks is hashed, so equal pairs give equal hashes.
                hash = hash * 3 ^ MapProperty.GetHashCode();
                hash = hash * 3 ^ this.UseForInconsistencyCheck.GetHashCode();
                hash = hash * 3 ^ this.InconsistencyUpdateType.GetHashCode();
                hash = hash * 3 ^ this.AllowIgnoringInconsistency.GetHashCode();
                hash = hash * 3 ^ this.PropertyPairGuid.GetHashCode();

                return hash;
            }
        }
    }
}
