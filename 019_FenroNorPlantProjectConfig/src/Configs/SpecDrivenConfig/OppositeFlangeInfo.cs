/*
 * Holds one flange symbol pairing, a SymbolName and an AutopipeSymbolName, both serialized as XML
 * attributes, plus an instance guid kept out of the XML. Compare checks both names and the guid,
 * and the static Equals, the Equals override and the == and != operators all reach it. Clone and
 * MakeSaveCopy go through AssignFrom, which copies the guid so that a clone compares equal to its
 * source.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Class to represent a collection of settings with unique ids
    /// </summary>
    public class OppositeFlangeInfo 
    {
        /// <summary>
        /// Unique ID of class instance optionally used for fast compares and optionally used as key in dictionaries
        /// </summary>
        private Guid _oppositeFlangeInfoGuid = Guid.NewGuid();

        [XmlAttribute("SymbolName")]
        public string SymbolName { get; set; }

        [XmlAttribute("AutopipeSymbolName")]
        public string AutopipeSymbolName { get; set; }

        /// <summary>
        /// The guid is not serialized, so each deserialized instance gets a new one, and two
        /// separate loads of the same XML compare unequal.
        /// </summary>
        [XmlIgnore]
        public Guid OppositeFlangeInfoGuid
        {
            get => _oppositeFlangeInfoGuid;
            set => _oppositeFlangeInfoGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        public OppositeFlangeInfo() { }

        [XmlIgnore]
        public OppositeFlangeInfo SaveCopy { get; set; } = null;

        public void MakeSaveCopy()
        {
            // The snapshot shares this instance's guid, so Compare against it is true until a name
            // changes.
            SaveCopy = Clone(true);
        }

        public OppositeFlangeInfo Clone(bool makeSaveCopy = false)
        {
            OppositeFlangeInfo copy = new OppositeFlangeInfo();
            copy.AssignFrom(this, makeSaveCopy);

            return copy;
        }

        public void AssignFrom(OppositeFlangeInfo src, bool makeSaveCopy = false)
        {
            SymbolName           = src.SymbolName.StringCopy();
            AutopipeSymbolName   = src.AutopipeSymbolName.StringCopy();
            OppositeFlangeInfoGuid = src.OppositeFlangeInfoGuid;
        }

        public override string ToString()
        {
            return $"{base.ToString()} <{OppositeFlangeInfoGuid}> (V2), <{SymbolName}>, <{AutopipeSymbolName}>";
        }

        public bool Compare(OppositeFlangeInfo second)
        {
            if (second == null)
            {
                return false;
            }

            // Strings use ordinal, case-sensitive ==, so "A" and "a" differ.
            if (SymbolName != second.SymbolName ||
               AutopipeSymbolName != second.AutopipeSymbolName ||
               OppositeFlangeInfoGuid != second.OppositeFlangeInfoGuid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The parameters are typed object, which keeps these null checks as reference comparisons.
        /// The == and != operators resolve to this method, and non-null arguments are cast to
        /// OppositeFlangeInfo.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null)
            {
                return false;
            }
            else if (second == null)
            {
                return false;
            }
            // Compare has a null check
            return ((OppositeFlangeInfo) first).Compare((OppositeFlangeInfo) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is OppositeFlangeInfo ? Compare((OppositeFlangeInfo) second) : false;
        }

        public static bool operator == (OppositeFlangeInfo first, OppositeFlangeInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator != (OppositeFlangeInfo first, OppositeFlangeInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step is (hash * 3) ^ value and wraps under unchecked. The guid is folded
                // in, as it is in Compare.
                var hash = 7;
                hash = hash * 3 ^ (SymbolName != null ? SymbolName.GetHashCode() : 0);
                hash = hash * 3 ^ (AutopipeSymbolName != null ? AutopipeSymbolName.GetHashCode() : 0);
                hash = hash * 3 ^ OppositeFlangeInfoGuid.GetHashCode();

                return hash;
            }
        }
    }
}
