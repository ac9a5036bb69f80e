/*
 * Holds one class name and its ports for a V1 spec-driven configuration, with copy, conversion and
 * value-equality helpers. Port is the comma-separated text that XML serialization writes, while
 * Ports is an ignored list that only AddToPorts fills from it. Each instance gets an XML-ignored
 * guid at construction, and Clone, AssignFrom and AssignAs carry it over. A copy therefore keeps
 * its source's identity, while two separately built objects with the same text differ unless the
 * guid is assigned across. Equals, == and != all end in Compare.
 */
using System;
using System.Collections.Generic;

using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    public class ClassCatalogPorts
    {
        public string ClassName { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public List<string> Ports { get; set; }
        public string Port { get; set; }
        /// <summary>
        /// Rebuilds Ports from Port on each call and replaces any earlier list. The split is on
        /// commas with no trimming, so "A, B" gives "A" and " B", and "A,,B" keeps an empty entry.
        /// A null or empty Port leaves an empty list.
        /// </summary>
        public void AddToPorts()
        {
            Ports = [];
            if (!string.IsNullOrEmpty(Port))
            {
                string[] ports = Port.Split(',');
                Ports.AddRange(ports);
            }
        }

        /// <summary>
        /// The guid is not serialized, so a deserialized object gets a fresh one from the field
        /// initializer. Equality and hashing both depend on it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid ClassCatalogPortsGuid { get => _classCatalogPortsGuid; set => _classCatalogPortsGuid = value; }

        [System.Xml.Serialization.XmlIgnore]
        private Guid _classCatalogPortsGuid = Guid.NewGuid();

        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors => false;

        [System.Xml.Serialization.XmlIgnore]
        public ClassCatalogPorts SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        private ClassCatalogPorts _saveCopy;

        /// <summary>
        /// Stores a separate snapshot that keeps the same guid, so later comparing it with this
        /// object shows whether ClassName or Port has changed.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public ClassCatalogPorts Clone(bool makeSaveCopy = false)
        {
            var clone = new ClassCatalogPorts();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Copies ClassName, Port and the guid only. Ports is not carried over, so call AddToPorts
        /// on the target when the list is needed.
        /// </summary>
        public void AssignFrom(ClassCatalogPorts src, bool makeSaveCopy = false)



        {
            ClassName = src.ClassName.StringCopy();
            Port = src.Port.StringCopy();
            ClassCatalogPortsGuid = src.ClassCatalogPortsGuid;
        }


        /// <summary>
        /// Converts to the same-named type one namespace up, copying the same three fields and
        /// keeping the guid.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.ClassCatalogPorts CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.ClassCatalogPorts();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.ClassCatalogPorts clone, bool makeSaveCopy = false)



        {
            clone.ClassName = ClassName.StringCopy();
            clone.Port = Port.StringCopy();
            clone.ClassCatalogPortsGuid = ClassCatalogPortsGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} " +
                $"<{ClassCatalogPortsGuid}> (V1), " +
                $"<{ClassName}>, " +
                $"<{Port}>"
                ;
        }

        public bool Compare(ClassCatalogPorts second)
        {
            // 'is null' checks the reference directly instead of going through this class's
            // overloaded == operator.
            if (second is null)
            {
                return false;
            }
            // String == is ordinal and case-sensitive, so "Inlet" and "inlet" differ. The guids
            // must also match.
            return
                ClassName == second.ClassName &&
                Port == second.Port &&
                ClassCatalogPortsGuid == second.ClassCatalogPortsGuid
                ;
        }

        /// <summary>
        /// Static method to compare the content of two instances (copy instead of reference).
        /// Find more at: https://learn.microsoft.com/en-us/dotnet/csharp/programming-guide/statements-expressions-operators/how-to-define-value-equality-for-a-type
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
            {
                return true; // treated as a single null object - 2 error list objects with null
            }
            if (first is null)
            {
                return false;
            }
            if (second is null)
            {
                return false;
            }
            // Both arguments are cast to ClassCatalogPorts, so any other non-null type throws
            // InvalidCastException here.
            return ((ClassCatalogPorts)first).Compare((ClassCatalogPorts)second);
        }
        /// <summary>
        /// Unlike the static overload, an argument of another type returns false instead of
        /// throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            return (second is ClassCatalogPorts) && Compare((ClassCatalogPorts)second);
        }

        /// <summary>
        /// Name lookup finds the class's own static Equals(object, object), so two nulls are equal
        /// and null against an instance is not.
        /// </summary>
        public static bool operator ==(ClassCatalogPorts first, ClassCatalogPorts second)
        {
            // Check if the references are the same - also covers null
            // This should do the thing to compare also null objects - use Equals() on individual properties to compare value in the object
            return Equals(first, second);
        }
        public static bool operator !=(ClassCatalogPorts first, ClassCatalogPorts second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Each field is folded as (hash * 3) XOR its hash, since * binds tighter than ^. A null
        /// string adds 0, so a null ClassName turns 7 into 21. The fields are mutable, so changing
        /// one after the object is stored in a Dictionary or HashSet hides it there.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 7;
            hashCode = hashCode * 3 ^ (ClassName is not null ? ClassName.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (Port is not null ? Port.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ ClassCatalogPortsGuid.GetHashCode();
            return hashCode;
        }
    }
}
