/*
 * Describes one group of property rows inside a tab: its name, flags for including every property
 * by default and for being collapsed, the listed properties, an ordering list of properties, and
 * the names of removed properties. FindProperty looks rows up by Property equality, and
 * FindClassPropertyByName by ClassProperty type and name. Clone and AssignFrom deep-copy the group
 * with each property cloned, and MakeSaveCopy keeps such a copy for HasChanges. Compare backs
 * HasChanges, Equals, the operators and the hash, while CloneAs and AssignAs fill the matching
 * GroupDefinition of the PropertiesPaletteConfig namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
    [XmlRoot("GroupDefinition")]
    public class GroupDefinition
    {
        private GroupDefinition _saveCopy;
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// PropertiesOrder is left null here. A group read from XML without that element therefore
        /// keeps it null, which Compare treats as unlike an empty list.
        /// </summary>
        public GroupDefinition()
        {
            Properties = new List<Property>();
            RemovedProperties = new List<string>();
        }

        public string Name { get; set; }

        public bool IncludeAllPropertiesByDefault { get; set; }

        /// <summary>
        /// This value is not part of the XML, so every group read from a file has false here.
        /// </summary>
        [XmlIgnore]
        public bool IsInherited { get; set; }

        public bool IsCollapsed { get; set; }

        [XmlArray("Properties")]
        [XmlArrayItem("Property")]
        public List<Property> Properties { get; set; }

        [XmlArray("PropertiesOrder")]
        [XmlArrayItem("Property")]
        public List<Property> PropertiesOrder { get; set; }

        [XmlArray("RemovedProperties")]
        public List<string> RemovedProperties { get; set; }

        /// <summary>
        /// Returns the first listed property for which IsMatch holds, meaning the same runtime
        /// type, the same Name and, for related-class rows, the same RelatedClassName. Returns null
        /// when Properties is null or nothing matches. A null entry in Properties makes the call
        /// throw.
        /// </summary>
        public Property FindProperty(Property property)
        {
            if (Properties == null)
                return null;

            foreach (var p in Properties)
            {
                if (p.IsMatch(property))
                    return p;
            }

            return null;
        }

        /// <summary>
        /// The is test also admits any type derived from ClassProperty. The name match is an
        /// ordinal string comparison, and the first hit wins.
        /// </summary>
        public Property FindClassPropertyByName(string propertyName)
        {
            if (Properties == null)
                return null;

            foreach (var p in Properties)
            {
                if (p is ClassProperty && p.Name == propertyName)
                    return p;
            }

            return null;
        }

        [XmlIgnore]
        public GroupDefinition SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// A missing SaveCopy reports a change. Otherwise the result is the negation of Compare
        /// against the saved copy.
        /// </summary>
        public bool HasChanges()
        {
            if (this != SaveCopy)
                return true;
            return AreTablesMissing();
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public GroupDefinition Clone(bool makeSaveCopy = false)
        {
            var retVal = new GroupDefinition();
            retVal.AssignFrom(this, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// Each list is replaced only when the source list is non-null; a null source list leaves
        /// this group's own list in place. Properties are cloned through their virtual Clone, so
        /// each entry keeps its concrete type, and null entries stay null.
        /// </summary>
        public void AssignFrom(GroupDefinition src, bool makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            IncludeAllPropertiesByDefault = src.IncludeAllPropertiesByDefault;
            IsCollapsed = src.IsCollapsed;
            if (src.RemovedProperties != null)
            {
                RemovedProperties = new List<string>();
                foreach (var rp in src.RemovedProperties)
                    RemovedProperties.Add(rp.StringCopy());
            }

            if (src.Properties != null)
            {
                Properties = new List<Property>();
                foreach (var o in src.Properties)
                    Properties.Add(o?.Clone());
            }

            if (src.PropertiesOrder != null)
            {
                PropertiesOrder = new List<Property>();
                foreach (var o in src.PropertiesOrder)
                    PropertiesOrder.Add(o?.Clone());
            }
        }

        public PlantProjectConfig.Configs.PropertiesPaletteConfig.GroupDefinition CloneAs(
            bool makeSaveCopy = false)
        {
            var retVal = new PlantProjectConfig.Configs.PropertiesPaletteConfig.GroupDefinition();
            AssignAs(retVal, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// clone is the target that gets filled. Each property is converted with its own CloneAs.
        /// </summary>
        public void AssignAs(PlantProjectConfig.Configs.PropertiesPaletteConfig.GroupDefinition clone,
            bool makeSaveCopy = false)
        {
            clone.Name = Name.StringCopy();
            clone.IncludeAllPropertiesByDefault = IncludeAllPropertiesByDefault;
            clone.IsCollapsed = IsCollapsed;
            if (RemovedProperties != null)
            {
                clone.RemovedProperties = new List<string>();
                foreach (var rp in RemovedProperties)
                    clone.RemovedProperties.Add(rp.StringCopy());
            }

            if (Properties != null)
            {
                clone.Properties = new List<PlantProjectConfig.Configs.PropertiesPaletteConfig.Property>();
                foreach (var o in Properties)
                    clone.Properties.Add(o?.CloneAs());
            }
        }

        /// <summary>
        /// RemovedProperties and Properties are compared as sets by name with equal counts;
        /// PropertiesOrder is compared position by position.
        /// </summary>
        public bool Compare(GroupDefinition second)
        {
            // The is null pattern bypasses the overloaded == operator.
            if (second is null)
                return false;
            if (Name != second.Name || IncludeAllPropertiesByDefault != second.IncludeAllPropertiesByDefault
                                    || IsCollapsed != second.IsCollapsed)
                return false;
            if (RemovedProperties != null && second.RemovedProperties != null)
            {
                if (RemovedProperties.Count != second.RemovedProperties.Count)
                    return false;
                foreach (var baseRemovedProperty in RemovedProperties)
                {
                    if (!second.RemovedProperties.Contains(baseRemovedProperty))
                        return false;
                }
            }
            else if ((RemovedProperties == null && second.RemovedProperties != null) || (RemovedProperties != null &&
                     second.RemovedProperties == null))
            {
                return false;
            }

            // Properties are matched by Name and then checked with Property's != operator, so [A,
            // B] against [B, A] compares equal. A null entry, or a null Name in second, makes the
            // lookup throw.
            if (Properties != null && second.Properties != null)
            {
                if (Properties.Count != second.Properties.Count)
                    return false;
                foreach (var baseProperties in Properties)
                {
                    var compare = second.Properties.FirstOrDefault(o => o.Name.Equals(baseProperties.Name));
                    if (compare == null || baseProperties != compare)
                        return false;
                }
            }
            else if ((Properties == null && second.Properties != null) || (Properties != null && second.Properties ==
                null))
            {
                return false;
            }

            // Each pair goes through Property's != operator, which looks only at the runtime type,
            // Name and RelatedClassName.
            if (PropertiesOrder != null && second.PropertiesOrder != null)
            {
                if (PropertiesOrder.Count != second.PropertiesOrder.Count)
                    return false;
                for (var i = 0; i < PropertiesOrder.Count; i++)
                {
                    if (PropertiesOrder[i] != second.PropertiesOrder[i])
                        return false;
                }
            }
            else if ((PropertiesOrder == null && second.PropertiesOrder != null) || (PropertiesOrder != null &&
                     second.PropertiesOrder == null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shadows object.Equals(object, object) here so that == and != land on Compare. Two nulls
        /// are equal and a single null is not. A non-GroupDefinition argument throws at the cast.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((GroupDefinition)first).Compare((GroupDefinition)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is GroupDefinition && Compare((GroupDefinition)second);
        }

        public static bool operator ==(GroupDefinition first, GroupDefinition second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(GroupDefinition first, GroupDefinition second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// For example, a null Name with both flags false and empty lists gives 7, then 21, then
        /// 63, then 189. Setting IncludeAllPropertiesByDefault turns its step into 21 * 3 ^ 1 = 62,
        /// and the result becomes 186. Each property adds its own GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 7;
                hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);
                hash = hash * 3 ^ IncludeAllPropertiesByDefault.GetHashCode();
                hash = hash * 3 ^ IsCollapsed.GetHashCode();
                if (RemovedProperties != null)
                {
                    foreach (var rp in RemovedProperties)
                        hash = hash * 3 ^ (rp != null ? rp.GetHashCode() : 0);
                }

                if (Properties != null)
                {
                    foreach (var p in Properties)
                        hash = hash * 3 ^ (p != null ? p.GetHashCode() : 0);
                }

                if (PropertiesOrder != null)
                {
                    foreach (var p in PropertiesOrder)
                        hash = hash * 3 ^ (p != null ? p.GetHashCode() : 0);
                }

                return hash;
            }
        }
    }
}
