/*
 * Holds symbol drawables keyed by symbol key as a list of key/drawable items, and offers
 * dictionary-style lookup, add, remove and indexer access on top of that list. XML serialization
 * reads and writes the list through SerializableCollection, which leaves out items whose
 * ShouldSerialize is false. Count is written as an attribute but is always recomputed from the
 * list. Change tracking works by calling MakeSaveCopy to store a deep clone in SaveCopy, after
 * which HasChanges compares the live instance with it through the overloaded != operator.
 * Collection equality compares the drawables stored under each key, not the items' ids or the
 * collection id.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    [XmlRoot("DrawableItems")]
    public class SymbolsPaletteSymbolsCacheDrawables
    {
        private static ILog Log => LogHelper.Log();

        #region Fields

        /// <summary>
        /// Every new instance, clones included, gets a fresh id. Reading an id attribute overwrites
        /// it, and AssignFrom does not copy it.
        /// </summary>
        private Guid _symbolsPaletteSymbolsCacheDrawablesGuid = Guid.NewGuid();

        /// <summary>
        /// The live list that every lookup and edit method here works on. It is kept out of the XML
        /// directly, and SerializableCollection stands in for it.
        /// </summary>
        [XmlIgnore]
        public List<SymbolsPaletteSymbolsCacheDrawablesItem> Collection { get; set; } = new List<SymbolsPaletteSymbolsCacheDrawablesItem>();

        #endregion

        #region Constructor & Destructor

        public SymbolsPaletteSymbolsCacheDrawables()
        {
        }

        #endregion

        #region Attributes

        [XmlAttribute("id")]
        public Guid SymbolsPaletteSymbolsCacheDrawablesGuid
        {
            get => _symbolsPaletteSymbolsCacheDrawablesGuid;
            set => _symbolsPaletteSymbolsCacheDrawablesGuid = value;
        }

        #endregion

        #region ICollection

        [XmlArray("Collection")]
        [XmlArrayItem("DrawablesItem")]
        public List<SymbolsPaletteSymbolsCacheDrawablesItem> SerializableCollection
        {
            // Returns Collection itself when nothing is filtered out (as when loading, so read items
            // land in Collection); otherwise a filtered copy, and adding to that does not change Collection.
            get => (Collection?.All(o => o.ShouldSerialize()) ?? false)
                     ? Collection
                     : Collection?
                         .Where(o => o.ShouldSerialize())
                         .ToList();
            // Appends the given items to Collection instead of replacing it. The items go straight
            // into the list, so Add's duplicate-key check does not apply to them.
            set
            {
                if (value != null)
                {
                    Collection = Collection ?? new List<SymbolsPaletteSymbolsCacheDrawablesItem>();
                    Collection.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Follows the XmlSerializer ShouldSerialize pattern, so the Collection element is left out
        /// when no item passes its own ShouldSerialize. For example, two items that both lack a key
        /// give a filtered count of 0 and no element.
        /// </summary>
        public bool ShouldSerializeSerializableCollection() => (SerializableCollection?.Count ?? 0) > 0;

        [XmlAttribute("items")]
        public int Count
        {
            get => Collection?.Count ?? 0;
            // The value read from the items attribute is discarded, so Count always reflects
            // Collection, including items that SerializableCollection would filter out.
            set { }
        }

        /// <summary>
        /// Applies the same rule to the whole object: it is worth writing only when at least one
        /// item would be written.
        /// </summary>
        public bool ShouldSerialize() => ShouldSerializeSerializableCollection();

        public override string ToString() => $"{base.ToString()}, <{SymbolsPaletteSymbolsCacheDrawablesGuid}>";
        #endregion

        #region Save copy

        [XmlIgnore]
        public SymbolsPaletteSymbolsCacheDrawables SaveCopy { get; set; }

        public bool HasChanges()
        {
            // The overloaded != routes to Compare. A null SaveCopy makes the result true, so an
            // instance that was never snapshotted always reports changes.
            bool result = (this != SaveCopy);
            // AreTablesMissing returns false, so the result rests on the comparison alone.
            if (!result) result = AreTablesMissing();

            return result;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            bool result = false;

            // Stops at the first item whose drawable reports errors. An empty list gives false.
            foreach (var d in Collection)
            {
                if (d.ClassDrawable.HasErrors)
                {
                    return true;
                }
            }

            return result;
        }

        public void MakeSaveCopy()
        {
            // Clone with makeSaveCopy also calls MakeSaveCopy on each source drawable, so
            // snapshotting the collection refreshes the drawables' own SaveCopy values as well.
            SaveCopy = Clone(makeSaveCopy: true);
        }
        #endregion

        #region Validate and Clone

        public bool IsValid() => true;

        public SymbolsPaletteSymbolsCacheDrawables Clone(bool makeSaveCopy = false)
        {
            SymbolsPaletteSymbolsCacheDrawables item = new SymbolsPaletteSymbolsCacheDrawables();
            item.AssignFrom(this, makeSaveCopy);

            return item;
        }

        /// <summary>
        ///     Assign / copy the src given drawable show options value to this instance. 
        /// </summary>
        /// <param name="src"> The show options to assign to this instance. </param>
        /// <param name="makeSaveCopy"> true will deep copy the original, else false. </param>
        public void AssignFrom(SymbolsPaletteSymbolsCacheDrawables src, bool makeSaveCopy = false)
        {
            // In the deep branch the copy starts from its own new list. Each entry goes through
            // the indexer, which wraps the drawable in a new item with a fresh id.
            Collection = new List<SymbolsPaletteSymbolsCacheDrawablesItem>();

            // Deep like copy
            if (src.Collection != null)
            {
                foreach (var item in src.Collection)
                {
                    var symbolKey = item.SymbolKey;
                    var classItem = item.ClassDrawable;

                    if (makeSaveCopy)
                    {
                        classItem?.MakeSaveCopy();

                        // The stored drawable is the same object now held in the source drawable's
                        // SaveCopy, so the source's snapshot and this copy share it.
                        this[symbolKey] = classItem.SaveCopy;
                    }
                    else
                    {
                        // If the drawable is null or Clone yields null, the indexer setter only
                        // removes and adds nothing, so that key is skipped.
                        this[symbolKey] = classItem?.Clone();
                    }
                }
            }
            // Shallow copy
            else
            {
                // This branch is reached only when src.Collection is null, so Collection becomes
                // null here too.
                Collection = src.Collection;
            }
        }

        #endregion

        #region IDictionary

        public void Clear()
        {
            if (Collection != null)
            {
                Collection.Clear();
            }
        }

        public bool ContainsKey(string symbolKey)
        {
            bool result = false;

            // Empty and whitespace keys are rejected with ArgumentNullException, the same as null.
            // Every keyed method here follows this rule.
            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            if (Collection != null && Collection.Count > 0)
            {
                result = Collection
                    .Any(o =>
                    {
                        // string.Equals(string) matches ordinally and case-sensitively, so a key
                        // of "Pump" does not match "pump".
                        return o.SymbolKey.Equals(symbolKey);
                    });
            }

            return result;
        }

        public bool ContainsValue(SymbolsPaletteSymbolsCacheDrawablesItem symbolsPaletteSymbolsCacheDrawablesItem)
        {
            bool result = false;

            if (symbolsPaletteSymbolsCacheDrawablesItem == null)
            {
                throw new ArgumentNullException("symbolsPaletteSymbolsCacheDrawablesItem");
            }

            // List.Contains uses the item's Equals override, so this finds an item that is equal
            // by key, drawable and id, not only the same instance.
            result = Collection.Contains(symbolsPaletteSymbolsCacheDrawablesItem);

            return result;
        }

        public bool Contains(string symbolKey, SymbolsPaletteSymbolsCacheDrawablesItem symbolsPaletteSymbolsCacheDrawablesItem)
        {
            bool result = false;

            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheDrawablesItem s))
            {
                // The item type's == operator calls Compare, so this is a value match. A null
                // argument gives false.
                result = (s == symbolsPaletteSymbolsCacheDrawablesItem);
            }

            return result;
        }

        public bool Contains(string symbolKey, SymbolsPaletteClassDrawable classDrawable)
        {
            bool result = false;

            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            if (TryGetValue(symbolKey, out SymbolsPaletteClassDrawable s))
            {
                // The comparison uses whatever == operator the drawable type defines.
                result = (s == classDrawable);
            }

            return result;
        }

        /// <summary>
        /// Reads and writes the drawable, not the item that wraps it. A missing key reads as null
        /// rather than throwing.
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteClassDrawable this[string symbolKey]
        {
            get
            {
                SymbolsPaletteClassDrawable result = null;

                if (string.IsNullOrWhiteSpace(symbolKey))
                {
                    throw new ArgumentNullException("symbolKey");
                }

                TryGetValue(symbolKey, out result);

                return result;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(symbolKey))
                {
                    throw new ArgumentNullException("symbolKey");
                }

                // The existing entry is removed first because Add throws for a key that is already
                // present. Assigning null therefore deletes the key: this["A"] = null removes A
                // and adds nothing.
                if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheDrawablesItem s))
                {
                    Remove(symbolKey);
                }

                if (value != null)
                {
                    Add(symbolKey, value);
                }
            }
        }

        public bool TryGetValue(string symbolKey, out SymbolsPaletteSymbolsCacheDrawablesItem symbolsPaletteSymbolsCacheDrawablesItem)
        {
            symbolsPaletteSymbolsCacheDrawablesItem = null;

            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            // Only the first match in list order is found. Duplicate keys can enter through the
            // SerializableCollection setter or through direct use of Collection.
            symbolsPaletteSymbolsCacheDrawablesItem = Collection
                .FirstOrDefault(o =>
                    {
                        return o.SymbolKey.Equals(symbolKey);
                    });


            return (symbolsPaletteSymbolsCacheDrawablesItem != null);
        }

        public bool TryGetValue(string symbolKey, out SymbolsPaletteClassDrawable classDrawable)
        {
            classDrawable = null;
            bool result = false;

            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheDrawablesItem drawablesItem))
            {
                classDrawable = drawablesItem.ClassDrawable;
                // An item that is found but has a null drawable still yields false.
                result = (classDrawable != null);
            }

            return result;
        }

        public void Add(string symbolKey, SymbolsPaletteClassDrawable classDrawable)
        {
            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            if (classDrawable == null)
            {
                throw new ArgumentNullException("classDrawable");
            }

            if (ContainsKey(symbolKey))
            {
                throw new ArgumentException($"{symbolKey} is already defined.");
            }

            // Each added entry gets a new item and therefore a new id.
            SymbolsPaletteSymbolsCacheDrawablesItem item = new SymbolsPaletteSymbolsCacheDrawablesItem(symbolKey, classDrawable);

            Collection.Add(item);
        }

        public bool Remove(string symbolKey)
        {
            bool result = false;

            if (string.IsNullOrWhiteSpace(symbolKey))
            {
                throw new ArgumentNullException("symbolKey");
            }

            // Returns false when the key is absent.
            if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheDrawablesItem symbolsPaletteSymbolsCacheDrawablesItem))
            {
                result = Collection.Remove(symbolsPaletteSymbolsCacheDrawablesItem);
            }

            return result;
        }


        [XmlIgnore]
        public List<string> Keys => Collection.Select(e => e.SymbolKey).ToList();

        [XmlIgnore]
        public List<SymbolsPaletteClassDrawable> Values => Collection.Select(e => e.ClassDrawable).ToList();

        /// <summary>
        /// The class does not implement IEnumerable, but this public method still lets foreach walk
        /// the items directly.
        /// </summary>
        public IEnumerator<SymbolsPaletteSymbolsCacheDrawablesItem> GetEnumerator() => Collection.GetEnumerator();

        public bool Compare(SymbolsPaletteSymbolsCacheDrawables second)
        {
            if ((Object)second == null)
            {
                return false;
            }

            if (Count != second.Count)
            {
                return false;
            }

            // If either list is null the loop is skipped and the equal counts decide alone. For
            // example, two null lists both count 0 and compare equal.
            if ((Collection != null) &&
                (second.Collection != null))
            {
                // Only second's keys are walked. Because the counts already match, finding every
                // one of them here means both hold the same keys when keys are unique, and list
                // order does not matter.
                foreach (var item in second.Collection)
                {
                    if (!ContainsKey(item.SymbolKey))
                    {
                        return false;
                    }

                    // Compares the drawables with the drawable type's != operator. Item ids play
                    // no part, which matters because collection clones give their items fresh ids.
                    if (this[item.SymbolKey] != second[item.SymbolKey])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) and backs the == and != operators. An argument of
        /// another type throws InvalidCastException on the cast.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return true;
            }
            else if (((object)first == null) || ((object)second == null))
            {
                return false;
            }

            return ((SymbolsPaletteSymbolsCacheDrawables)first).Compare((SymbolsPaletteSymbolsCacheDrawables)second);
        }


        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is SymbolsPaletteSymbolsCacheDrawables)
            {
                return Compare((SymbolsPaletteSymbolsCacheDrawables)second);
            }

            return false;
        }

        public static bool operator ==(SymbolsPaletteSymbolsCacheDrawables first, SymbolsPaletteSymbolsCacheDrawables second)
        {
            return SymbolsPaletteSymbolsCacheDrawables.Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteSymbolsCacheDrawables first, SymbolsPaletteSymbolsCacheDrawables second)
        {
            return !SymbolsPaletteSymbolsCacheDrawables.Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hash = 0;
            // prime is 21. For two items with hashes a and b the result is ((21 ^ 2) * 3 ^ a) * 3
            // ^ b, that is (23 * 3 ^ a) * 3 ^ b, and overflow wraps in the default unchecked
            // context.
            int prime = (7 * 3);

            hash = Collection?.Count ?? 0;
            hash = prime ^ hash.GetHashCode();
            if (Collection != null)
            {
                foreach (SymbolsPaletteSymbolsCacheDrawablesItem s in Collection)
                {
                    hash = (hash * 3) ^ s.GetHashCode();
                }
            }

            return hash;
        }

        #endregion
    }
}
