using FenroNor.PlantToolsCommon;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// This class represents the mapping between a given spec item and a given P&ID Class item. The spec item maps to the P&ID Class item.
    /// </summary>
    public class PropertyMapping
    {
        // the save copy variable and property
        private PropertyMapping _saveCopy;

        /// <summary>
        /// The name of the property in the spec
        /// </summary>
        public string SpecProperty { get; set; }
        /// <summary>
        /// Name of the class property - this item is filled in with the value of the corresponding spec property
        /// </summary>
        public string ClassProperty { get; set; }


        /// <summary>
        /// Not serialized, so each deserialized mapping gets a new guid and no longer equals the
        /// object that was saved.
        /// </summary>
        [XmlIgnore]
        public System.Guid PropertyMappingGuid
        {
            get { return _propertyMappingGuid; }
            set { _propertyMappingGuid = value; }
        }

        /// <summary>
        /// Does not serialize; for future use! Not implemented for CONFIG file XML serialization/deserialization
        /// </summary>
        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        /// <summary>
        /// Excluded from XML, so it is only kept for the session.
        /// </summary>
        [XmlIgnore]
        public PropertyMapping SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This method causes the saveCopy variable to contain a copy of this object (via the Clone method)
        /// </summary>
        public void MakeSaveCopy()
        {
            // The snapshot shares the guid, so comparing it with this object shows only changes in
            // value.
            this.SaveCopy = this.Clone(true);
        }

        //The Clone method causes an identical copy of this object (but a distinct object) to be created and returned
        public PropertyMapping Clone(bool makeSaveCopy = false)
        {
            PropertyMapping clone = new PropertyMapping();
            clone.AssignFrom(this, makeSaveCopy);
            return (clone);
        }

        //The AssignFrom method causes all property values in the calling object to take on the values in object src
        public void AssignFrom(PropertyMapping src, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            this.SpecProperty = src.SpecProperty.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            this.ClassProperty = src.ClassProperty.StringCopy();

            //copy over the remaining primitive properties
            this.PropertyMappingGuid = src.PropertyMappingGuid;
        }

        /// <summary>
        /// This method assigns the new version of this object
        /// </summary>
        /// <param name="makeSaveCopy">Passed on to AssignAs</param>
        /// <returns></returns>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyMapping CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyMapping clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyMapping();
            this.AssignAs(clone, makeSaveCopy);
            return (clone);
        }

        //The AssignAs method causes all property values in object clone, *which is the new version of this object*, to take on the values in the calling object
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyMapping clone, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            clone.SpecProperty = this.SpecProperty.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            clone.ClassProperty = this.ClassProperty.StringCopy();

            //copy over the remaining primitive properties
            clone.PropertyMappingGuid = this.PropertyMappingGuid;
        }

        /// <summary>
        /// This method returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The V1 tag marks the old config version in logs.
            return $"{base.ToString()} <{this.PropertyMappingGuid.ToString()}> (V1), <{this.SpecProperty}>, <{this.ClassProperty}>";
        }

        /// <summary>
        /// This method returns true if the calling objects properties match the properties in the second object
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare (PropertyMapping second)
        {
            //if the second object is null, return false
            if ((object)second == null)
            {
                return false;
            }

            //if the properties in this object don't match the properties of the second object, return false
            if (this.SpecProperty != second.SpecProperty || this.ClassProperty != second.ClassProperty || this.PropertyMappingGuid != second.PropertyMappingGuid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This hides object.Equals(object, object). A non-PropertyMapping argument makes the cast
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
            return ((PropertyMapping)first).Compare((PropertyMapping)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is PropertyMapping && this.Compare((PropertyMapping)second))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casting to object sends the call to the static Equals, so null operands do not recurse.
        /// </summary>
        public static bool operator ==(PropertyMapping first, PropertyMapping second)
        {
            return PropertyMapping.Equals((object)first, (object)second);
        }

        public static bool operator !=(PropertyMapping first, PropertyMapping second)
        {
            return !PropertyMapping.Equals((object)first, (object)second);
        }

        /// <summary>
        /// Every field Compare uses is hashed, so equal objects give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                hash = hash * 3 ^ (SpecProperty != null ? SpecProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (ClassProperty != null ? ClassProperty.GetHashCode() : 0);

                hash = hash * 3 ^ this.PropertyMappingGuid.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Declared at the end, but the initializer still runs before any constructor body, so
        /// every instance starts with a unique guid.
        /// </summary>
        private System.Guid _propertyMappingGuid = System.Guid.NewGuid();

    }
}
