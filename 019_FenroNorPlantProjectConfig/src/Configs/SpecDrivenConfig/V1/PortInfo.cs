using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// Causes mapping of size, end type and other properties from the spec to the physical pipe part's port named in PortName
    /// </summary>
    public class PortInfo
    {
        // the save copy variable and property
        private PortInfo _saveCopy;

        /// <summary>
        /// Excluded from XML so the save snapshot is never written into the config file.
        /// </summary>
        [XmlIgnore]
        public PortInfo SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// A new identity per instance. Compare includes it, so separately built objects with equal
        /// values are still not equal.
        /// </summary>
        private Guid _portInfoGuid = Guid.NewGuid();

        /// <summary>
        /// OtherProperties stays null here, unlike MappedColumns in PortColumnInfo; Compare treats
        /// a null list as empty.
        /// </summary>
        public PortInfo()
        {
        }

        public PortInfo(PortName portName, string sizeProperty, string endTypeProperty)
        {
            this.PortName = portName;
            this.SizeProperty = sizeProperty;
            this.EndTypeProperty = endTypeProperty;
        }

        /// <summary>
        /// This class applies its size, end type and other property values to a port in a physical pipe with a matching port name
        /// </summary>
        public PortName PortName { get; set; }

        /// <summary>
        /// This is the mapped name to which the size property value will be applied to the port associated with this PortInfo
        /// </summary>
        public string SizeProperty { get; set; }

        /// <summary>
        /// This is the mapped name to which the end type property value will be applied to the port associated with this PortInfo
        /// </summary>
        public string EndTypeProperty { get; set; }

        /// <summary>
        /// This is the list of other properties that will be applied to the port associated with this PortInfo
        /// </summary>
        public List<PropertyMapping> OtherProperties { get; set; }

        /// <summary>
        /// Not serialized, so objects loaded from XML get new guids.
        /// </summary>
        [XmlIgnore]
        public Guid PortInfoGuid
        {
            get { return _portInfoGuid; }
            set { _portInfoGuid = value; }
        }

        /// <summary>
        /// Does not serialize; for future use! Not implemented for CONFIG file XML serialization/deserialization
        /// </summary>
        [XmlIgnore]
        public bool HasErrors { get { return false; } }


        /// <summary>
        /// This method causes the saveCopy variable to contain a copy of this object (via the Clone method)
        /// </summary>
        public void MakeSaveCopy()
        {
            // The snapshot keeps this object's guid, so Compare against it detects value changes
            // only.
            this.SaveCopy = this.Clone(true);
        }

        //The Clone method causes an identical copy of this object (but a distinct object) to be created and returned
        public PortInfo Clone(bool makeSaveCopy = false)
        {
            PortInfo clone = new PortInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return (clone);
        }

        //The AssignFrom method causes all property values in the calling object to take on the values in object src
        public void AssignFrom(PortInfo src, bool makeSaveCopy = false)
        {
            // PortName is an enum, so it is copied by value.
            this.PortName = src.PortName;
            //special handling required for string properties; use the StringCopy extension method
            this.SizeProperty = src.SizeProperty.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            this.EndTypeProperty = src.EndTypeProperty.StringCopy();
            //if src.OtherProperties is null, leave this.OtherProperties unchanged
            if (src.OtherProperties != null)
            {
                //clear this.OtherProperties
                this.OtherProperties = new List<PropertyMapping>();
                // iterate over each item in the source, making a clone of each item and adding it to this.OtherProperties
                foreach (PropertyMapping item in src.OtherProperties)
                {
                    // Null entries are kept as null so the copy has the same length and order.
                    this.OtherProperties.Add(item?.Clone());
                }
            }

            //copy over the remaining primitive properties
            this.PortInfoGuid = src.PortInfoGuid;
        }

        /// <summary>
        /// This method assigns the new version of this object
        /// </summary>
        /// <param name="makeSaveCopy">Passed on to AssignAs</param>
        /// <returns></returns>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortInfo CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortInfo clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortInfo();
            this.AssignAs(clone, makeSaveCopy);
            return (clone);
        }

        //The AssignAs method causes all property values in object clone, *which is the new version of this object*, to take on the values in the calling object
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortInfo clone, bool makeSaveCopy = false)
        {
            // The enum value is assigned directly, so the newer version must use the same PortName
            // type.
            clone.PortName = this.PortName;
            //special handling required for string properties; use the StringCopy extension method
            clone.SizeProperty = this.SizeProperty.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            clone.EndTypeProperty = this.EndTypeProperty.StringCopy();
            //if this.OtherProperties is null, leave clone.OtherProperties unchanged
            if (this.OtherProperties != null)
            {
                //clear clone.OtherProperties
                clone.OtherProperties = new List<FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PropertyMapping>();
                // iterate over each item in the source, making a clone of each item and adding it to clone.OtherProperties
                foreach (PropertyMapping item in this.OtherProperties)
                {
                    // Items are converted one by one to the newer PropertyMapping type.
                    clone.OtherProperties.Add(item?.CloneAs());
                }
            }

            //copy over the remaining primitive properties
            clone.PortInfoGuid = this.PortInfoGuid;
        }

        /// <summary>
        /// This method returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The V1 tag marks the old config version in logs. OtherProperties are not listed.
            return $"{base.ToString()} <{this.PortInfoGuid.ToString()}> (V1), <{this.PortName}>, <{this.SizeProperty}>, <{this.EndTypeProperty}>";
        }

        /// <summary>
        /// This method returns true if the calling objects properties match the properties in the second object
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare (PortInfo second)
        {
            //if the second object is null, return false
            if ((object)second == null)
            {
                return false;
            }

            //if the count of the lists in the calling object does not match the corresponding list in the second object, return false
            if ((this.OtherProperties?.Count ?? 0) != (second.OtherProperties?.Count ?? 0))
            {
                return false;
            }

            //if the simple properties in this object don't match the properties of the second object, return false
            if (this.PortName != second.PortName || this.SizeProperty != second.SizeProperty || this.EndTypeProperty != second.EndTypeProperty || this.PortInfoGuid != second.PortInfoGuid)
            {
                return false;
            }

            //for each item in the OtherProperties list, determine if it has changed
            for (int i = 0; i < (this.OtherProperties?.Count ?? 0); i++)
            {
                // compare the items in the two lists, if there is a mismatch, return false
                PropertyMapping item1 = this.OtherProperties[i];
                PropertyMapping item2 = second.OtherProperties[i];

                // if the guids don't match, return false
                // If item2 is null, return false
                // if they are not the same item, return false

                if(item1.PropertyMappingGuid != item2.PropertyMappingGuid)
                {
                    return false;
                }

                if (item2 == null || item1 != item2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This hides object.Equals(object, object). Passing a non-PortInfo object makes the cast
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
            return ((PortInfo)first).Compare((PortInfo)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is PortInfo && this.Compare((PortInfo)second))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casting to object routes the call to the static Equals and avoids recursion.
        /// </summary>
        public static bool operator ==(PortInfo first, PortInfo second)
        {
            return PortInfo.Equals((object)first, (object)second);
        }

        public static bool operator !=(PortInfo first, PortInfo second)
        {
            return !PortInfo.Equals((object)first, (object)second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                // An enum hash never throws, so PortName needs no null guard.
                hash = hash * 3 ^ PortName.GetHashCode();
                hash = hash * 3 ^ (SizeProperty != null ? SizeProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (EndTypeProperty != null ? EndTypeProperty.GetHashCode() : 0);

                if (OtherProperties != null && OtherProperties.Count > 0)
                {
                    foreach (PropertyMapping item in OtherProperties)
                    {
                        // A null list entry throws here.
                        hash = hash * 3 ^ item.GetHashCode();
                    }
                }
                else
                {
                    // An empty list and a null list hash the same way.
                    hash = hash * 3 ^ 0.GetHashCode();
                }

                hash = hash * 3 ^ this.PortInfoGuid.GetHashCode();

                return hash;
            }
        }
    }
}
