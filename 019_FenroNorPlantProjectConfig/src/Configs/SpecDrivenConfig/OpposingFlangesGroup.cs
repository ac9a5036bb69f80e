/*
 * Holds the opposing-flange settings of a spec-driven link configuration and maps them to and from
 * XML through XmlSerializer attributes. The end types are stored as comma-separated strings, which
 * are the serialized form. EndTypesForFlanges and ExceptEndTypesForFlanges expose those strings as
 * lists that are built lazily and cached until AssignFrom resets them. Value equality runs through
 * Compare, which the static Equals, the Equals override and the == and != operators all reach.
 * GetHashCode folds in the same scalar fields and list items. Clone and MakeSaveCopy go through
 * AssignFrom, which copies the instance guid and clones each OppositeFlangeInfo, and a second
 * AssignFrom overload fills the group from a SpecDrivenLinkConfig.V9 configuration.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Class to represent a collection of settings with unique ids
    /// </summary>
    [XmlRoot(ElementName = "OpposingFlanges")]
    public class OpposingFlangesGroup 
    {
        static ILog Log => LogHelper.Log();

        /// <summary>
        /// Static, so every OpposingFlangesGroup shares one parent. Assigning ParentConfiguration
        /// on any instance changes what all instances see, including the check in the
        /// PIDSymbolColumn setter.
        /// </summary>
        private static SpecDrivenLinkConfiguration _parentConfiguration = null;

        /// <summary>
        /// Settings ID  for registration in SettingsMain
        /// </summary>
        public readonly static Guid _settingsId = new Guid("e0637853-5929-46fe-b887-81d64391cc61");

        /// <summary>
        /// Unique ID of class instance optionally used for fast compares and optionally used as key in dictionaries
        /// </summary>
        private Guid _opposingFlangesGroupGuid = Guid.NewGuid();

        /// <summary>
        /// Flag that indicates in grip settings that elements based on struct should be taken from autopipe and not from P&ID
        /// </summary>
        [XmlAttribute("AutoPipeEnabled")]
        public bool AutoPipeEnabled { get; set; }

        /// <summary>
        /// Name of column in P&ID drawing that lists which flange to use
        /// </summary>
        private string _pidSymbolColumn;
        /// <summary>
        /// Serialized as an XML attribute. HasErrors treats a null or whitespace value as an error
        /// while AutoPipeEnabled is true.
        /// </summary>
        [XmlAttribute("PIDSymbolColumn")]
        public string PIDSymbolColumn
        {
            get => _pidSymbolColumn;
            set
            {
                // An unset ParentConfiguration, as during XML deserialization of this attribute,
                // is treated as a base action. Both branches end in the same assignment.
                if (ParentConfiguration == null || ParentConfiguration.IsBaseAction)
                {
                    _pidSymbolColumn = value;
                }
                else if (_pidSymbolColumn != value)
                {
                    _pidSymbolColumn = value;
                }
            }
        }

        /// <summary>
        /// Name of class to use when creating flange objects
        /// </summary>
        [XmlElement(ElementName = "FlangesClassName")]
        public string FlangesClassName { get; set; }

        /// <summary>
        /// Name of fitting to default to when no fitting can be decided from the P&ID
        /// </summary>
        [XmlElement(ElementName = "DefaultFlangeSymbol")]
        public string DefaultFlangeSymbol { get; set; }

        /// <summary>
        /// Flange end types to consider when selecting flanges from opposite list
        /// </summary>
        private List<string> _flangeEndTypes;

        /// <summary>
        /// Kept out of the XML: the list is derived from EndTypesForFlangesNames, which is the
        /// serialized form.
        /// </summary>
        [XmlIgnore]
        public List<string> EndTypesForFlanges
        {
            get
            {
                // The list is built once and then cached, and an empty or null string yields a
                // cached empty list. Later direct writes to EndTypesForFlangesNames are not seen
                // here until the cache goes back to null, which happens in AssignFrom or when the
                // setter is given null.
                if (this._flangeEndTypes == null)
                {
                    this._flangeEndTypes = new List<string>();
                    if (!string.IsNullOrEmpty(this.EndTypesForFlangesNames))
                    {
                        // The string is split on commas only, with no trimming, so "A, B" yields
                        // "A" and " B". Distinct and Sort then turn "B,A,B" into ["A","B"].
                        string[] flangeEndTypes = this.EndTypesForFlangesNames.Split(',');
                        List<string> flangeEndTypesNonDistinct = new List<string>();
                        flangeEndTypesNonDistinct.AddRange(flangeEndTypes);
                        _flangeEndTypes = flangeEndTypesNonDistinct.Distinct().ToList();
                        _flangeEndTypes.Sort();
                    }
                }
                return this._flangeEndTypes;
            }
            set
            {
                // The value is stored first so that a null or empty input is kept as given. A
                // non-empty list is replaced by a sorted, de-duplicated copy, so the caller's list
                // object is not kept. Example: ["C","A","C"] becomes ["A","C"] with
                // EndTypesForFlangesNames "A,C".
                this._flangeEndTypes = value;
                if (value != null && value.Count > 0)
                {
                    List<string>    flangeEndTypes = value.Distinct().ToList();
                    flangeEndTypes.Sort();
                    this._flangeEndTypes = flangeEndTypes;
                    this.EndTypesForFlangesNames = string.Join(",", this._flangeEndTypes);
                }
                else
                {
                    // A null list and an empty list both clear the serialized string, so Compare
                    // and GetHashCode treat them alike.
                    this.EndTypesForFlangesNames = null;
                }
            }
        }

        /// <summary>
        /// Compare and GetHashCode use this string, not the list, so order matters there. "A,B" and
        /// "B,A" compare unequal even though both yield the same list.
        /// </summary>
        [XmlElement(ElementName = "EndTypesForFlanges")]
        public string EndTypesForFlangesNames { get; set; }

        [XmlElement(ElementName = "UseSymbolEndTypesForFlangeSelection")]
        public bool UseSymbolEndTypesForFlangeSelection { get; set; } = false;

        /// <summary>
        /// Flange end types to exclude when using UseSymbolEndTypesForFlangeSelection
        /// </summary>
        private List<string> _exceptFlangeEndTypes;

        [XmlIgnore]
        public List<string> ExceptEndTypesForFlanges
        {
            get
            {
                if (this._exceptFlangeEndTypes == null)
                {
                    // Unlike EndTypesForFlanges, this list keeps the order and duplicates as
                    // written: "X,Y,X" gives three entries. It is cached on the same terms.
                    this._exceptFlangeEndTypes = new List<string>();
                    if (!string.IsNullOrEmpty(this.SymbolEndTypesForFlangesExceptions))
                    {
                        string[] flangeEndTypes = this.SymbolEndTypesForFlangesExceptions.Split(',');
                        this._exceptFlangeEndTypes.AddRange(flangeEndTypes);
                    }
                }
                return this._exceptFlangeEndTypes;
            }
            set
            {
                // The caller's list is kept by reference. Later changes to that list show up in
                // this property but not in SymbolEndTypesForFlangesExceptions, which is written
                // only here.
                this._exceptFlangeEndTypes = value;
                if (value != null && value.Count > 0)
                {
                    this.SymbolEndTypesForFlangesExceptions = string.Join(",", value);
                }
                else
                {
                    this.SymbolEndTypesForFlangesExceptions = null;
                }
            }
        }

        [XmlElement(ElementName = "SymbolEndTypesForFlangesExceptions")]
        public string SymbolEndTypesForFlangesExceptions { get; set; }

        /// <summary>
        /// The XML wraps the items in an OppositeFlanges element with one OppositeFlangeInfo child
        /// per item. The order of the items matters to Compare and GetHashCode.
        /// </summary>
        [XmlArray("OppositeFlanges")]
        [XmlArrayItem(typeof(OppositeFlangeInfo), ElementName = "OppositeFlangeInfo")]
        public List<OppositeFlangeInfo> OppositeFlanges { get; set; }

        /// <summary>
        /// Method return additional settings files as a list of strings through an reference
        /// </summary>
        /// <param name="additionalSettingFiles"> Reference to the list of additional setting files </param>
        /// <returns> True|False if need or not additional file </returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            // Leaves additionalSettingFiles unchanged.
            return false;// This settings don't have additional files
        }

        [XmlIgnore]
        public Guid OpposingFlangesGroupGuid
        {
            get => _opposingFlangesGroupGuid;
            set => _opposingFlangesGroupGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                // Example: a new instance has AutoPipeEnabled true and PIDSymbolColumn null, so it
                // reports an error until a column name is set. With AutoPipeEnabled false, no
                // column name is required.
                if (AutoPipeEnabled && String.IsNullOrWhiteSpace(PIDSymbolColumn))
                {
                    return true;
                }

                return false;
            }
        }

        public OpposingFlangesGroup() 
        {
            // XmlSerializer creates instances through this constructor, so these values become the
            // defaults for anything missing from the XML, and OppositeFlanges starts non-null.
            OppositeFlanges = new List<OppositeFlangeInfo>();
            AutoPipeEnabled = true;
            UseSymbolEndTypesForFlangeSelection = false;
        }

        public OpposingFlangesGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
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

        public bool Compare(OpposingFlangesGroup second)
        {
            if (second == null)
            {
                return false;
            }

            // Strings are compared with ==, which is ordinal and case-sensitive. The group's own
            // guid is not compared, but the guids of the items are.
            if (PIDSymbolColumn != second.PIDSymbolColumn ||
               AutoPipeEnabled != second.AutoPipeEnabled ||
               FlangesClassName != second.FlangesClassName ||
               DefaultFlangeSymbol != second.DefaultFlangeSymbol ||
               EndTypesForFlangesNames != second.EndTypesForFlangesNames ||
               SymbolEndTypesForFlangesExceptions != second.SymbolEndTypesForFlangesExceptions ||
               UseSymbolEndTypesForFlangeSelection != second.UseSymbolEndTypesForFlangeSelection)
            {
                return false;
            }
            // Comparing lists

            if(OppositeFlanges != null && second.OppositeFlanges == null ||
                OppositeFlanges ==null && second.OppositeFlanges != null)
            {
                // Reached when exactly one list is null. Two null lists pass on and count as
                // equal.
                return false;
            }
            if(OppositeFlanges != null && second.OppositeFlanges != null &&
                OppositeFlanges.Count != second.OppositeFlanges.Count)
            {
                return false;
            }
            if(OppositeFlanges != null && second.OppositeFlanges != null)
            {
                // Items are paired by index, so the same items in another order make the groups
                // unequal. Each pair must share a guid and then pass the OppositeFlangeInfo ==
                // operator, which compares both symbol names and the guid.
                for (int i = 0; i < OppositeFlanges.Count; i++)
                {
                    var currentItem = OppositeFlanges[i];
                    var secondItem = second.OppositeFlanges[i];
                    if (currentItem.OppositeFlangeInfoGuid != secondItem.OppositeFlangeInfoGuid)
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
        /// The parameters are typed object, so the == null checks here are reference comparisons
        /// and do not re-enter the overloaded operator. Non-null arguments are cast, so both must
        /// be OpposingFlangesGroup instances.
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
            return ((OpposingFlangesGroup) first).Compare((OpposingFlangesGroup) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is OpposingFlangesGroup ? Compare((OpposingFlangesGroup) second) : false;
        }

        public static bool operator == (OpposingFlangesGroup first, OpposingFlangesGroup second)
        {
            // Resolves to the static Equals above: two null operands are equal, and exactly one
            // null operand is unequal.
            return Equals(first, second);
        }

        public static bool operator != (OpposingFlangesGroup first, OpposingFlangesGroup second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds tighter than ^, so each step is (hash * 3) ^ value, and
                // unchecked lets the product wrap. Example: starting at 7, the first step gives 21
                // ^ PIDSymbolColumn.GetHashCode(), or 21 when it is null.
                int hash = 7;
                hash = hash * 3 ^ (PIDSymbolColumn != null ? PIDSymbolColumn.GetHashCode() : 0);
                hash = hash * 3 ^ AutoPipeEnabled.GetHashCode();
                hash = hash * 3 ^ (FlangesClassName != null ? FlangesClassName.GetHashCode() : 0);
                hash = hash * 3 ^ (DefaultFlangeSymbol != null ? DefaultFlangeSymbol.GetHashCode() : 0);
                hash = hash * 3 ^ (EndTypesForFlangesNames != null ? EndTypesForFlangesNames.GetHashCode() : 0);
                hash = hash * 3 ^ (SymbolEndTypesForFlangesExceptions != null ? SymbolEndTypesForFlangesExceptions.GetHashCode() : 0);
                hash = hash * 3 ^ (UseSymbolEndTypesForFlangeSelection.GetHashCode());
                // Items are folded in list order, and a null or empty list adds a single ^ 0 step,
                // so the two hash alike. The result changes whenever a compared setting changes,
                // so a group edited while it is a dictionary key or set member will not be found
                // again.
                if (OppositeFlanges != null && OppositeFlanges.Count > 0)
                {
                    foreach (OppositeFlangeInfo oppositeFlange in OppositeFlanges)
                    {
                        hash = hash * 3 ^ oppositeFlange.GetHashCode();
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                return hash;
            }
        }

        /// <summary>
        /// Snapshot filled by MakeSaveCopy. Clone and AssignFrom do not copy it, so a copy starts
        /// with null here.
        /// </summary>
        public OpposingFlangesGroup SaveCopy { get; set; } = null;

        public void MakeSaveCopy()
        {
            // The snapshot carries the same group and item guids, so comparing it with the live
            // group shows whether compared settings were edited.
            SaveCopy = Clone(true);
        }

        public OpposingFlangesGroup Clone(bool makeSaveCopy = false)
        {
            OpposingFlangesGroup copy = new OpposingFlangesGroup();
            copy.AssignFrom(this, makeSaveCopy);

            return copy;
        }

        public void AssignFrom(OpposingFlangesGroup src, bool makeSaveCopy = false)
        {
            // The guid is copied so that the copy keeps the same identity as its source.
            OpposingFlangesGroupGuid = src.OpposingFlangesGroupGuid;
            PIDSymbolColumn            = src.PIDSymbolColumn.StringCopy();
            AutoPipeEnabled            = src.AutoPipeEnabled;
            FlangesClassName           = src.FlangesClassName.StringCopy();
            DefaultFlangeSymbol        = src.DefaultFlangeSymbol.StringCopy();
            EndTypesForFlangesNames    = src.EndTypesForFlangesNames.StringCopy();
            SymbolEndTypesForFlangesExceptions = src.SymbolEndTypesForFlangesExceptions.StringCopy();
            // The cached lists are dropped so that the next read of EndTypesForFlanges and
            // ExceptEndTypesForFlanges parses the newly copied strings.
            _flangeEndTypes = null;
            _exceptFlangeEndTypes = null;
            UseSymbolEndTypesForFlangeSelection = src.UseSymbolEndTypesForFlangeSelection;

            // A null source list leaves this group's current list in place. Otherwise each item is
            // cloned, null entries stay null, and nested SaveCopy snapshots are not carried over.
            if (src.OppositeFlanges != null)
            {
                OppositeFlanges = new List<OppositeFlangeInfo>();
                foreach (OppositeFlangeInfo oppositeFlange in src.OppositeFlanges)
                {
                    OppositeFlanges.Add(oppositeFlange?.Clone(false));
                }
            }
        }

        /// <summary>
        /// Leaves the guid and SymbolEndTypesForFlangesExceptions as they are, and converts each
        /// item with CloneAs.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            PIDSymbolColumn            = src.PIDSymbolColumn.StringCopy();
            AutoPipeEnabled            = src.AutoPipeEnabled;
            FlangesClassName           = src.FlangesClassName.StringCopy();
            DefaultFlangeSymbol        = src.DefaultFlangeSymbol.StringCopy();
            EndTypesForFlangesNames    = src.EndTypesForFlangesNames.StringCopy();
            UseSymbolEndTypesForFlangeSelection = src.UseSymbolEndTypesForFlangeSelection;

            if (src.OppositeFlanges != null)
            {
                OppositeFlanges = new List<OppositeFlangeInfo>();
                foreach (var oppositeFlange in src.OppositeFlanges)
                {
                    OppositeFlanges.Add(oppositeFlange?.CloneAs(false));
                }
            }
        }


        /// <summary>
        /// Clears all lists
        /// </summary>
        public void ClearLists()
        {
            // Empties the existing list object in place, so any reference to it held elsewhere
            // sees it empty too.
            OppositeFlanges.Clear();
        }
        public override string ToString()
        {
            // base.ToString() yields the type's full name, which is followed by the guid.
            return $"{base.ToString()} <{OpposingFlangesGroupGuid}> (V2)>";
        }
    }
}
