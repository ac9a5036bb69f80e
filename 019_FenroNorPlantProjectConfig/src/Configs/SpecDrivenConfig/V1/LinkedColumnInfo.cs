/*
 * Links a ClassColumn to an ExternalColumn with a Visible flag for the V1 spec-driven
 * configuration. It supplies copying, conversion to the same-named type in the parent namespace,
 * and value equality. The two column names and Visible are written by XML serialization, while the
 * guid, HasErrors and SaveCopy are ignored, so a loaded object gets a fresh guid from its field
 * initializer. Every copy path carries that guid over, and Compare checks it along with the other
 * three fields. Equals, == and != all end in Compare, and GetHashCode folds the same four values.
 */
using System;
using System.Collections.Generic;

using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    public class LinkedColumnInfo
    {
        public string ClassColumn { get; set; }
        public string ExternalColumn { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// The setter lets a copy take over its source's identity. Left unset, the value made at
        /// construction stays.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid LinkedColumnInfoGuid { get => _linkedColumnInfoGuid; set => _linkedColumnInfoGuid = value; }

        [System.Xml.Serialization.XmlIgnore]
        private Guid _linkedColumnInfoGuid = Guid.NewGuid();



        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors => false;

        [System.Xml.Serialization.XmlIgnore]
        public LinkedColumnInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        private LinkedColumnInfo _saveCopy;

        /// <summary>
        /// SaveCopy holds a separate snapshot with the same guid, so comparing it with this object
        /// later shows whether Visible or either column has changed.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public LinkedColumnInfo Clone(bool makeSaveCopy = false)
        {
            var clone = new LinkedColumnInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Copies Visible, both column names and the guid from src into this existing object.
        /// </summary>
        public void AssignFrom(LinkedColumnInfo src, bool makeSaveCopy = false)



        {
            Visible = src.Visible;
            ClassColumn = src.ClassColumn.StringCopy();
            ExternalColumn = src.ExternalColumn.StringCopy();
            LinkedColumnInfoGuid = src.LinkedColumnInfoGuid;
        }


        /// <summary>
        /// Builds the same-named type one namespace up and fills it through AssignAs with all four
        /// values, guid included.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo clone, bool makeSaveCopy = false)



        {
            clone.Visible = Visible;
            clone.ClassColumn = ClassColumn.StringCopy();
            clone.ExternalColumn = ExternalColumn.StringCopy();
            clone.LinkedColumnInfoGuid = LinkedColumnInfoGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} " +
                $"<{LinkedColumnInfoGuid}> (V1), " +
                $"<{ClassColumn}>, " +
                $"<{ExternalColumn}>, " +
                $"<{Visible}>"
                ;
        }

        public bool Compare(LinkedColumnInfo second)
        {
            // 'is null' tests the reference directly instead of going through the overloaded ==
            // operator.
            if (second is null)
            {
                return false;
            }
            // Visible is checked first. The column names compare by ordinal, case-sensitive string
            // ==, and the guids must match too.
            return
                Visible == second.Visible &&
                ClassColumn == second.ClassColumn &&
                ExternalColumn == second.ExternalColumn &&
                LinkedColumnInfoGuid == second.LinkedColumnInfoGuid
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
            // Two nulls count as equal, and a null against an instance does not.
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
            // Both arguments are cast to LinkedColumnInfo, so any other non-null type throws
            // InvalidCastException.
            return ((LinkedColumnInfo)first).Compare((LinkedColumnInfo)second);
        }
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            // An argument of another type returns false here instead of throwing.
            return (second is LinkedColumnInfo) && Compare((LinkedColumnInfo)second);
        }

        /// <summary>
        /// This resolves to the class's own static Equals(object, object), so the null rules above
        /// apply to == and !=.
        /// </summary>
        public static bool operator ==(LinkedColumnInfo first, LinkedColumnInfo second)
        {
            // Check if the references are the same - also covers null
            // This should do the thing to compare also null objects - use Equals() on individual properties to compare value in the object
            return Equals(first, second);
        }
        public static bool operator !=(LinkedColumnInfo first, LinkedColumnInfo second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Long explanation to why it's important also to use it with constructors carrying no values - especially for the later usage in Dictionary<K, V>.
        /// Find more at: https://learn.microsoft.com/en-us/dotnet/api/system.object.gethashcode?view=net-7.0#remarks
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            int hashCode = 7;
            // A bool hashes to 1 or 0, so Visible true turns 21 into 21 ^ 1 = 20, while false
            // leaves 21. The result changes whenever a field does, so the object should not be
            // edited while it sits in a Dictionary or HashSet.
            hashCode = hashCode * 3 ^ Visible.GetHashCode();
            hashCode = hashCode * 3 ^ (ClassColumn is not null ? ClassColumn.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (ExternalColumn is not null ? ExternalColumn.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ LinkedColumnInfoGuid.GetHashCode();
            return hashCode;
        }
    }
}
