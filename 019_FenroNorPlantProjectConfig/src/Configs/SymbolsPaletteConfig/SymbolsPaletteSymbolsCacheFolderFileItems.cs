/*
 * Stores symbol-cache entries as a list of key/item pairs that is serialized to XML and queried
 * like a dictionary keyed by SymbolKey. Lookups, the indexer, Add and Remove all go through
 * TryGetValue, which finds the first entry whose key matches by ordinal, case-sensitive
 * comparison. Add rejects a key that is already present, so keys stay unique. Clone and AssignFrom
 * rebuild the list through the indexer, and MakeSaveCopy stores such a copy in SaveCopy.
 * HasChanges then compares the live object against SaveCopy with the overloaded == and !=, which
 * run Compare over the Guid, the count and each key's custom folder item.
 */
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{

    /// <summary>
    /// 
  /// SymbolsCache File Items have folders and files
    /// </summary>
    [Serializable]
    [XmlRoot("FolderFileItems")]
    public class SymbolsPaletteSymbolsCacheFolderFileItems
    {
        #region Private Support


private static ILog Log
{
  get { return LogHelper.Log(); }
}


        #endregion Private Support

     
        #region Construction


public SymbolsPaletteSymbolsCacheFolderFileItems()
{
}

        /// <summary>
        /// Each new instance gets a fresh Guid, which XML deserialization or AssignFrom then
        /// overwrites from the id attribute or from the source.
        /// </summary>
        private Guid _symbolsPaletteSymbolsCacheFolderFileItemsGuid = Guid.NewGuid();
        [XmlAttribute("id")]
        public Guid SymbolsPaletteSymbolsCacheFolderFileItemsGuid
        {
            get
            {
                return _symbolsPaletteSymbolsCacheFolderFileItemsGuid;
            }
            set
            {
                _symbolsPaletteSymbolsCacheFolderFileItemsGuid = value;
            }
        }

        /// <summary>
        /// Items are written as FolderFileItem elements inside a Collection element, and the list
        /// starts empty rather than null.
        /// </summary>
        [XmlArray("Collection")]  // Acts as parent
        [XmlArrayItem("FolderFileItem")]  // Acts as child
        public List<SymbolsPaletteSymbolsCacheFolderFileItemsItem> Collection { get; set; } = new();

        /// <summary>
        /// XmlSerializer only writes public properties that have a setter, so the empty setter lets
        /// the count appear as the items attribute. A value read back from XML is discarded, and
        /// Count always reports the list's size, or 0 when Collection is null.
        /// </summary>
        [XmlAttribute("items")]
        public int Count
    {
    get { return Collection?.Count ?? 0; }
        set { }
    }
        public override string ToString()
        {
            return $"{base.ToString()}, <{SymbolsPaletteSymbolsCacheFolderFileItemsGuid}>";
        }


        #endregion Construction


        #region ISaveCopy


SymbolsPaletteSymbolsCacheFolderFileItems _saveCopy;
[XmlIgnore]
public SymbolsPaletteSymbolsCacheFolderFileItems SaveCopy
{
    get { return _saveCopy; }
    set { _saveCopy = value; }
}
/// <summary>
/// Reports true when Compare finds a difference from SaveCopy. With no SaveCopy yet, the static
/// Equals sees a null second argument and returns false, so HasChanges returns true.
/// </summary>
public bool HasChanges()
{
    var returnValue = (this != SaveCopy);

    if (returnValue == false)
    {
        returnValue = AreTablesMissing();
    }
    return returnValue;
}
public bool AreTablesMissing()
{
    bool returnValue = false;
    // for future additions
    return returnValue;
}

/// <summary>
/// Returns true as soon as any entry's custom folder item reports errors. Only
/// CustomFolderItem.HasErrors is checked here, not the entry's own HasErrors, so an entry with a
/// blank SymbolKey is not counted.
/// </summary>
public bool HasErrors()
{
    bool returnValue = false;

    foreach (SymbolsPaletteSymbolsCacheFolderFileItemsItem item in Collection)
    {
      if (item.CustomFolderItem.HasErrors)
        {
            return true;
        }
    }

    return returnValue;
}

/// <summary>
/// Clone(true) also calls MakeSaveCopy on every custom folder item in this collection, so their own
/// SaveCopy values are refreshed as a side effect.
/// </summary>
public void MakeSaveCopy()
{
    SaveCopy = Clone(true);
}

        public bool IsValid()
        {
            return true;
        }

        #endregion ISaveCopy


        #region ICopying


public SymbolsPaletteSymbolsCacheFolderFileItems Clone(bool makeSaveCopy = false)
{
    var result = new SymbolsPaletteSymbolsCacheFolderFileItems();
    result.AssignFrom(this, makeSaveCopy);
    return result;
}
public void AssignFrom(SymbolsPaletteSymbolsCacheFolderFileItems src, bool makeSaveCopy = false)
{
    // The list is replaced rather than cleared, so a list the caller got from Collection before
    // the call keeps its old entries.
    Collection = new List<SymbolsPaletteSymbolsCacheFolderFileItemsItem>();

    // Every entry is re-added through the indexer, which wraps the value in a new item. The copied
    // items therefore get fresh Guids, and when a key is repeated in src the last entry wins.
    if (src.Collection != null)
    {
        foreach (SymbolsPaletteSymbolsCacheFolderFileItemsItem item in src.Collection)
        {
            string symbolKey = item.SymbolKey;
            var customFolderItem  = item.CustomFolderItem; 
            if (makeSaveCopy)
            {
                customFolderItem?.MakeSaveCopy();
                // A null CustomFolderItem yields null here, so the entry is dropped from the copy
                // as in the else branch.
                this[symbolKey] = customFolderItem?.SaveCopy;
            }
            else
            {
                // Without makeSaveCopy each value is an independent clone, and a null
                // CustomFolderItem is dropped because the indexer treats null as a removal.
                this[symbolKey] = customFolderItem?.Clone(false);
            }
        }
    }
    else
    {
        // A null source list makes this list null too, after which Count reports 0.
        Collection = src.Collection;
    }

    // The container Guid is copied so that Compare can match a copy with its source.
    SymbolsPaletteSymbolsCacheFolderFileItemsGuid = src.SymbolsPaletteSymbolsCacheFolderFileItemsGuid;
}

/// <summary>
/// Empties the list in place and keeps the Guid.
/// </summary>
public void Clear()
{
  if (Collection != null)
  {
    Collection.Clear();
  }
}


        #endregion Copying


        #region Dictionary<SymbolsPaletteSymbolsCacheFolderFileItemsItem> like simulation...


/// <summary>
/// Throws ArgumentNullException for an empty or whitespace key as well as for null. Returns false
/// for a null or empty list. Otherwise matching uses string.Equals, which is ordinal and
/// case-sensitive, so "Pump" and "pump" are different keys.
/// </summary>
public bool ContainsKey(string symbolKey)
{
  bool returnValue = false;

  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

  if ((Collection != null) && (Collection.Count > 0))
  {
    returnValue = Collection.Any(o => o.SymbolKey.Equals(symbolKey));
  }

  return returnValue;
}
    
    /// <summary>
    /// List.Contains calls the overridden Equals, so this finds an entry that is equal by key,
    /// custom folder item and item Guid, not only the same instance.
    /// </summary>
    public bool ContainsValue(SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItem)
    {
      if (symbolsPaletteSymbolsCacheFolderFileItemsItem ==null)
      {
        throw new ArgumentNullException(nameof(symbolsPaletteSymbolsCacheFolderFileItemsItem));
      }

      return Collection.Contains(symbolsPaletteSymbolsCacheFolderFileItemsItem);
    }
    
    /// <summary>
    /// Looks the key up and compares the found entry with the given one using the item's ==
    /// operator, which compares values through Compare. A missing key gives false.
    /// </summary>
    public bool Contains(string symbolKey, SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItem )
{
  bool returnValue = false;

  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

  SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItemC = null;

  if (TryGetValue(symbolKey, out symbolsPaletteSymbolsCacheFolderFileItemsItemC))
  {
    returnValue = (symbolsPaletteSymbolsCacheFolderFileItemsItemC == symbolsPaletteSymbolsCacheFolderFileItemsItem);
  }

  return returnValue;
}

/// <summary>
/// Works like the other overload but compares the custom folder item stored under the key. It
/// returns false when the key is missing or when its item is null.
/// </summary>
public  bool Contains(string symbolKey, SymbolsPaletteCustomFolderItemObject classDrawable)
{
  bool returnValue = false;

  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

  SymbolsPaletteCustomFolderItemObject symbolsPaletteSymbolsCacheFolderFileItemsItemC = null;

  if (TryGetValue(symbolKey, out symbolsPaletteSymbolsCacheFolderFileItemsItemC))
  {
    returnValue = (symbolsPaletteSymbolsCacheFolderFileItemsItemC== classDrawable);
  }

  return returnValue;
}

    /// <summary>
    /// Reading a missing key, or a key whose entry has a null CustomFolderItem, returns null
    /// instead of throwing.
    /// </summary>
    public  SymbolsPaletteCustomFolderItemObject this[string symbolKey]
{
  get
  {
    SymbolsPaletteCustomFolderItemObject returnValue = null;

    if (string.IsNullOrWhiteSpace(symbolKey))
    {
      throw new ArgumentNullException(nameof(symbolKey));
    }

    // The type of the out variable selects the TryGetValue overload that returns the entry's
    // CustomFolderItem.
    TryGetValue(symbolKey, out returnValue);

    return returnValue;
  }

  set
  {
    if (string.IsNullOrWhiteSpace(symbolKey))
    {
      throw new ArgumentNullException(nameof(symbolKey));
    }

    // Setting replaces the entry: an existing entry for the key is removed first, then a non-null
    // value is added under that key, so assigning null only deletes. Example: after this["A"] = x
    // and then this["A"] = y, there is one entry for A, and it holds y.
    if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItemC))
    {
      Remove(symbolKey);
    }

    if (value != null)
    {
      Add(symbolKey, value);
    }
  }
}

