/*
 * Pairs a PIDClass name with a P3DClass name and holds the ordered PropertyPair list that maps
 * properties between them, serialized as MappedProperties with PropertyPair elements. AssignFrom
 * deep-copies the pairs through PropertyPair.Clone, so a save copy does not share pair objects
 * with the instance being edited. Compare then checks both class names, the Guid and each pair in
 * order, and GetHashCode follows the same fields so that equal maps hash alike.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class ClassPropertiesMap
    {
        static private ILog Log => LogHelper.Log();

        private Guid _classPropertiesMapGuid = Guid.NewGuid();

        /// <summary>
        /// saved copy for undo comparisions for dataItem edits
        /// </summary>
        private ClassPropertiesMap _saveCopy;

        [XmlAttribute("PIDClass")]
        public string PIDClass { get; set; }
        [XmlAttribute("P3DClass")]
        public string P3DClass { get; set; }

        [XmlArray("MappedProperties")]
        [XmlArrayItem(typeof(PropertyPair), ElementName = "PropertyPair")]
        public List<PropertyPair> MappedProperties { get; set; }

        [XmlIgnore]
        public Guid ClassPropertiesMapGuid { get => _classPropertiesMapGuid; set => _classPropertiesMapGuid = value; }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public ClassPropertiesMap SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public ClassPropertiesMap Clone(bool makeSaveCopy = false)
        {
            ClassPropertiesMap copy = new ClassPropertiesMap();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Copies the Guid and both class names, then builds a new list of cloned pairs, where a
        /// null entry stays null. When the source list is null, this instance keeps its existing
        /// list rather than clearing it.
        /// </summary>
        public void AssignFrom(ClassPropertiesMap src,
            bool makeSaveCopy = false)
        {
            ClassPropertiesMapGuid = src.ClassPropertiesMapGuid;
            PIDClass = src.PIDClass.StringCopy();
            P3DClass = src.P3DClass.StringCopy();

            if (src.MappedProperties != null)
            {
                MappedProperties = new List<PropertyPair>();
                foreach (var item in src.MappedProperties)
                {
                    MappedProperties.Add(item?.Clone(false));
                }
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(" <" + ClassPropertiesMapGuid + ">");
            sb.Append(" (V2)");

            sb.Append(", <" + PIDClass + ">");
            sb.Append(", <" + P3DClass + ">");
            // MappedProperties prints as the list's own ToString text followed by its count, or 0
            // when the list is null.
            sb.Append(", <" + MappedProperties + "" +
                      $" ({MappedProperties?.Count ?? 0})>");

            return sb.ToString();
        }

        /// <summary>
        /// Both lists must be null, or both non-null and of the same length. Pairs are compared
        /// position by position, first by PropertyPairGuid and then with the PropertyPair !=
        /// operator, so the same pairs in a different order make the maps unequal.
        /// </summary>
        public bool Compare(ClassPropertiesMap second)
        {
            if (second == null)
            {
                return false;
            }

            if (PIDClass != second.PIDClass ||
                P3DClass != second.P3DClass ||
                this.ClassPropertiesMapGuid != second.ClassPropertiesMapGuid)
            {
                return false;
            }
            else
            {
                if (MappedProperties != null && second.MappedProperties == null ||
                    MappedProperties == null && second.MappedProperties != null)
                    return false;

                if (MappedProperties != null && second.MappedProperties != null)
                {
                    if (MappedProperties.Count != second.MappedProperties.Count)
                        return false;

                    for (int pos = 0; pos < MappedProperties.Count; pos++)
                    {
                        PropertyPair firstChild = MappedProperties[pos];
                        PropertyPair secondChild = second.MappedProperties[pos];

                        if (firstChild.PropertyPairGuid != secondChild.PropertyPairGuid)
                            return false;

                        if (secondChild == null || firstChild != secondChild)
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Backs == and !=. Two nulls are equal and one null is not. Otherwise both arguments are
        /// cast to ClassPropertiesMap and compared.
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
            ClassPropertiesMap firstPoint = (ClassPropertiesMap)first;
            return firstPoint.Compare((ClassPropertiesMap)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            else
            {
                if (!(second is ClassPropertiesMap))
                {
                    return false;
                }
            }
            return this.Compare((ClassPropertiesMap)second);
        }

        public static bool operator ==(ClassPropertiesMap first, ClassPropertiesMap second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ClassPropertiesMap first, ClassPropertiesMap second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Folds in each pair's hash in list order, computing (hash * 3) XOR value from a start of
        /// 7, then the Guid. A null list and an empty list both fold in 0, so they hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ (PIDClass != null ? PIDClass.GetHashCode() : 0);
            hash = hash * 3 ^ (P3DClass != null ? P3DClass.GetHashCode() : 0);

            if (MappedProperties != null && MappedProperties.Count > 0)
            {
                foreach (var item in MappedProperties)
                {
                    hash = hash * 3 ^ (item.GetHashCode());
                }
            }
            else
            {
                hash = hash * 3 ^ (0);
            }
            hash = hash * 3 ^ (ClassPropertiesMapGuid.GetHashCode());
            return hash;
        }
    }
}
