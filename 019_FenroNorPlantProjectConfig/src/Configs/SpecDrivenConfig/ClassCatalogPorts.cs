/*
 * Pairs a class name with a comma-separated port list kept in Port, which is the value that gets
 * serialized. Ports is a list derived from Port that exists only after AddToPorts runs. Clone,
 * AssignFrom and MakeSaveCopy copy ClassName, Port and the Guid for undo comparison, and equality
 * and hashing use those same three values.
 */
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class ClassCatalogPorts
    {
        private Guid _classCatalogPortsGuid = Guid.NewGuid();

        /// <summary>
        /// saved copy for undo comparisions for dataItem edits
        /// </summary>
        private ClassCatalogPorts _saveCopy;

        public string ClassName { get; set; }
        [XmlIgnore]
        public List<string> Ports { get; set; }
        public string Port { get; set; }

        /// <summary>
        /// Rebuilds Ports from Port by splitting on commas without trimming, so "A, B" gives "A"
        /// and " B". A null or empty Port gives an empty list. Call it whenever Port changes,
        /// including after deserialization or AssignFrom, since nothing else fills Ports.
        /// </summary>
        public void AddToPorts()
        {
            Ports = new List<string>();
            if (!string.IsNullOrEmpty(Port))
            {
                var splits = Port.Split(',');
                Ports.AddRange(splits);
            }
        }

        [XmlIgnore]
        public Guid ClassCatalogPortsGuid { get => _classCatalogPortsGuid; set => _classCatalogPortsGuid = value; }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public ClassCatalogPorts SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public ClassCatalogPorts Clone(bool makeSaveCopy = false)
        {
            ClassCatalogPorts copy = new ClassCatalogPorts();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Copies ClassName, Port and the Guid only. Ports is not copied, so a copy needs
        /// AddToPorts before Ports is read.
        /// </summary>
        public void AssignFrom(ClassCatalogPorts src,
            bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            Port = src.Port.StringCopy();

            // these should match when the initial save copy is cloned from this object
            ClassCatalogPortsGuid = src.ClassCatalogPortsGuid;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(" <" + ClassCatalogPortsGuid + ">");
            sb.Append(" (V2)");

            sb.Append(", <" + ClassName + ">");
            sb.Append(", <" + Port + ">");

            return sb.ToString();
        }

        /// <summary>
        /// Equal when ClassName, Port and the Guid all match. Ports is ignored, so two instances
        /// whose Port strings differ only in spacing are unequal.
        /// </summary>
        public bool Compare(ClassCatalogPorts second)
        {
            if (second == null)
            {
                return false;
            }
            return (this.ClassName == second.ClassName &&
                this.Port == second.Port && this.ClassCatalogPortsGuid == second.ClassCatalogPortsGuid);
        }

        /// <summary>
        /// Backs == and !=. Two nulls are equal and one null is not. Otherwise both arguments are
        /// cast to ClassCatalogPorts and compared.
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
            ClassCatalogPorts firstPoint = (ClassCatalogPorts)first;
            return firstPoint.Compare((ClassCatalogPorts)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            else
            {
                if (!(second is ClassCatalogPorts))
                {
                    return false;
                }
            }
            return this.Compare((ClassCatalogPorts)second);
        }

        public static bool operator ==(ClassCatalogPorts first, ClassCatalogPorts second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ClassCatalogPorts first, ClassCatalogPorts second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Hashes the same three values that Compare uses, computing (hash * 3) XOR each value's
        /// hash from a start of 7, with 0 for a null string.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ (ClassName != null ? ClassName.GetHashCode() : 0);
            hash = hash * 3 ^ (Port != null ? Port.GetHashCode() : 0);
            hash = hash * 3 ^ (ClassCatalogPortsGuid.GetHashCode());
            return hash;
        }
    }
}