public bool TryGetValue(string symbolKey, out SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItem)
{
  symbolsPaletteSymbolsCacheFolderFileItemsItem = null;

  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

    // FirstOrDefault returns the first match, so entries are scanned in list order.
    symbolsPaletteSymbolsCacheFolderFileItemsItem = Collection.FirstOrDefault(o => o.SymbolKey.Equals(symbolKey));

  return symbolsPaletteSymbolsCacheFolderFileItemsItem != null;
}

public bool TryGetValue(string symbolKey, out SymbolsPaletteCustomFolderItemObject classDrawable)
{
  classDrawable = null;
  bool returnValue = false;

  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

  // Returns false both for a missing key and for an entry whose CustomFolderItem is null.
  if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItem))
  {
    classDrawable = symbolsPaletteSymbolsCacheFolderFileItemsItem.CustomFolderItem;
    returnValue = classDrawable != null;
  }

  return returnValue;
}

public void Add(string symbolKey, SymbolsPaletteCustomFolderItemObject classDrawable)
{
  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

  if (classDrawable == null)
  {
    throw new ArgumentNullException(nameof(classDrawable));
  }

  // A duplicate key is refused with ArgumentException, which keeps keys unique.
  if (ContainsKey(symbolKey))
  {
    throw new ArgumentException(symbolKey + " is already defined.");
  }

  // The new entry gets its own fresh Guid from the item's field initializer.
  var symbolsPaletteSymbolsCacheFolderFileItemsItem = new SymbolsPaletteSymbolsCacheFolderFileItemsItem(symbolKey, classDrawable);

  Collection.Add(symbolsPaletteSymbolsCacheFolderFileItemsItem);
}

