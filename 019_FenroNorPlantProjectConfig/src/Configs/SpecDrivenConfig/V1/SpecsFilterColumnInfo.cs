using FenroNor.PlantToolsCommon;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// This class represents a mapped column for a specification filter
    /// </summary>
    public class SpecsFilterColumnInfo
    {
        // the save copy variable and property
        private SpecsFilterColumnInfo _saveCopy;

        /// <summary>
        /// The class-side column name used by the filter.
        /// </summary>
        public string ClassColumn { get; set; }

        /// <summary>
        /// The column name in the linked spreadsheet.
        /// </summary>
        public string ExternalColumn { get; set; }


        /// <summary>
        /// Not serialized, so a deserialized filter column gets a new guid.
        /// </summary>
        [XmlIgnore]
        public System.Guid SpecsFilterColumnInfoGuid
        {
            get { return _specsFilterColumnInfoGuid; }
            set { _specsFilterColumnInfoGuid = value; }
        }

        /// <summary>
        /// Does not serialize; for future use! Not implemented for CONFIG file XML serialization/deserialization
        /// </summary>
        [XmlIgnore]
        public bool HasErrors { get { return false; } }


        /// <summary>
        /// Excluded from XML, so the snapshot is kept only for the session.
        /// </summary>
        [XmlIgnore]
        public SpecsFilterColumnInfo SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This method causes the saveCopy variable to contain a copy of this object (via the Clone method)
        /// </summary>
        public void MakeSaveCopy()
        {
            // The snapshot keeps the guid, so Compare against it detects only column name edits.
            this.SaveCopy = this.Clone(true);
        }

        //The Clone method causes an identical copy of this object (but a distinct object) to be created and returned
        public SpecsFilterColumnInfo Clone(bool makeSaveCopy = false)
        {
            SpecsFilterColumnInfo clone = new SpecsFilterColumnInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return (clone);
        }

        //The AssignFrom method causes all property values in the calling object to take on the values in object src
        public void AssignFrom(SpecsFilterColumnInfo src, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            this.ClassColumn = src.ClassColumn.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            this.ExternalColumn = src.ExternalColumn.StringCopy();

            //copy over the remaining primitive properties
            this.SpecsFilterColumnInfoGuid = src.SpecsFilterColumnInfoGuid;
        }

        /// <summary>
        /// This method assigns the new version of this object
        /// </summary>
        /// <param name="makeSaveCopy">Passed on to AssignAs</param>
        /// <returns></returns>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecsFilterColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecsFilterColumnInfo clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecsFilterColumnInfo();
            this.AssignAs(clone, makeSaveCopy);
            return (clone);
        }

        //The AssignAs method causes all property values in object clone, *which is the new version of this object*, to take on the values in the calling object
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecsFilterColumnInfo clone, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            clone.ClassColumn = this.ClassColumn.StringCopy();
            //special handling required for string properties; use the StringCopy extension method
            clone.ExternalColumn = this.ExternalColumn.StringCopy();

            //copy over the remaining primitive properties
            clone.SpecsFilterColumnInfoGuid = this.SpecsFilterColumnInfoGuid;
        }

        /// <summary>
        /// This method returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The V1 tag marks the old config version in logs.
            return $"{base.ToString()} <{this.SpecsFilterColumnInfoGuid.ToString()}> (V1), <{this.ClassColumn}>, <{this.ExternalColumn}>";
        }

        /// <summary>
        /// This method returns true if the calling objects properties match the properties in the second object
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare (SpecsFilterColumnInfo second)
        {
            //if the second object is null, return false
            if ((object)second == null)
            {
                return false;
            }

            //if the properties in this object don't match the properties of the second object, return false
            if (this.ClassColumn != second.ClassColumn || this.ExternalColumn != second.ExternalColumn || this.SpecsFilterColumnInfoGuid != second.SpecsFilterColumnInfoGuid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This hides object.Equals(object, object). A non-SpecsFilterColumnInfo argument makes the
        /// cast throw.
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
            return ((SpecsFilterColumnInfo)first).Compare((SpecsFilterColumnInfo)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is SpecsFilterColumnInfo && this.Compare((SpecsFilterColumnInfo)second))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casting to object sends the call to the static Equals, so null operands do not recurse.
        /// </summary>
        public static bool operator ==(SpecsFilterColumnInfo first, SpecsFilterColumnInfo second)
        {
            return SpecsFilterColumnInfo.Equals((object)first, (object)second);
        }

        public static bool operator !=(SpecsFilterColumnInfo first, SpecsFilterColumnInfo second)
        {
            return !SpecsFilterColumnInfo.Equals((object)first, (object)second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 3 and XORs, so column order affects the hash.
                int hash = 7;
                hash = hash * 3 ^ (ClassColumn != null ? ClassColumn.GetHashCode() : 0);
                hash = hash * 3 ^ (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0);

                hash = hash * 3 ^ this.SpecsFilterColumnInfoGuid.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Placed at the end, but it is still set before any constructor body, so every instance
        /// starts with a unique guid.
        /// </summary>
        private System.Guid _specsFilterColumnInfoGuid = System.Guid.NewGuid();

    }
}
