/*
 * Pairs a PIDClass with a P3DClass and a list of PropertyPair entries for the V1 spec-driven
 * configuration, and gives it deep copy, conversion and value equality. AssignFrom and AssignAs
 * build a new list entry by entry through each PropertyPair's own Clone or CloneAs, so a copy
 * shares no list with its source. An XML-ignored guid made at construction travels with every copy
 * and takes part in Compare and GetHashCode. Copies of one object keep its identity, while
 * independently built look-alikes differ by guid. Equals, == and != all end in Compare.
 */
using System;
using System.Collections.Generic;

using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    public class ClassPropertiesMap
    {
        public string PIDClass { get; set; }
        public string P3DClass { get; set; }
        public List<PropertyPair> MappedProperties { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Guid ClassPropertiesMapGuid { get => _classPropertiesMapGuid; set => _classPropertiesMapGuid = value; }

        [System.Xml.Serialization.XmlIgnore]
        private Guid _classPropertiesMapGuid = Guid.NewGuid();



        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors => false;

        [System.Xml.Serialization.XmlIgnore]
        public ClassPropertiesMap SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        private ClassPropertiesMap _saveCopy;

        /// <summary>
        /// The snapshot gets its own list of cloned entries, so later edits to MappedProperties
        /// here do not reach it.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public ClassPropertiesMap Clone(bool makeSaveCopy = false)
        {
            var clone = new ClassPropertiesMap();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        public void AssignFrom(ClassPropertiesMap src, bool makeSaveCopy = false)



        {
            PIDClass = src.PIDClass.StringCopy();
            P3DClass = src.P3DClass.StringCopy();
            // When src.MappedProperties is null, this object's existing list is kept as it was
            // rather than cleared.
            if (src.MappedProperties is not null)
            {
                MappedProperties = [];
                foreach (var item in src.MappedProperties)
                {
                    // item?.Clone() keeps a null entry as null, so the copy has the same count and
                    // order as the source.
                    MappedProperties.Add(item?.Clone());
                }
            }
            ClassPropertiesMapGuid = src.ClassPropertiesMapGuid;
        }


        /// <summary>
        /// Converts to the same-named type one namespace up. Each list entry is converted with its
        /// own CloneAs, and the guid is kept.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.ClassPropertiesMap CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.ClassPropertiesMap();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.ClassPropertiesMap clone, bool makeSaveCopy = false)



        {
            clone.PIDClass = PIDClass.StringCopy();
            clone.P3DClass = P3DClass.StringCopy();
            // A null list here leaves clone.MappedProperties untouched.
            if (MappedProperties is not null)
            {
                clone.MappedProperties = [];
                foreach (var item in MappedProperties)
                {
                    clone.MappedProperties.Add(item?.CloneAs());
                }
            }
            clone.ClassPropertiesMapGuid = ClassPropertiesMapGuid;
        }

        public override string ToString()
        {
            // {MappedProperties} prints the list's type name, not its items. The count follows it
            // and reads 0 when the list is null.
            return $"{base.ToString()} " +
                $"<{ClassPropertiesMapGuid}> (V1), " +
                $"<{PIDClass}>, " +
                $"<{P3DClass}>, " +
                $"<{MappedProperties} ({MappedProperties?.Count ?? 0})>"
                ;
        }

        public bool Compare(ClassPropertiesMap second)
        {
            if (second is null)
            {
                return false;
            }
            // Scalar fields and the guid are checked first, so a mismatch there returns before any
            // list walk.
            if (!(
                PIDClass == second.PIDClass &&
                P3DClass == second.P3DClass &&
                ClassPropertiesMapGuid == second.ClassPropertiesMapGuid
                ))
            {
                return false;
            }

            // MappedProperties
            if ((MappedProperties is not null && second.MappedProperties is null) ||
                (MappedProperties is null && second.MappedProperties is not null))
            {
                // A null list and an empty list are not equal here: a one-sided null fails even
                // when the other list holds no entries.
                return false;
            }
            else if (MappedProperties is not null && second.MappedProperties is not null)
            {
                // Lists must match in length and in order, so [A, B] against [B, A] fails at index
                // 0 although both hold the same entries.
                if (MappedProperties.Count != second.MappedProperties.Count)
                {
                    return false;
                }
                for (int i = 0; i < MappedProperties.Count; i++)
                {
                    PropertyPair item = MappedProperties[i];
                    PropertyPair itemSecond = second.MappedProperties[i];

                    // Each pair must share its guid and also pass PropertyPair's own != test.
                    if ((item.PropertyPairGuid != itemSecond.PropertyPairGuid) || (itemSecond is null || item != itemSecond))
                    {
                        return false;
                    }
                }
            }
            return true;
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
            // Two nulls count as equal. A null against an instance does not, and any other
            // non-null type throws at the cast.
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
            return ((ClassPropertiesMap)first).Compare((ClassPropertiesMap)second);
        }
        /// <summary>
        /// An argument of another type returns false instead of throwing as the static overload
        /// does.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            return (second is ClassPropertiesMap) && Compare((ClassPropertiesMap)second);
        }

        public static bool operator ==(ClassPropertiesMap first, ClassPropertiesMap second)
        {
            // Check if the references are the same - also covers null
            // This should do the thing to compare also null objects - use Equals() on individual properties to compare value in the object
            return Equals(first, second);
        }
        public static bool operator !=(ClassPropertiesMap first, ClassPropertiesMap second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hashCode = 7;
            hashCode = hashCode * 3 ^ (PIDClass is not null ? PIDClass.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (P3DClass is not null ? P3DClass.GetHashCode() : 0);
            // Null and empty lists both add a single step of hash * 3 ^ 0, so they hash alike
            // although Compare tells them apart. A non-empty list folds every entry in list order.
            if (MappedProperties is not null && MappedProperties.Count > 0)
            {
                foreach (var item in MappedProperties)
                {
                    hashCode = hashCode * 3 ^ item.GetHashCode();
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }
            // The guid is folded last. Like the other fields it is mutable, so changing any of
            // them after the object is stored in a hashed collection hides it there.
            hashCode = hashCode * 3 ^ ClassPropertiesMapGuid.GetHashCode();
            return hashCode;
        }
    }
}