public bool Remove(string symbolKey)
{
  bool returnValue = false;

  if (string.IsNullOrWhiteSpace(symbolKey))
  {
    throw new ArgumentNullException(nameof(symbolKey));
  }

  // Removes only the first entry with the key, and returns false when the key is absent.
  if (TryGetValue(symbolKey, out SymbolsPaletteSymbolsCacheFolderFileItemsItem symbolsPaletteSymbolsCacheFolderFileItemsItem))
  {
    returnValue = Collection.Remove(symbolsPaletteSymbolsCacheFolderFileItemsItem);
  }

  return returnValue;
}

/// <summary>
/// Keys and Values build new lists on each read, so changing them does not change Collection.
/// Values can contain nulls for entries that have no custom folder item.
/// </summary>
[XmlIgnore]
public List<string> Keys
{
  get { return Collection.Select(e => e.SymbolKey).ToList(); }
}

        [XmlIgnore]
        public List<SymbolsPaletteCustomFolderItemObject> Values
        {
          get { return Collection.Select( e => e.CustomFolderItem).ToList(); }
        }

      /// <summary>
      /// A public GetEnumerator lets callers use foreach directly on this object.
      /// </summary>
      public System.Collections.Generic.IEnumerator<SymbolsPaletteSymbolsCacheFolderFileItemsItem> GetEnumerator() => Collection.GetEnumerator();

            #endregion Dictionary<SymbolsPaletteSymbolsCacheFolderFileItemsItem>


        #region IComparably...
        /// <summary>
        /// Two collections are equal when they have the same count and the same container Guid, and
        /// every key in second also exists here with a custom folder item that is not different
        /// under that type's != operator. Item Guids are not compared. Example: two lists holding
        /// keys A and B in opposite order, with the same items, compare equal.
        /// </summary>
        public bool Compare(SymbolsPaletteSymbolsCacheFolderFileItems second)
        {
            if (second == null) return false;

            if ((Count != second.Count) ||
                (SymbolsPaletteSymbolsCacheFolderFileItemsGuid != second.SymbolsPaletteSymbolsCacheFolderFileItemsGuid))
            {
                return false;
            }

            if (Collection != null) 
            {
                if (Collection != null)
                {
                    foreach (SymbolsPaletteSymbolsCacheFolderFileItemsItem item in second.Collection)
                    {
                        if (!ContainsKey(item.SymbolKey))
                        {
                            return false;
                        }
                        if (this[item.SymbolKey] != second[item.SymbolKey])
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Both arguments are cast directly to this type, so a non-null argument of any other type
        /// throws InvalidCastException. The same instance on both sides still runs Compare.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            // If both are null, or both are same instance, return true.
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((SymbolsPaletteSymbolsCacheFolderFileItems)first).Compare((SymbolsPaletteSymbolsCacheFolderFileItems)second);
        }

        public override bool Equals(object second)
        {
            //Cast to compare object and check for type mismatch as well
            if (second == null) return false;

            // Is not compatible so return early!...
            if (second is not SymbolsPaletteSymbolsCacheFolderFileItems) return false;

            //Since we know its the same type, directly cast to compare object
            return Compare((SymbolsPaletteSymbolsCacheFolderFileItems)second);
        }
        /// <summary>
        /// Both operators go through the static Equals, so == is value equality and null == null is
        /// true.
        /// </summary>
        public static bool operator ==(SymbolsPaletteSymbolsCacheFolderFileItems first, SymbolsPaletteSymbolsCacheFolderFileItems second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteSymbolsCacheFolderFileItems first, SymbolsPaletteSymbolsCacheFolderFileItems second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Serves as a hash function for this table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="Object" />.</returns>
        public override int GetHashCode()
        {
            // Starts at 7, and each step multiplies by 3 and XORs in the next hash: the count, the
            // Guid, then each item in list order. Example: with an empty list the first step gives
            // 21 ^ 0 = 21, and the second gives 63 XOR the Guid's hash.
            int result = 7;

            result = (result * 3) ^ (Collection?.Count ?? 0).GetHashCode();
            result = (result * 3) ^ SymbolsPaletteSymbolsCacheFolderFileItemsGuid.GetHashCode();

            if (Collection != null)
            {
                foreach (SymbolsPaletteSymbolsCacheFolderFileItemsItem item in Collection)
                {
                    result = (result * 3) ^ item.GetHashCode();
                }
            }

            return result;
        }
        #endregion IComparably...
    }
}
