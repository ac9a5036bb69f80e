/*
 * Holds three property-name strings and an ordered list of ClassPropertiesMap entries for the
 * spec-driven link configuration, all serialized through XmlSerializer attributes. Compare checks
 * the strings and then the list item by item, and the static Equals, the Equals override and the
 * == and != operators all reach it. GetHashCode folds in the same strings and items. Clone and
 * MakeSaveCopy go through AssignFrom, which copies the group guid and clones each map. A second
 * AssignFrom overload fills the group from a SpecDrivenLinkConfig.V9 configuration without
 * touching the guid.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Class to represent a collection of settings with unique ids
    /// </summary>
    [XmlRoot(ElementName = "PID3DRelationships")]
    public class PID3DRelationshipsGroup 
    {
        static ILog Log => LogHelper.Log();

        /// <summary>
        /// Per instance, so each PID3DRelationshipsGroup keeps its own parent.
        /// </summary>
        private SpecDrivenLinkConfiguration _parentConfiguration = null;

        /// <summary>
        /// Settings ID  for registration in SettingsMain
        /// </summary>
        public readonly static Guid _settingsId = new Guid("5fc18e73-2af7-4c71-a9f3-9a5c2d7f42be");

        /// <summary>
        /// Unique ID of class instance optionally used for fast compares and optionally used as key in dictionaries
        /// </summary>
        private Guid _pid3DRelationshipsGroupGuid = Guid.NewGuid();

        /// <summary>
        /// The explicit ElementName fixes the XML name, so the property can be renamed without
        /// changing stored files.
        /// </summary>
        [XmlElement(ElementName = "P3D_PIDPnPIDProperty")]
        public string P3D_PIDPnPIDProperty { get; set; }

        [XmlElement(ElementName = "PipeLineGroup_SizeProperty")]
        public string PipeLineGroup_SizeProperty { get; set; }

        [XmlElement(ElementName = "PipeLineGroup_SpecProperty")]
        public string PipeLineGroup_SpecProperty { get; set; }

        /// <summary>
        /// Serialized as a PIDToP3DPropertiesMap element with one ClassPropertiesMap child per
        /// entry. The order of the entries matters to Compare and GetHashCode.
        /// </summary>
        [XmlArray("PIDToP3DPropertiesMap")]
        [XmlArrayItem(typeof(ClassPropertiesMap), ElementName = "ClassPropertiesMap")]
        public List<ClassPropertiesMap> PIDToP3DPropertiesMap { get; set; }

        /// <summary>
        /// Method return additional settings files as a list of strings through an reference
        /// </summary>
        /// <param name="additionalSettingFiles"> Reference to the list of additional setting files </param>
        /// <returns> True|False if need or not additional file </returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;// This settings don't have additional files
        }

        [XmlIgnore]
        public Guid PID3DRelationshipsGroupGuid
        {
            get => _pid3DRelationshipsGroupGuid;
            set => _pid3DRelationshipsGroupGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                // No check is made, so the group never reports errors.
                return false;
            }
        }

        public PID3DRelationshipsGroup() 
        {
            // XmlSerializer creates instances through this constructor, so the list starts empty
            // rather than null.
            PIDToP3DPropertiesMap = new List<ClassPropertiesMap>();
        }

        public PID3DRelationshipsGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            // The guid stays the fresh one from the field initializer, because this AssignFrom
            // overload does not copy it.
            AssignFrom(src, false);
        }
        [XmlIgnore]
        public SpecDrivenLinkConfiguration ParentConfiguration
        {
            get { return _parentConfiguration; }
            set { _parentConfiguration = value; }
        }

        public bool Compare(PID3DRelationshipsGroup second)
        {
            if (second == null)
            {
                return false;
            }

            // Strings are compared with ordinal, case-sensitive ==. Neither the group guid nor
            // ParentConfiguration is part of the comparison.
            if (P3D_PIDPnPIDProperty != second.P3D_PIDPnPIDProperty ||
               PipeLineGroup_SizeProperty != second.PipeLineGroup_SizeProperty ||
               PipeLineGroup_SpecProperty != second.PipeLineGroup_SpecProperty)
            {
                return false;
            }
            // Comparing lists

            if(PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap == null ||
                PIDToP3DPropertiesMap ==null && second.PIDToP3DPropertiesMap != null)
            {
                // Reached when exactly one list is null. Two null lists pass on and count as
                // equal.
                return false;
            }
            if(PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap != null &&
                PIDToP3DPropertiesMap.Count != second.PIDToP3DPropertiesMap.Count)
            {
                return false;
            }
            if(PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap != null)
            {
                // Entries are paired by index, so reordered maps make the groups unequal. Each
                // pair must share ClassPropertiesMapGuid and then pass the ClassPropertiesMap !=
                // operator.
                for (int i = 0; i < PIDToP3DPropertiesMap.Count; i++)
                {
                    var currentItem = PIDToP3DPropertiesMap[i];
                    var secondItem = second.PIDToP3DPropertiesMap[i];
                    if (currentItem.ClassPropertiesMapGuid != secondItem.ClassPropertiesMapGuid)
                    {
                        return false;
                    }
                    if (secondItem == null || currentItem != secondItem)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The parameters are typed object, so the null checks are reference comparisons and do not
        /// call back into the overloaded ==. Non-null arguments are cast and must be
        /// PID3DRelationshipsGroup instances.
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
            return ((PID3DRelationshipsGroup) first).Compare((PID3DRelationshipsGroup) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PID3DRelationshipsGroup ? Compare((PID3DRelationshipsGroup) second) : false;
        }

        public static bool operator == (PID3DRelationshipsGroup first, PID3DRelationshipsGroup second)
        {
            return Equals(first, second);
        }

        public static bool operator != (PID3DRelationshipsGroup first, PID3DRelationshipsGroup second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step is (hash * 3) ^ value under unchecked, so overflow wraps. Example: 7
                // becomes 21 ^ the first string's hash, or 21 when that string is null. A null
                // list and an empty list both add one final ^ 0 step.
                int hash = 7;
                hash = hash * 3 ^ (P3D_PIDPnPIDProperty != null ? P3D_PIDPnPIDProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (PipeLineGroup_SizeProperty != null ? PipeLineGroup_SizeProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (PipeLineGroup_SpecProperty != null ? PipeLineGroup_SpecProperty.GetHashCode() : 0);
                if (PIDToP3DPropertiesMap != null && PIDToP3DPropertiesMap.Count > 0)
                {
                    foreach (var classPropertiesMap in PIDToP3DPropertiesMap)
                    {
                        hash = hash * 3 ^ classPropertiesMap.GetHashCode();
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                return hash;
            }
        }

        public PID3DRelationshipsGroup SaveCopy { get; set; } = null;

        public void MakeSaveCopy()
        {
            // The snapshot shares the group and map guids, so comparing it with the live group
            // shows whether settings were edited.
            SaveCopy = Clone(true);
        }

        public PID3DRelationshipsGroup Clone(bool makeSaveCopy = false)
        {
            PID3DRelationshipsGroup copy = new PID3DRelationshipsGroup();
            copy.AssignFrom(this, makeSaveCopy);

            return copy;
        }

        public void AssignFrom(PID3DRelationshipsGroup src, bool makeSaveCopy = false)
        {
            // Copying the guid keeps the clone's identity. SaveCopy and ParentConfiguration are
            // not copied.
            PID3DRelationshipsGroupGuid = src.PID3DRelationshipsGroupGuid;
            P3D_PIDPnPIDProperty = src.P3D_PIDPnPIDProperty.StringCopy();
            PipeLineGroup_SizeProperty = src.PipeLineGroup_SizeProperty.StringCopy();
            PipeLineGroup_SpecProperty = src.PipeLineGroup_SpecProperty.StringCopy();
            // A null source list leaves the current list as it is. Otherwise every map is cloned,
            // and null entries stay null.
            if (src.PIDToP3DPropertiesMap != null)
            {
                PIDToP3DPropertiesMap = new List<ClassPropertiesMap>();
                foreach (var classPropertiesMap in src.PIDToP3DPropertiesMap)
                {
                    PIDToP3DPropertiesMap.Add(classPropertiesMap?.Clone(false));
                }
            }
        }

        /// <summary>
        /// Converts each V9 map with CloneAs and leaves the guid unchanged. A null source list
        /// keeps the current list.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            P3D_PIDPnPIDProperty = src.P3D_PIDPnPIDProperty.StringCopy();
            PipeLineGroup_SizeProperty = src.PipeLineGroup_SizeProperty.StringCopy();
            PipeLineGroup_SpecProperty = src.PipeLineGroup_SpecProperty.StringCopy();
            if (src.PIDToP3DPropertiesMap != null)
            {
                PIDToP3DPropertiesMap = new List<ClassPropertiesMap>();
                foreach (var classPropertiesMap in src.PIDToP3DPropertiesMap)
                {
                    PIDToP3DPropertiesMap.Add(classPropertiesMap?.CloneAs(false));
                }
            }
        }


        /// <summary>
        /// Clears all lists
        /// </summary>
        public void ClearLists()
        {
            // Clears the existing list object in place, so references to it held elsewhere see the
            // change.
            PIDToP3DPropertiesMap.Clear();
        }
        public override string ToString()
        {
            return $"{base.ToString()} <{PID3DRelationshipsGroupGuid}> (V2)>";
        }
    }
}
