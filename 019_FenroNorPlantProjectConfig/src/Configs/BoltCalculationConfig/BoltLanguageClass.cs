/*
 * Stores the bolt calculation language as a culture name plus a region-preference flag, both as
 * XML attributes. From that name it derives an upper-cased region key, a language key and a
 * CultureInfo. Culture lookups use a static cache that fills two lists, with and without neutral
 * cultures, from a single pass the first time either list is requested. Change tracking uses the
 * same snapshot pattern as the other settings classes: MakeSaveCopy stores a Clone, and HasChanges
 * compares against it through the overloaded operators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig
{
    public class BoltLanguageClass
    {
        public static string DisplayMember = "DisplayName";
        public static string ValueMember = "Name";
        public static string LanguageCode = "TwoLetterISOLanguageName";

        private string _language;
        private bool _boltLanguageRegionPrefered;
        /// <summary>
        /// Keyed by the includeNeutralCultures flag; it is static, so every instance shares it and
        /// it is filled once per process.
        /// </summary>
        private static Dictionary<bool, List<CultureInfo>> _cultureDict = null;
        private BoltLanguageClass _saveCopy = null;

        /// <summary>
        /// On the first read while unset, this stores the current culture's name, for example
        /// "de-DE". Later reads, Clone, Compare and serialization then all see that name even
        /// though no caller assigned it.
        /// </summary>
        [XmlAttribute("language")]
        public string Language 
        {
            get
            {
                if (_language == null)
                {
                    CultureInfo cInfo = CultureInfo.CurrentCulture;
                    _language = cInfo.Name;
                }
                return _language;
            }
            set => _language = value;
        }

        [XmlAttribute("regionprefered")]
        public bool RegionPrefered
        {
            get
            {
                return _boltLanguageRegionPrefered;
            }
            set => _boltLanguageRegionPrefered = value;
        }

        /// <summary>
        /// Upper-cased culture name, so "de-DE" gives "DE-DE"; null when the name is empty or
        /// whitespace.
        /// </summary>
        [XmlIgnore]
        public string RegionKey
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.Language))
                {
                    return null;
                }
                else
                {
                    return this.Language.ToUpper();
                }
            }
        }

        /// <summary>
        /// Returns the text before the first hyphen of RegionKey, so "DE-DE" gives "DE"; a key
        /// without a hyphen, such as "DE", comes back whole.
        /// </summary>
        [XmlIgnore]
        public string LanguageKey
        {
            get
            {
                return this.RegionKey.Split(new char[] { '-' })[0];
            }
        }

        [XmlIgnore]
        public CultureInfo Culture
        {
            get{
                return GetCulture(this.RegionKey);
            }
        }

        /// <summary>
        /// Searches the list that includes neutral cultures and matches names case-insensitively,
        /// so an upper-cased key such as "DE-DE" still finds "de-DE". Returns null for an empty key
        /// or when nothing matches.
        /// </summary>
        public static CultureInfo GetCulture(string regionKey)
        {
            if (string.IsNullOrWhiteSpace(regionKey))
            {
                regionKey = string.Empty;
                return null;
            }

            return GetCultures(true)
                .Where(c => c.Name.Equals(regionKey, StringComparison.CurrentCultureIgnoreCase))
                .FirstOrDefault();
        }

        /// <summary>
        /// On a cache miss, one pass over all cultures builds both lists: the full list, and one
        /// without neutral cultures and without LCID 127. Callers receive the cached list itself,
        /// so any change to it affects every later caller.
        /// </summary>
        public static List<CultureInfo> GetCultures(bool includeNeutralCultures = false)
        {
            if (_cultureDict == null)
            {
                _cultureDict = new Dictionary<bool, List<CultureInfo>>();
            }

            List<CultureInfo> cultureList = null;

            if (_cultureDict.ContainsKey(includeNeutralCultures))
            {
                cultureList = _cultureDict[includeNeutralCultures];
            }

            if (cultureList == null)
            {
                var all = new List<CultureInfo>();
                var someCultures = new List<CultureInfo>();

                foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
                {
                    if ((ci.LCID != 127) && ((ci.CultureTypes & CultureTypes.NeutralCultures) != CultureTypes.NeutralCultures))
                    {
                        if (!someCultures.Contains(ci))
                        {
                            someCultures.Add(ci);
                        }
                    }

                    if (!all.Contains(ci))
                    {
                        all.Add(ci);
                    }
                }

                _cultureDict[true] = all;
                _cultureDict[false] = someCultures;

                cultureList = includeNeutralCultures ? all : someCultures;
            }

            return cultureList;
        }

        /// <summary>
        /// False while there is no snapshot; otherwise compares the values of Language and
        /// RegionPrefered with the snapshot.
        /// </summary>
        [XmlIgnore]
        public bool HasChanges
        {
            get
            {
                bool hasChanges = false;

                if (!hasChanges && SaveCopy != null)
                {
                    hasChanges = this != SaveCopy;
                }

                return hasChanges;
            }
        }

        /// <summary>
        /// No validation rules exist, so this is always false and IsValid is always true.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        [XmlIgnore]
        public BoltLanguageClass SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        /// <summary>
        /// Reading Language here triggers its lazy default, so the clone always holds an explicit
        /// culture name.
        /// </summary>
        public BoltLanguageClass Clone()
        {
            return new BoltLanguageClass()
            {
                Language = this.Language,
                RegionPrefered = this.RegionPrefered
            };
        }

        /// <summary>
        /// Language is compared case-sensitively, so "de-DE" and "DE-DE" count as different.
        /// </summary>
        public bool Compare(BoltLanguageClass second)
        {
            if (second == null)
            {
                return false;
            }

            return this.Language == second.Language &&
                this.RegionPrefered == second.RegionPrefered;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both arguments are cast to this
        /// type, so any other type throws InvalidCastException.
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

            return ((BoltLanguageClass)first).Compare((BoltLanguageClass)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(second is BoltLanguageClass))
            {
                return false;
            }

            return Compare((BoltLanguageClass)second);
        }

        /// <summary>
        /// ReferenceEquals covers the same instance and both-null; static Equals handles the rest.
        /// </summary>
        public static bool operator ==(BoltLanguageClass first, BoltLanguageClass second)
        {
            if (object.ReferenceEquals(first, second))
            {
                return true;
            }

            return Equals(first, second);
        }

        public static bool operator !=(BoltLanguageClass first, BoltLanguageClass second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Same scheme as the other settings classes: start at 7, then multiply by 3 and XOR for
        /// each member. An empty Language adds 0, giving 21; then 63 ^ hash(RegionPrefered).
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;

            hash = hash * 3 ^ (string.IsNullOrEmpty(this.Language) ? 0 : this.Language.GetHashCode());
            hash = hash * 3 ^ this.RegionPrefered.GetHashCode();

            return hash;
        }
    }
}
