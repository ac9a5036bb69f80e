using System;
using System.Collections.Generic;

using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
    /// <summary>
    /// A V1 pairing of a flange symbol with its AutopipeSymbolName counterpart, used for the
    /// opposite flange.
    /// </summary>
    public class OppositeFlangeInfo
    {
        public string SymbolName { get; set; }
        public string AutopipeSymbolName { get; set; }

        /// <summary>
        /// The Guid is not serialized, so a new one is created on each load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid OppositeFlangeInfoGuid { get => _oppositeFlangeInfoGuid; set => _oppositeFlangeInfoGuid = value; }

        [System.Xml.Serialization.XmlIgnore]
        private Guid _oppositeFlangeInfoGuid = Guid.NewGuid();



        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors => false;

        [System.Xml.Serialization.XmlIgnore]
        public OppositeFlangeInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        private OppositeFlangeInfo _saveCopy;

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public OppositeFlangeInfo Clone(bool makeSaveCopy = false)
        {
            var clone = new OppositeFlangeInfo();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Copies both names and the Guid, so the copy compares equal to its source.
        /// </summary>
        public void AssignFrom(OppositeFlangeInfo src, bool makeSaveCopy = false)



        {
            SymbolName = src.SymbolName.StringCopy();
            AutopipeSymbolName = src.AutopipeSymbolName.StringCopy();
            OppositeFlangeInfoGuid = src.OppositeFlangeInfoGuid;
        }


        /// <summary>
        /// Converts to the newer unversioned type, keeping the Guid.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.OppositeFlangeInfo CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.OppositeFlangeInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.OppositeFlangeInfo clone, bool makeSaveCopy = false)



        {
            clone.SymbolName = SymbolName.StringCopy();
            clone.AutopipeSymbolName = AutopipeSymbolName.StringCopy();
            clone.OppositeFlangeInfoGuid = OppositeFlangeInfoGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} " +
                $"<{OppositeFlangeInfoGuid}> (V1), " +
                $"<{SymbolName}>, " +
                $"<{AutopipeSymbolName}>"
                ;
        }

        /// <summary>
        /// Equality requires both names and the Guid to match. The string comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public bool Compare(OppositeFlangeInfo second)
        {
            if (second is null)
            {
                return false;
            }
            return
                SymbolName == second.SymbolName &&
                AutopipeSymbolName == second.AutopipeSymbolName &&
                OppositeFlangeInfoGuid == second.OppositeFlangeInfoGuid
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
            // Two nulls are equal. The casts are unchecked, so an argument of another type throws.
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
            return ((OppositeFlangeInfo)first).Compare((OppositeFlangeInfo)second);
        }
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            return (second is OppositeFlangeInfo) && Compare((OppositeFlangeInfo)second);
        }

        public static bool operator ==(OppositeFlangeInfo first, OppositeFlangeInfo second)
        {
            // Check if the references are the same - also covers null
            // This should do the thing to compare also null objects - use Equals() on individual properties to compare value in the object
            return Equals(first, second);
        }
        public static bool operator !=(OppositeFlangeInfo first, OppositeFlangeInfo second)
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
            hashCode = hashCode * 3 ^ (SymbolName is not null ? SymbolName.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (AutopipeSymbolName is not null ? AutopipeSymbolName.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ OppositeFlangeInfoGuid.GetHashCode();
            return hashCode;
        }
    }
}
