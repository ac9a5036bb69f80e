using System;
using System.Collections.Generic;

using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// The port-column counterpart of LinkedColumnInfo, with the added UseAsFilter flag. ToString
    /// labels it V2 even though it sits in the V1 namespace.
    /// </summary>
    public class LinkedPortColumnInfo
    {
        public LinkedPortColumnInfo()
        {
            // Sets UseAsFilter to false explicitly. If the XML has no UseAsFilter element, the
            // value stays false.
            UseAsFilter = false;
        }

        public string ClassColumn { get; set; }
        public string ExternalColumn { get; set; }

        /// <summary>
        /// New or changed for V2 - Indicates if this column should be used as filter criteria when retrieving data 
        /// for specification driven P&ID ports. For example if a catalog part order code column is specified then 
        /// only ports matching a value in the order code column will be retrieved for a given part UID.
        /// </summary>
        public bool UseAsFilter { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// The Guid is not serialized, so it identifies this record only within one session.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid LinkedPortColumnInfoGuid { get => _linkedPortColumnInfoGuid; set => _linkedPortColumnInfoGuid = value; }

        [System.Xml.Serialization.XmlIgnore]
        private Guid _linkedPortColumnInfoGuid = Guid.NewGuid();



        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors => false;

        [System.Xml.Serialization.XmlIgnore]
        public LinkedPortColumnInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        private LinkedPortColumnInfo _saveCopy;

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public LinkedPortColumnInfo Clone(bool makeSaveCopy = false)
        {
            var clone = new LinkedPortColumnInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Copies both flags, both column strings and the Guid. The makeSaveCopy argument does not
        /// affect the result.
        /// </summary>
        public void AssignFrom(LinkedPortColumnInfo src, bool makeSaveCopy = false)



        {
            UseAsFilter = src.UseAsFilter;
            Visible = src.Visible;
            ClassColumn = src.ClassColumn.StringCopy();
            ExternalColumn = src.ExternalColumn.StringCopy();
            LinkedPortColumnInfoGuid = src.LinkedPortColumnInfoGuid;
        }


        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedPortColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedPortColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Converts to the newer unversioned type field for field, including UseAsFilter and the
        /// Guid.
        /// </summary>
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.LinkedPortColumnInfo clone, bool makeSaveCopy = false)



        {
            clone.UseAsFilter = UseAsFilter;
            clone.Visible = Visible;
            clone.ClassColumn = ClassColumn.StringCopy();
            clone.ExternalColumn = ExternalColumn.StringCopy();
            clone.LinkedPortColumnInfoGuid = LinkedPortColumnInfoGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} " +
                $"<{LinkedPortColumnInfoGuid}> (V2), " +
                $"<{ClassColumn}>, " +
                $"<{ExternalColumn}>, " +
                $"<{UseAsFilter}>, " +
                $"<{Visible}>"
                ;
        }

        /// <summary>
        /// Two records are equal only if UseAsFilter, Visible, both columns and the Guid all match.
        /// </summary>
        public bool Compare(LinkedPortColumnInfo second)
        {
            if (second is null)
            {
                return false;
            }
            return
                UseAsFilter == second.UseAsFilter &&
                Visible == second.Visible &&
                ClassColumn == second.ClassColumn &&
                ExternalColumn == second.ExternalColumn &&
                LinkedPortColumnInfoGuid == second.LinkedPortColumnInfoGuid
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
            // Two nulls are equal. Any non-null argument of another type throws on the cast.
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
            return ((LinkedPortColumnInfo)first).Compare((LinkedPortColumnInfo)second);
        }
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            return (second is LinkedPortColumnInfo) && Compare((LinkedPortColumnInfo)second);
        }

        public static bool operator ==(LinkedPortColumnInfo first, LinkedPortColumnInfo second)
        {
            // Check if the references are the same - also covers null
            // This should do the thing to compare also null objects - use Equals() on individual properties to compare value in the object
            return Equals(first, second);
        }
        public static bool operator !=(LinkedPortColumnInfo first, LinkedPortColumnInfo second)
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
            hashCode = hashCode * 3 ^ UseAsFilter.GetHashCode();
            hashCode = hashCode * 3 ^ Visible.GetHashCode();
            hashCode = hashCode * 3 ^ (ClassColumn is not null ? ClassColumn.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (ExternalColumn is not null ? ExternalColumn.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ LinkedPortColumnInfoGuid.GetHashCode();
            return hashCode;
        }
    }
}
