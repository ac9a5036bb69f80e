/*
 * Holds one port name and the ordered list of column mappings attached to that port. Each mapping
 * is a LinkedPortColumnInfo that pairs a class column with an external column and a filter flag.
 * AddMappedColumn appends mappings, and Clone and MakeSaveCopy go through AssignFrom, which copies
 * the guid and clones each mapping. Value equality runs through Compare, which the static Equals,
 * the Equals override and the == and != operators all reach.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Class to represent a collection of settings with unique ids
    /// </summary>
    public class PortColumnInfo 
    {
        /// <summary>
        /// Unique ID of class instance optionally used for fast compares and optionally used as key in dictionaries
        /// </summary>
        private Guid _portColumnInfoGuid = Guid.NewGuid();

        /// <summary>
        /// Stored in the XML under the attribute name AttributeFlow, not PortName, so stored files
        /// must use that name.
        /// </summary>
        [XmlAttribute("AttributeFlow")]
        public string PortName { get; set; }

        [XmlArray("MappedColumns")]
        [XmlArrayItem(typeof(LinkedPortColumnInfo), ElementName = "LinkedPortColumnInfo")]
        public List<LinkedPortColumnInfo> MappedColumns { get; set; }

        /// <summary>
        /// XmlSerializer uses this constructor, so MappedColumns starts non-null. Every constructor
        /// sets the list, which Compare depends on.
        /// </summary>
        public PortColumnInfo() 
        {
            MappedColumns = new List<LinkedPortColumnInfo>();
        }

        public PortColumnInfo(PortName port)
        {
            MappedColumns = new List<LinkedPortColumnInfo>();
            // The port value is stored as its ToString text.
            PortName = port.ToString();
        }

        public PortColumnInfo(string portName)
        {
            MappedColumns = new List<LinkedPortColumnInfo>();
            PortName = portName;
        }

        /// <summary>
        /// Appends without checking for an existing mapping, so the same pair can be added twice,
        /// and both copies count in Compare.
        /// </summary>
        public void AddMappedColumn(string classColumnName, string externalColumnName, bool useAsFilter = false)
        {
            LinkedPortColumnInfo linkedPortColumnInfo = new LinkedPortColumnInfo() 
            {ClassColumn = classColumnName, ExternalColumn = externalColumnName, UseAsFilter = useAsFilter };
            MappedColumns.Add(linkedPortColumnInfo);
        }

        [XmlIgnore]
        public Guid PortColumnInfoGuid
        {
            get => _portColumnInfoGuid;
            set => _portColumnInfoGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public PortColumnInfo SaveCopy { get; set; } = null;

        public void MakeSaveCopy()
        {
            // The snapshot keeps the same guids, so comparing it with the live object shows
            // whether the port name or the mappings changed.
            SaveCopy = Clone(true);
        }

        public PortColumnInfo Clone(bool makeSaveCopy = false)
        {
            PortColumnInfo copy = new PortColumnInfo();
            copy.AssignFrom(this, makeSaveCopy);

            return copy;
        }

        public void AssignFrom(PortColumnInfo src, bool makeSaveCopy = false)
        {
            PortName = src.PortName.StringCopy();
            // A null source list leaves the current list untouched. Null entries are copied as
            // null.
            if (src.MappedColumns != null)
            {
                MappedColumns = new List<LinkedPortColumnInfo>();
                foreach (var mappedColumn in src.MappedColumns)
                {
                    MappedColumns.Add(mappedColumn?.Clone(false));
                }
            }
            PortColumnInfoGuid = src.PortColumnInfoGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} <{PortColumnInfoGuid}> (V2), <{PortName}>";
        }

        public bool Compare(PortColumnInfo second)
        {
            if (second == null)
            {
                return false;
            }

            // The comparison is ordinal and case-sensitive. PortColumnInfoGuid itself is not
            // compared here; only each mapping's guid is.
            if (PortName != second.PortName)
            {
                return false;
            }
            // Comparing lists
            if (MappedColumns.Count != second.MappedColumns.Count)
            {
                return false;
            }
            // Both lists are read without null checks, so both must be non-null. Mappings are
            // paired by index, and each pair must share its guid and then pass the
            // LinkedPortColumnInfo != operator.
            for (int i = 0; i < MappedColumns.Count; i++)
            {
                var currentItem = MappedColumns[i];
                var secondItem = second.MappedColumns[i];
                if (currentItem.LinkedPortColumnInfoGuid != secondItem.LinkedPortColumnInfoGuid)
                {
                    return false;
                }
                if (currentItem != secondItem)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The parameters are typed object, which keeps these null checks from re-entering the
        /// overloaded ==. Non-null arguments are cast to PortColumnInfo.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if(first == null && second == null)
            {
                return true;
            }
            else if(first == null)
            {
                return false;
            }
            else if(second == null)
            {
                return false;
            }
            // Compare has a null check
            return ((PortColumnInfo) first).Compare((PortColumnInfo) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PortColumnInfo ? Compare((PortColumnInfo) second) : false;
        }

        public static bool operator == (PortColumnInfo first, PortColumnInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator != (PortColumnInfo first, PortColumnInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step is (hash * 3) ^ value, and overflow wraps. Mappings are folded in
                // order, a null or empty list adds one ^ 0 step, and the guid is folded in last.
                int hash = 7;
                hash = hash * 3 ^ (PortName != null ? PortName.GetHashCode() : 0);
                if (MappedColumns != null && MappedColumns.Count > 0)
                {
                    foreach (var mappedColumn in MappedColumns)
                    {
                        hash = hash * 3 ^ mappedColumn.GetHashCode();
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }
                hash = hash * 3 ^ PortColumnInfoGuid.GetHashCode();

                return hash;
            }
        }
    }
}
