using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// Causes mapping of columns from linked excel sheet on pipe part port name
    /// </summary>
    public class PortColumnInfo
    {
        // the save copy variable and property
        private PortColumnInfo _saveCopy;

        /// <summary>
        /// Excluded from XML so a snapshot is never written into the config file; it only holds
        /// state for the current session.
        /// </summary>
        [XmlIgnore]
        public PortColumnInfo SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Each new instance gets a fresh identity, and Compare treats two objects with different
        /// guids as different even when every other value matches.
        /// </summary>
        private Guid _portColumnInfoGuid = Guid.NewGuid();


        public PortColumnInfo()
        {
            // Every constructor creates an empty list so AddMappedColumn and Compare can use
            // MappedColumns without a null check on a new object.
            this.MappedColumns = new List<LinkedPortColumnInfo>();
        }

        public PortColumnInfo(PortName port)
        {
            this.MappedColumns = new List<LinkedPortColumnInfo>();
            // The enum is stored by its ToString name, so the port is matched by that text rather
            // than by the enum value.
            this.PortName = port.ToString();
        }

        public PortColumnInfo(string portName)
        {
            this.MappedColumns = new List<LinkedPortColumnInfo>();
            this.PortName = portName;
        }

        /// <summary>
        /// Name of port to look for in P&ID Data
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// List of mapped columns
        /// </summary>
        public List<LinkedPortColumnInfo> MappedColumns { get; set; }

        /// <summary>
        /// Method to add a LinkedPortColumnInfo (mapped column info) to this port 
        /// </summary>
        /// <param name="classColumnName"></param>
        /// <param name="externalColumnName"></param>
        /// <param name="useAsFilter"></param>
        public void AddMappedColumn(string classColumnName, string externalColumnName, bool useAsFilter = false)
        {
            // Duplicates are not checked, so adding the same column pair twice gives two entries
            // with different guids.
            LinkedPortColumnInfo mapping = new LinkedPortColumnInfo() { ClassColumn = classColumnName, ExternalColumn = externalColumnName, UseAsFilter = useAsFilter };
            MappedColumns.Add(mapping);
        }

        /// <summary>
        /// Not serialized, so an object read back from XML gets a new guid and no longer compares
        /// equal to the object that was saved.
        /// </summary>
        [XmlIgnore]
        public Guid PortColumnInfoGuid
        {
            get { return _portColumnInfoGuid; }
            set { _portColumnInfoGuid = value; }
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
            // The snapshot keeps the same guid as this object, so Compare against SaveCopy reports
            // only changes in value.
            this.SaveCopy = this.Clone(true);
        }

        //The Clone method causes an identical copy of this object (but a distinct object) to be created and returned
        public PortColumnInfo Clone(bool makeSaveCopy = false)
        {
            PortColumnInfo clone = new PortColumnInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return (clone);
        }

        //The AssignFrom method causes all property values in the calling object to take on the values in object src
        public void AssignFrom(PortColumnInfo src, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            this.PortName = src.PortName.StringCopy();

            //if src.MappedColumns is null, leave this.MappedColumns unchanged
            if (src.MappedColumns != null)
            {
                //clear this.MappedColumns
                this.MappedColumns = new List<LinkedPortColumnInfo>();
                // iterate over each item in the source, making a clone of each item and adding it to this.MappedColumns
                foreach (LinkedPortColumnInfo item in src.MappedColumns)
                {
                    // A null entry stays null in the copy, so the list keeps its length and order.
                    this.MappedColumns.Add(item?.Clone());
                }
            }

            //copy over the remaining primitive properties
            this.PortColumnInfoGuid = src.PortColumnInfoGuid;
        }

        /// <summary>
        /// This method assigns the new version of this object
        /// </summary>
        /// <param name="makeSaveCopy">Passed on to AssignAs</param>
        /// <returns></returns>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortColumnInfo clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortColumnInfo();
            this.AssignAs(clone, makeSaveCopy);
            return (clone);
        }

        //The AssignAs method causes all property values in object clone, *which is the new version of this object*, to take on the values in the calling object
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.PortColumnInfo clone, bool makeSaveCopy = false)
        {
            //special handling required for string properties; use the StringCopy extension method
            clone.PortName = this.PortName.StringCopy();
            //if this.MappedColumns is null, leave clone.MappedColumns unchanged
            if (this.MappedColumns != null)
            {
                //clear clone.MappedColumns
                clone.MappedColumns = new List<FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedPortColumnInfo>();
                // iterate over each item in the source, making a clone of each item and adding it to clone.MappedColumns
                foreach (LinkedPortColumnInfo item in this.MappedColumns)
                {
                    // Each item is converted to the newer type, so the new object shares no list
                    // or items with this one.
                    clone.MappedColumns.Add(item?.CloneAs());
                }
            }

            //copy over the remaining primitive properties
            clone.PortColumnInfoGuid = this.PortColumnInfoGuid;
        }

        /// <summary>
        /// This method returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The V1 tag marks the old config version in logs.
            return $"{base.ToString()} <{this.PortColumnInfoGuid.ToString()}> (V1), <{this.PortName}>";
        }

        /// <summary>
        /// This method returns true if the calling objects properties match the properties in the second object
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare (PortColumnInfo second)
        {
            //if the second object is null, return false
            if ((object)second == null)
            {
                return false;
            }

            //if the simple properties in this object don't match the properties of the second object, return false
            if (this.PortName != second.PortName)
            {
                return false;
            }

            //if the guids don't match, return false
            if (this.PortColumnInfoGuid != second.PortColumnInfoGuid)
            {
                return false;
            }

            //if the count of the lists in the calling object does not match the corresponding list in the second object, return false
            if (this.MappedColumns.Count != second.MappedColumns.Count)
            {
                return false;
            }

            //for each item in the MappedColumns list, determine if it has changed
            for (int i = 0; i < this.MappedColumns.Count; i++)
            {
                // compare the items in the two lists, if there is a mismatch, return false
                LinkedPortColumnInfo item1 = this.MappedColumns[i];
                LinkedPortColumnInfo item2 = second.MappedColumns[i];

                //if the guids don't match, return false
                if(item1.LinkedPortColumnInfoGuid != item2.LinkedPortColumnInfoGuid)
                {
                    return false;
                }

                // This uses LinkedPortColumnInfo's own operator, so the items are compared by that
                // type's rules.
                if (item1 != item2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This hides object.Equals(object, object). A non-null argument that is not a
        /// PortColumnInfo makes the cast throw instead of returning false.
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
            // The result depends on argument order only through Compare, which is not symmetric
            // when lists are null.
            return ((PortColumnInfo)first).Compare((PortColumnInfo)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is PortColumnInfo && this.Compare((PortColumnInfo)second))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casting to object sends the call to the static Equals, so comparing with null cannot
        /// recurse into this operator.
        /// </summary>
        public static bool operator ==(PortColumnInfo first, PortColumnInfo second)
        {
            return PortColumnInfo.Equals((object)first, (object)second);
        }

        public static bool operator !=(PortColumnInfo first, PortColumnInfo second)
        {
            return !PortColumnInfo.Equals((object)first, (object)second);
        }

        /// <summary>
        /// The guid is part of the hash, matching Compare. An empty list and a null list give the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                hash = hash * 3 ^ (PortName != null ? PortName.GetHashCode() : 0);

                if (MappedColumns != null && MappedColumns.Count > 0)
                {
                    foreach (LinkedPortColumnInfo item in MappedColumns)
                    {
                        // A null item throws here.
                        hash = hash * 3 ^ item.GetHashCode();
                    }
                }
                else
                {
                    // An empty or missing list still adds one step, so the hash has the same
                    // number of steps either way.
                    hash = hash * 3 ^ 0.GetHashCode();
                }

                hash = hash * 3 ^ this.PortColumnInfoGuid.GetHashCode();

                return hash;
            }
        }
    }
}
