/*
 * Holds one catalog-assignment group of the spec-driven link configuration, read and written as
 * the AssignCatalog XML element: two part-family property names plus an ordered list of PortInfo
 * entries. A group can be built empty, copied from another group through Clone and AssignFrom, or
 * filled from the V9 SpecDrivenLinkConfiguration, whose ports are converted one entry at a time.
 * Value equality runs through Compare, and the static Equals, the instance Equals and both
 * operators all delegate to it. GetHashCode folds the same fields, and MakeSaveCopy keeps a deep
 * copy in SaveCopy so a later state can be checked against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    [XmlRoot(ElementName = "AssignCatalog")]
    public class AssignCatalogGroup
    {
        #region Members
        /// <summary>
        /// Each new instance gets a fresh GUID. The property hides it from XML, so a deserialized
        /// group keeps a new value unless code assigns one. Compare never looks at it.
        /// </summary>
        private Guid _assignCatalogGroupGuid = Guid.NewGuid();
        public static readonly Guid _settingsId = new Guid("e0637853-5929-46fe-b887-81d64391cc61");
        /// <summary>
        /// This field is static, so the value set through ParentConfiguration on any instance is
        /// the one every AssignCatalogGroup sees.
        /// </summary>
        private static SpecDrivenLinkConfiguration _parentConfiguration = null;
        #endregion

        #region Properties
        private static ILog Log => LogHelper.Log();

        public AssignCatalogGroup()
        {
            // Starting with an empty list lets ClearLists and Compare work on a newly built group.
            PortsInfo = new List<PortInfo>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so PortsInfo is non-null even when the V9
        /// source has no ports list.
        /// </summary>
        public AssignCatalogGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            AssignFrom(src);
        }

        [XmlIgnore]
        public SpecDrivenLinkConfiguration ParentConfiguration
        {
            get { return _parentConfiguration; }
            set { _parentConfiguration = value; }
        }

        [XmlElement(ElementName = "PartFamilySpecProperty")]
        public string PartFamilySpecProperty { get; set; }

        [XmlElement(ElementName = "PartFamilyClassProperty")]
        public string PartFamilyClassProperty { get; set; }

        [XmlArrayItem(ElementName = "PortInfo",Type = typeof(PortInfo))]
        [XmlArray("PortsInfo")]
        public List<PortInfo> PortsInfo { get; set; }

        [XmlIgnore]
        public Guid AssignCatalogGroupGuid
        {
            get { return _assignCatalogGroupGuid; }
            set { _assignCatalogGroupGuid = value; }
        }

        [XmlIgnore]
        public bool HasErrors => false;

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;
        }

        /// <summary>
        /// Compares the two property strings ordinally, then PortsInfo position by position. Counts
        /// must match and order matters, so the same entries in a different order compare unequal.
        /// A null list matches only a null list, and a null entry matches only a null entry at the
        /// same index. AssignCatalogGroupGuid and ParentConfiguration are not compared.
        /// </summary>
        public bool Compare(AssignCatalogGroup second)
        {
            if (second == null)
            {
                return false;
            }
            if (this.PartFamilyClassProperty != second.PartFamilyClassProperty ||
                 this.PartFamilySpecProperty != second.PartFamilySpecProperty)
            {
                return false;
            }

            if ((this.PortsInfo != null && second.PortsInfo == null) || (this.PortsInfo == null && second.PortsInfo != null))
            {
                return false;
            }
            if (this.PortsInfo != null && second.PortsInfo != null)
            {
                if (this.PortsInfo.Count != second.PortsInfo.Count)
                {
                    return false;
                }
                for (var iter = 0; iter < this.PortsInfo.Count; iter++)
                {
                    PortInfo thisPortInfoItem = this.PortsInfo[iter];
                    PortInfo otherPortInfoItem = second.PortsInfo[iter];
                    if (ReferenceEquals(thisPortInfoItem, null) || ReferenceEquals(otherPortInfoItem, null))
                    {
                        if (!ReferenceEquals(thisPortInfoItem, otherPortInfoItem))
                        {
                            return false;
                        }
                        continue;
                    }
                    // although the lists are sorted the same we will check based on the portinfo GUID
                    if(thisPortInfoItem.PortInfoGuid != otherPortInfoItem.PortInfoGuid)
                    {
                        return false;
                    }
                    if (otherPortInfoItem == null || thisPortInfoItem != otherPortInfoItem)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // I know that this isn't how C# comparisons are usually done, but it's the only way to get
        // myself to understand what is going on.
        // First implement an Equals static method that  checks for equality of its arguments.
        // Then implement  the instance function, and finally implement the == and != operators
        // and the equals and gethashcode _instance functions.
        public static bool Equals(object first, object second)
        {
            // Two nulls count as equal and one null as unequal. Otherwise both arguments are cast
            // to AssignCatalogGroup, so passing another type throws InvalidCastException. The ==
            // and != operators route here, and these null checks compare as object, so they do not
            // recurse into the operators.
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
            return ((AssignCatalogGroup)first).Compare((AssignCatalogGroup)second);
        }
        public override bool Equals(object? second)
        {
            if (second == null)
            {
                return false;
            }
            // The type test keeps other types away from the cast, so they simply compare unequal.
            return (second is AssignCatalogGroup) && Compare((AssignCatalogGroup)second);
        }
        public static bool operator ==(AssignCatalogGroup first, AssignCatalogGroup second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(AssignCatalogGroup first, AssignCatalogGroup second)
        {
            return !Equals(first, second);
        }
        // I went with the Effective Java implementation
        public override int GetHashCode()
        {
            // Starts at 7 and, for each field, multiplies by 3 and XORs in the field's hash, with
            // a null string adding 0. For example, with both strings null and no ports, 7 becomes
            // 21, then 63, then 189 from the else branch. Ports are folded in list order, like the
            // order-sensitive Compare.
            int result = 7;

            // Implement this for all relevant fields
            result = (result * 3) ^ (this.PartFamilyClassProperty != null ? this.PartFamilyClassProperty.GetHashCode() : 0);
            result = (result * 3) ^ (this.PartFamilySpecProperty != null ? this.PartFamilySpecProperty.GetHashCode() : 0);
            if(this.PortsInfo != null && this.PortsInfo.Count > 0)
            {
                foreach (var v in this.PortsInfo)
                {
                    result = (result * 3) ^ v.GetHashCode();
                }
            }
            else
            {
                result = (result * 3) ^ 0;
            }
            return result;
        }

        private AssignCatalogGroup _saveCopy;

        /// <summary>
        /// /// SaveCopy : if set by DetectChanges then this is the copy of __this__ to be compared in Save
        /// </summary>
        public AssignCatalogGroup SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        public void MakeSaveCopy()
        {
            // The copy owns a new PortsInfo list holding entries produced by PortInfo.Clone, so
            // replacing or reordering entries in this group does not change SaveCopy.
            SaveCopy = Clone(true);
        }

        public AssignCatalogGroup Clone(bool makeSaveCopy = false)
        {
            // The copy goes through the parameterless constructor and AssignFrom does not transfer
            // the GUID, so the clone carries its own new AssignCatalogGroupGuid. It still compares
            // equal, because Compare ignores the GUID.
            var result = new AssignCatalogGroup();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        /// <summary>
        /// Copies both property strings through StringCopy. When the source has a list, PortsInfo
        /// is replaced by a new list of cloned entries, with null entries kept as null. When
        /// src.PortsInfo is null, the current list is left as it was. src must not be null.
        /// </summary>
        public void AssignFrom(AssignCatalogGroup src, bool makeSaveCopy = false)
        {
            this.AssignCatalogGroupGuid = this.AssignCatalogGroupGuid;
            this.PartFamilyClassProperty = src.PartFamilyClassProperty.StringCopy();
            this.PartFamilySpecProperty = src.PartFamilySpecProperty.StringCopy();

            if (src.PortsInfo != null)
            {
                this.PortsInfo = new List<PortInfo>();
                foreach (var entry in src.PortsInfo)
                {
                    this.PortsInfo.Add(entry?.Clone(false));
                }
            }
        }

        // new version to assign from the older monolith class.
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            // Each V9 entry must be a V1.PortInfo for the foreach cast to succeed, and each is
            // converted by CloneAs. The GUID is left untouched, as is the list when the source has
            // none.
            this.PartFamilyClassProperty = src.PartFamilyClassProperty.StringCopy();
            this.PartFamilySpecProperty = src.PartFamilySpecProperty.StringCopy();

            if (src.PortsInfo != null)
            {
                this.PortsInfo = new List<PortInfo>();
                foreach (V1.PortInfo entry in src.PortsInfo)
                {
                    this.PortsInfo.Add(entry?.CloneAs(false));
                }
            }
        }

        #endregion

        #region Public Functions

        public void ClearLists()
        {
            // Clears the existing list in place, so PortsInfo must be non-null. The constructor
            // ensures this unless the setter has stored null.
            PortsInfo.Clear();
        }

        #endregion

        #region ToString Function
        public override string ToString()
        {
            // The base here is object, so this yields the full type name, the GUID in angle
            // brackets and a V2 marker.
            return $"{base.ToString()} <{AssignCatalogGroupGuid}> (V2)>";
        }
        #endregion
    }
}
